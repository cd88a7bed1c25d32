/*
 * Holds the list of merge rows and whether the apply button is enabled. Its two methods set every
 * row to one direction at once and then recompute the enabled flag from the rows.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;

namespace ProgramArea.Models
{
    /// <summary>
    /// マージ操作を含むModelクラス
    /// </summary>
    internal class MergeSymbolModel : BindableBase
    {
        /// <summary>
        /// Private properties
        /// </summary>
        #region privates
        private bool _isEnabledApply;
        #endregion privates

        /// <summary>
        /// property
        /// </summary>
        #region properties
        /// <summary>
        /// マージシンボルリスト
        /// </summary>
        internal ObservableCollection<MergeSymbolItemModel> SymbolList { get; set; }

        /// <summary>
        /// 適用ボタン有効無効フラグ
        /// </summary>
        internal bool IsEnabledApply
        {
            get { return _isEnabledApply; }
            set { SetProperty(ref _isEnabledApply, value); }
        }
        #endregion properties

        #region public methods
        /// <summary>
        /// プロジェクト -> コントローラー 設定
        /// </summary>
        internal void ProjectToControllerSymbols()
        {
            foreach (var sym in SymbolList)
            {
                sym.Direction = DirectionEnums.ProjectToController;
            }
            // After the loop no row is None, so this evaluates to true, including for an empty
            // list where Any returns false.
            IsEnabledApply = !SymbolList.Any(s => s.Direction == DirectionEnums.None);
        }

        /// <summary>
        /// コントローラー -> プロジェクト 設定
        /// </summary>
        internal void ControllerToProjectSymbols()
        {
            foreach (var sym in SymbolList)
            {
                sym.Direction = DirectionEnums.ControllerToProject;
            }
            // Same rule as the project-to-controller case: the apply flag is true only when no row
            // is left with Direction None.
            IsEnabledApply = !SymbolList.Any(s => s.Direction == DirectionEnums.None);
        }
        #endregion public methods
    }
}
