/*
 * Builds the flag monitor from the controller's global and local flag number limits. It hands
 * FlagRowModel as the row type, plus both range lists, to the base initializer.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BasePortFlag;

namespace Monitor.Models.FlagMonitor
{
    /// <summary>
    /// フラグ監視モデルクラス
    /// </summary>
    public class FlagMonitorModel : BasePortFlagMonitorModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        public FlagMonitorModel(IUnityContainer container) : base(container)
        { 
            // グローバルフラグ
            var globalmin = SelCommon.Constants.StaticConstants.ControllerData.MinNoGlobalFlag;
            var globalmax = SelCommon.Constants.StaticConstants.ControllerData.MaxNoGlobalFlag;

            // ローカルフラグ
            var localmin = SelCommon.Constants.StaticConstants.ControllerData.MinNoLocalFlag;
            var localmax = SelCommon.Constants.StaticConstants.ControllerData.MaxNoLocalFlag;

            // Both range lists come from GetNumberRanges, so they carry program number 0.
            Initialized(container, typeof(FlagRowModel), GetNumberRanges(globalmin, globalmax), GetNumberRanges(localmin, localmax));
        }
    }
}
