/*
 * Payload whose IsActivity flag means activate when true and deactivate when false;
 * ShowNavigationEvent, ShowSubroutineNavigationEvent and ShowUdefNavigationEvent all carry it.
 */
namespace EventAggregator
{
    public class ShowNavigationValue
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ShowNavigationValue(bool isActivity)
        {
            IsActivity = isActivity;
        }

        /// <summary>
        /// Trueの場合はアクティブ化する。Falseの場合は非アクティブ化する。
        /// </summary>
        public bool IsActivity { get; set; }
    }
}
