/*
 * Base for the per-kind monitor models. It registers each instance in the Unity container under
 * its runtime type, turns paired lists of minimum and maximum numbers into number ranges, and
 * builds the comma-separated range text for global and local numbers. It also holds the ranges
 * currently visible on screen. Derived constructors call GetNumberRanges and pass the result to
 * their own initialization.
 */
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Monitor.Models.BasePortFlag;

namespace Monitor.Models.Base
{
    /// <summary>
    /// 監視モデルクラス
    /// </summary>
    public abstract class BaseMonitorModel : BaseModel
    {
        /// <summary>
        /// プログラム数
        /// </summary>
        public int ProgramCount { get { return SelCommon.Constants.StaticConstants.ControllerData.MaxNoProgram; } }

        /// <summary>
        /// ローカルの値があるかどうか
        /// </summary>
        public bool HasLocalValue { get; private set; }

        /// <summary>
        /// 画面表示対象の番号帯
        /// </summary>
        public List<MonitorNumberRange> VisibleNumberRanges
        {
            get => visibleNumberRanges;
            // An equal sequence (same ranges in the same order, compared field by field) is
            // ignored, so neither the field nor the log changes.
            internal set
            {
                if (!VisibleNumberRanges.SequenceEqual(value, new MonitorNumberRange.MonitorNumberRangeComparer()))
                {
                    visibleNumberRanges = value;
                    // ログ出力
                    string log = $"Change Visible Range: {GetType().Name}";
                    // Ranges are logged in program number order, e.g. Change Visible Range:
                    // FlagMonitorModel PrgNo.1:1～16 PrgNo.2:1～16.
                    VisibleNumberRanges.OrderBy(range => range.ProgramNo).ToList().ForEach(range =>
                    {
                        log = $"{log} PrgNo.{range.ProgramNo}:{range.MinNo}～{range.MaxNo}";
                    });
                    // The log entry is written only when the ranges actually changed.
                    Common.Logger.GetLogger().Info(log);
                }
            }
        }

        /// <summary>
        /// ロック用オブジェクト
        /// </summary>
        public object VisibleNumberRangesLockObj { get { return visibleNumberRangesLockObj; } }

        /// <summary>
        /// ロック用オブジェクトの実体
        /// </summary>
        private readonly object visibleNumberRangesLockObj = new object();

        /// <summary>
        /// 表示する番号レンジ文字(Global)
        /// </summary>
        public string GlobalRangeString { get; private set; }

        /// <summary>
        /// 表示する番号レンジ文字(Local)
        /// </summary>
        public string LocalRangeString { get; private set; }

        /// <summary>
        /// 表示対象の番号帯
        /// </summary>
        List<MonitorNumberRange> visibleNumberRanges = new List<MonitorNumberRange>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        public BaseMonitorModel(IUnityContainer container)
        {
            // DIコンテナにModel登録
            container.RegisterInstance(GetType(), this);
        }

        /// <summary>
        /// 最小値・最大値の組から番号帯リストを作成する
        /// </summary>
        protected IEnumerable<MonitorNumberRange> GetNumberRanges(Collection<int> minNumbers, Collection<int> maxNumbers)
        {
            // NOTE:ProgramNoには0以外が入っているが、画面ロード時のRowがProgramNo=0で作成されるためにここで0にしている
            var ranges = new List<MonitorNumberRange>();
            // The two lists are paired by index, so maxNumbers needs at least as many entries as
            // minNumbers. An empty minNumbers gives an empty list. Example: min {1, 1001} and max
            // {512, 1100} give 1～512 and 1001～1100, both with program number 0.
            for (int i = 0; i < minNumbers.Count; i++)
            {
                ranges.Add(new MonitorNumberRange(0, minNumbers[i], maxNumbers[i]));
            }
            return ranges;
            
        }
        /// <summary>
        /// 表示する番号レンジ文字を設定する
        /// </summary>
        /// <param name="globalRanges">Global範囲</param>
        /// <param name="localRanges">Local範囲</param>
        protected void SetRangeString(IEnumerable<MonitorNumberRange> globalRanges, IEnumerable<MonitorNumberRange> localRanges)
        {
            // The strings are appended to and never reset, so a second call extends the text left
            // by the first one.
            if (globalRanges != null)
            {
                // NOTE:監視値設定要求に範囲データが設定されてこないケースもあるためNULLチェックが必要
                foreach (var range in globalRanges)
                {
                    if (!string.IsNullOrEmpty(GlobalRangeString))
                    {
                        GlobalRangeString = string.Format("{0},", GlobalRangeString); // カンマ区切で表示したい為、２つめ以降であればカンマを追加し空白を防ぐ
                    }
                    // Example: ranges 1～512 then 1001～1100 yield 1～512,1001～1100.
                    GlobalRangeString = string.Format("{0}{1}～{2}", GlobalRangeString, range.MinNo, range.MaxNo);
                }
            }

            // HasLocalValue becomes true for any non-null localRanges, even an empty one. A null
            // argument leaves both HasLocalValue and LocalRangeString as they were.
            if (localRanges != null)
            {
                // ローカル値がある場合のみ後続処理を実行する
                HasLocalValue = true;

                foreach (var range in localRanges)
                {
                    if (!string.IsNullOrEmpty(LocalRangeString))
                    {
                        LocalRangeString = string.Format("{0},", LocalRangeString); // カンマ区切で表示したい為、２つめ以降であればカンマを追加し空白を防ぐ
                    }
                    LocalRangeString = string.Format("{0}{1}～{2}", LocalRangeString, range.MinNo, range.MaxNo);
                }
            }
        }
    }
}
