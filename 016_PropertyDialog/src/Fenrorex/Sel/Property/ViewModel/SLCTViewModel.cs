/*
 * Drives a step-by-step property dialog that edits a selection condition: the user picks a data
 * type, then builds a list of condition branches that compare either against a variable or against
 * an in/out flag. Every value lives in m_propertyDataManagement as a string entry, keyed by an
 * identifier plus the branch number held in m_noSelect, and the bound properties read and write
 * the entry for the selected branch. After each change, PropertyToNoVariableCondition or
 * PropertyToInOutFlagCondition rebuilds the grid rows from the stored entries, and
 * CheckCompleteAllConditionData then refreshes the completion flag. Pages are switched through
 * TransitePage using keys from the table that GeneratePageList builds, and RemoveAllBackEntry
 * clears the navigation history at points where going back is not wanted.
 */
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Navigation;


namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// m_navigationService, m_pageData, TransitePage and the Trim helpers are not declared in this
    /// class, so they come from BaseViewModel.
    /// </summary>
    internal class SLCTViewModel : BaseViewModel
    {
        #region "メンバ変数"
        /// <summary>
        ///     ファンクションブロック管理オブジェクト
        /// </summary>
        private DataManagement m_dataManagement;

        /// <summary>
        ///     ボタンデータ管理オブジェクト
        /// </summary>
        private SLCTPropertyDataManagement m_propertyDataManagement;

        /// <summary>
        ///     右辺値・表示
        /// </summary>
        private string m_displayRightValue;

        /// <summary>
        ///     データ指定切替ボタンのコマンド
        /// </summary>
        private DelegateCommand<string> m_btTypeDataCommand;

        /// <summary>
        ///     変数No.使用の「No.」ボタンのコマンド
        /// </summary>
        private DelegateCommand m_btNoLeftVariableCommand;

        /// <summary>
        ///     直接入力・変数使用の選択ボタンの選択判定用コマンド
        /// </summary>
        private DelegateCommand<string> m_btTypeRightValueCommand;

        /// <summary>
        ///     変数No.使用の「No.」ボタンのコマンド
        /// </summary>
        private DelegateCommand m_btNoRightVariableCommand;

        /// <summary>
        ///     直接入力にて「設定」ボタンのコマンド
        /// </summary>
        private DelegateCommand m_btDirectDataCommand;

        /// <summary>
        ///     選択条件決定の「次へ」ボタンのコマンド
        /// </summary>
        private DelegateCommand<string> m_btDisplayVariableCommand;

        /// <summary>
        ///     条件分岐選択の「次へ」ボタンのコマンド
        /// </summary>
        private DelegateCommand<string> m_btDisplayDataVariableCommand;

        /// <summary>
        ///     条件分岐選択の「次へ」ボタンのコマンド
        /// </summary>
        private DelegateCommand<string> m_btDisplayDataInOutFlagCommand;

        /// <summary>
        ///     入出力識別「No.」ボタンのコマンド
        /// </summary>
        private DelegateCommand m_btNoInOutFlagCommand;

        /// <summary>
        ///     戻る」ボタンのコマンド
        /// </summary>
        private DelegateCommand m_btBackCommand;

        /// <summary>
        ///     閉じる」ボタンのコマンド
        /// </summary>
        private DelegateCommand m_btCloseCommand;

        /// <summary>
        ///     条件群
        /// </summary>
        private ObservableCollection<ConditionVariableBranchData> m_conditionVariableBranchData;

        /// <summary>
        ///     条件群(入出力）
        /// </summary>
        private ObservableCollection<ConditionInOutFlagBranchData> m_conditionInOutFlagBranchData;

        /// <summary>
        /// True only when every row of the grid for the active data type has its value filled in.
        /// It is recomputed by CheckCompleteAllConditionData and exposed through
        /// IsCompletedSettingConditionData.
        /// </summary>
        private bool m_isCompletedSettingConditionData;

        /// <summary>
        ///     条件分岐自動追加時の動作補正値
        /// </summary>
        private const int QuantityBranchesIndexOffset = 2;

        /// <summary>
        ///     選択されている条件No 三項目以上で有効
        /// </summary>
        private string m_noSelect = "1";

        /// <summary>
        ///     条件分岐追加削除ボタンが有効
        /// </summary>
        private bool m_isEnabledAddDelete = true;
        #endregion

        #region "BindingTarget"
        /// <summary>
        ///     ボタンデータ管理オブジェクト取得
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get
            {
                // Returns the SLCT-specific manager typed as the base class, so code written
                // against BasePropertyDataManagement works on the same store this view model
                // edits.
                return m_propertyDataManagement;
            }
        }

        /******************************/
        /* 量入力位置決めパターン       */
        /******************************/
        /// <summary>
        ///     左辺変数No.
        /// </summary>
        public string NoLeftVariable
        {
            get
            {
                // The left variable is a single entry for the whole block, so unlike the other
                // bound properties its key has no branch-number suffix.
                return m_propertyDataManagement.GetPropertyDialogData(Resources.NoVariableIdentifier);
            }
            set
            {
                // Null becomes an empty string before the regex runs, because Regex.Replace
                // rejects null input.
                var noLeftVariable = value ?? string.Empty;

                // Strips every leading zero before storing, so "007" is stored as "7" and "000" is
                // stored as an empty string.
                m_propertyDataManagement.SetPropertyDialogData(Resources.NoVariableIdentifier, Regex.Replace(noLeftVariable, "^0+", ""));
                RaisePropertyChanged("NoLeftVariable");
            }
        }

        /******************************/
        /* 量入力デジタル入力パターン   */
        /******************************/
        /// <summary>
        ///     対象の入出力ポート指定フラグ
        /// </summary>
        public string NoInOutPortFlag
        {
            get
            {
                // Keys are the identifier followed by the one-based branch number, so while branch
                // "3" is selected this reads the in/out flag entry suffixed "3".
                return m_propertyDataManagement.GetPropertyDialogData(Resources.NoInOutFlagIdentifier + m_noSelect);
            }

            set
            {
                // The input is normalised by TrimInputIntData before it is stored under the
                // selected branch's key.
                m_propertyDataManagement.SetPropertyDialogData(Resources.NoInOutFlagIdentifier + m_noSelect, TrimInputIntData(value));
                RaisePropertyChanged("NoInOutPortFlag");
            }
        }
        /// <summary>
        ///     右辺値・表示
        /// </summary>
        public string DisplayRightValue
        {
            get
            {
                // Returns a cached copy rather than reading the store. It changes only in the
                // NoRightVariable and DirectData setters and in
                // ChangeDestinationBindingRightValue, and only ChangeDestinationBindingRightValue
                // raises its change notification.
                return m_displayRightValue;
            }
        }

        /// <summary>
        ///     右辺値・変数No.
        /// </summary>
        public string NoRightVariable
        {
            get
            {
                // Reads the right-hand variable number of the selected branch.
                return m_propertyDataManagement.GetPropertyDialogData(Resources.NoRightVariableIdentifier + m_noSelect);
            }
            set
            {
                var noLeftVariable = value ?? string.Empty;

                // Leading zeros are stripped the same way as for the left variable ("012" becomes
                // "12") and stored under the selected branch's key.
                m_propertyDataManagement.SetPropertyDialogData(Resources.NoRightVariableIdentifier + m_noSelect, Regex.Replace(noLeftVariable, "^0+", ""));
                // Keeps the display cache in step with the stored value. No notification for
                // DisplayRightValue is raised here.
                m_displayRightValue = Regex.Replace(noLeftVariable, "^0+", "");
                RaisePropertyChanged("NoRightVariable");
            }
        }

        /// <summary>
        ///     右辺値・直接入力
        /// </summary>
        public string DirectData
        {
            get
            {
                return m_propertyDataManagement.GetPropertyDialogData(Resources.DirectDataIdentifier + m_noSelect);
            }
            set
            {
                // TrimInputDoubleData normalises the text before the length and separator rules
                // below are applied.
                var directData = TrimInputDoubleData(value);

                // Keeps at most eight characters; for example "123.456789" becomes "123.4567".
                if (8 < directData.Length)
                {
                    directData = directData.Substring(0, 8);
                }

                // A decimal separator left at the end, for example after truncating "1234567.8" to
                // "1234567.", is dropped, so "1234567" is stored.
                if (directData.Last().ToString().Equals(Resources.CommonStrings_DecimalSeparator))
                {
                    directData = directData.Substring(0, directData.Length - 1);
                }

                // The stored value and the display cache receive the same trimmed text.
                m_propertyDataManagement.SetPropertyDialogData(Resources.DirectDataIdentifier + m_noSelect, directData);
                m_displayRightValue = directData;
                RaisePropertyChanged("DirectData");
            }
        }

        /// <summary>
        ///     比較演算子リスト取得
        /// </summary>
        public ReadOnlyCollection<string> SelectTypeOperandList
        {
            get
            {
                // The manager supplies the comparison-operator choices that the view offers for
                // each branch.
                return m_propertyDataManagement.SelectTypeOperandList;
            }
        }

        /// <summary>
        ///     比較演算子フラグ
        /// </summary>
        public string SelectTypeOperand
        {
            get
            {
                // The chosen operator is stored per branch. GenerateConditionVariableBranchData
                // later reads it back as the row's left column.
                return m_propertyDataManagement.GetPropertyDialogData(Resources.SelectTypeOperandIdentifier + m_noSelect);
            }
            set
            {
                m_propertyDataManagement.SetPropertyDialogData(Resources.SelectTypeOperandIdentifier + m_noSelect, value);
                RaisePropertyChanged("SelectTypeOperand");
            }
        }

        /// <summary>
        ///     結果リスト取得
        /// </summary>
        public ReadOnlyCollection<string> SelectCondOnOffList
        {
            get
            {
                // Choice list for the on/off result of an in/out flag branch, supplied by the
                // manager's SelectCndOnOffList.
                return m_propertyDataManagement.SelectCndOnOffList;
            }
        }

        /// <summary>
        ///     結果フラグ
        /// </summary>
        public string SelectCondOnOffValue
        {
            get
            {
                // The on/off result is stored per branch under the SelectCndOnOff key suffixed
                // with the branch number.
                return m_propertyDataManagement.GetPropertyDialogData(Resources.SelectCndOnOffIdentifier + m_noSelect);
            }
            set
            {
                m_propertyDataManagement.SetPropertyDialogData(Resources.SelectCndOnOffIdentifier + m_noSelect, value);
                RaisePropertyChanged("SelectCondOnOffValue");
            }
        }

        /// <summary>
        ///     条件分岐追加削除ボタンが有効
        /// </summary>
        public bool IsEnabledAddDelete
        {
            get
            {
                // Set once in the constructor and false when the dialog was opened with
                // isEditUserDefine. No change notification is raised for it.
                return m_isEnabledAddDelete;
            }
        }

        /// <summary>
        /// Bound flag that is true when every branch of the active data type has a value.
        /// CheckCompleteAllConditionData is the only code that sets it.
        /// </summary>
        public bool IsCompletedSettingConditionData
        {
            get
            {
                return m_isCompletedSettingConditionData;
            }
            private set
            {
                // Assigned through SetProperty, so the bindings see the change.
                SetProperty<bool>(ref m_isCompletedSettingConditionData, value);
            }
        }

        /// <summary>
        /// Translates between the zero-based grid row and the one-based branch-number string in
        /// m_noSelect: row 0 corresponds to "1" and row 2 corresponds to "3".
        /// </summary>
        public int SelectedGridIndex
        {
            get
            {
                // Convert.ToInt32 parses m_noSelect, which always holds a branch number written by
                // this class.
                return Convert.ToInt32(m_noSelect) - 1;
            }
            set
            {
                // Only SelectedGridIndex is notified here. The per-branch properties such as
                // DirectData pick up the new branch the next time they are read.
                m_noSelect = Convert.ToString(value + 1);
                RaisePropertyChanged("SelectedGridIndex");
            }
        }

        /// <summary>
        /// The instance is created once in PropertyToInOutFlagCondition and is afterwards only
        /// changed in place, so the grid binding keeps following it.
        /// </summary>
        public ObservableCollection<ConditionInOutFlagBranchData> DisplayConditionInOutFlagBranchData
        {
            get
            {
                return m_conditionInOutFlagBranchData;
            }
        }
        
        /// <summary>
        /// Like the in/out collection, this one is created once and then edited in place by
        /// PropertyToNoVariableCondition.
        /// </summary>
        public ObservableCollection<ConditionVariableBranchData> DisplayConditionVariableBranchData
        {
            get
            {
                return m_conditionVariableBranchData;
            }
        }

        /// <summary>
        /// Every read creates a new wrapper around the in/out flag check. The check returns an
        /// error message, and the view can run it when the numeric editor loses focus.
        /// </summary>
        public XamlNummericEditorLostFocus TextInOutFlagLostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textBoxInOutFlag_LostFocus); 

            }
        }

        /// <summary>
        /// Wraps the left-variable check for the numeric editor's lost-focus handling.
        /// </summary>
        public XamlNummericEditorLostFocus TextLeftVariableLostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textBoxNoLeftVariable_LostFocus);

            }
        }

        /// <summary>
        /// Wraps the right-variable check, which validates the branch selected when the check runs.
        /// </summary>
        public XamlNummericEditorLostFocus TextRightVariableLostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textBoxNoRightVariable_LostFocus);

            }
        }

        /// <summary>
        /// Wraps the direct-data check, which validates the branch selected when the check runs.
        /// </summary>
        public XamlNummericEditorLostFocus TextDirectDataLostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textBoxDirectData_LostFocus);

            }
        }

        #endregion

        #region "Button Command Property"
        /// <summary>
        ///     データ指定切替ボタンのコマンド
        /// </summary>
        public DelegateCommand<string> BtTypeDataCommand
        {
            get
            {
                // The command fields exposed below are created in the constructor and are never
                // replaced afterwards.
                return m_btTypeDataCommand;
            }
        }

        /// <summary>
        ///     変数No.使用の「No.」ボタンのコマンド
        /// </summary>
        public DelegateCommand BtNoLeftVariableCommand
        {
            get
            {
                return m_btNoLeftVariableCommand;
            }
        }

        /// <summary>
        ///     変数No.使用の「No.」ボタンのコマンド
        /// </summary>
        public DelegateCommand BtNoRightVariableCommand
        {
            get
            {
                return m_btNoRightVariableCommand;
            }
        }

        /// <summary>
        ///     直接入力にて「設定」ボタンのコマンド
        /// </summary>
        public DelegateCommand BtDirectDataCommand
        {
            get
            {
                return m_btDirectDataCommand;
            }
        }

        /// <summary>
        ///     直接入力・変数使用の選択ボタンの選択判定用コマンド
        /// </summary>
        public DelegateCommand<string> BtTypeRightValueCommand
        {
            get
            {
                return m_btTypeRightValueCommand;
            }
        }

        /// <summary>
        ///     選択条件決定の「次へ」ボタンのコマンド
        /// </summary>
        public DelegateCommand<string> BtDisplayVariableCommand
        {
            get
            {
                return m_btDisplayVariableCommand;
            }
        }

        /// <summary>
        ///     条件分岐選択の「次へ」ボタンのコマンド
        /// </summary>
        public DelegateCommand<string> BtDisplayDataVariableCommand
        {
            get
            {
                return m_btDisplayDataVariableCommand;
            }
        }

        /// <summary>
        ///     条件分岐選択の「次へ」ボタンのコマンド
        /// </summary>
        public DelegateCommand<string> BtDisplayDataInOutFlagCommand
        {
            get
            {
                return m_btDisplayDataInOutFlagCommand;
            }
        }

        /// <summary>
        ///     入出力識別「No.」ボタンのコマンド
        /// </summary>
        public DelegateCommand BtNoInOutFlagCommand
        {
            get
            {
                return m_btNoInOutFlagCommand;
            }
        }

        /// <summary>
        ///     戻る」ボタンのコマンド
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get
            {
                return m_btBackCommand;
            }
        }

        /// <summary>
        ///     閉じる」ボタンのコマンド
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get
            {
                return m_btCloseCommand;
            }
        }

        #endregion

        #region "Constructor"
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public SLCTViewModel(SLCTPropertyDataManagement slctDataManagement, DataManagement dataManagement, NavigationService navigationService, bool isEditUserDefine) : base(navigationService, Resources.SLCTTitle)
        {
            // The manager must be assigned first, because the two rebuild calls and the completion
            // check read from it.
            m_propertyDataManagement = slctDataManagement;
            // Both grids are built and the completion flag is computed before any page is shown,
            // so the bindings start with rows that match the stored data.
            PropertyToNoVariableCondition();
            PropertyToInOutFlagCondition();
            CheckCompleteAllConditionData();
            m_dataManagement = dataManagement;
            // GeneratePageList reads the direct-data limits from the manager, so it also has to
            // run after the manager is assigned.
            GeneratePageList();

            // Adding and deleting branches is allowed only when the dialog is not editing an
            // existing user definition.
            m_isEnabledAddDelete = !isEditUserDefine;

            /* イベントに対するコマンド指定*/
            m_btTypeDataCommand = new DelegateCommand<string>(this.ButtonTypeDataCommand);
            m_btNoLeftVariableCommand = new DelegateCommand(this.ButtonNoLeftVariableCommand);
            m_btTypeRightValueCommand = new DelegateCommand<string>(this.ButtonTypeRightValueCommand);
            m_btNoRightVariableCommand = new DelegateCommand(this.ButtonNoRightVariableCommand);
            m_btDirectDataCommand = new DelegateCommand(this.ButtonDirectDataCommand);
            m_btDisplayVariableCommand = new DelegateCommand<string>(this.ButtonDisplayVariableCommand);
            m_btNoInOutFlagCommand = new DelegateCommand(this.ButtonNoInOutFlagCommand);
            m_btDisplayDataVariableCommand = new DelegateCommand<string>(this.ButtonDisplayDataVariableCommand);
            m_btDisplayDataInOutFlagCommand = new DelegateCommand<string>(this.ButtonDisplayDataInOutFlagCommand);
            m_btBackCommand = new DelegateCommand(this.ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(this.ButtonCloseCommand);

            /* 初期画面の指定 */
            if (isEditUserDefine == false)
            {
                // A new definition starts at the data-type selection page.
                TransitePage(Resources.TypeDataIdentifier);
            }
            else //初期呼び出しによる
            {
                // Reads the stored TypeData from the property data list. First() requires that an
                // entry with this identifier exists.
                int typeData = Convert.ToInt32(slctDataManagement.GetPropertyData().Where(x => x.PropertyIdentifier.Equals(Resources.TypeDataIdentifier)).First().PropertyValue);
                if (typeData.Equals(0))
                {
                    // TypeData 0 (variable comparison) resumes at the left-variable page. Any
                    // other value resumes at the in/out flag branch list.
                    TransitePage(Resources.NoVariableIdentifier);
                }
                else 
                {
                    TransitePage(Resources.DisplayDataInOutFlagIdentifier);
                }
            }
        }
        #endregion

        #region "Button Command Action"

        /// <summary>
        ///     データ指定切替ボタンを選択した際の処理
        /// </summary>
        /// <param name="value"></param>
        private void ButtonTypeDataCommand(string value)
        {
            //先にTypeData設定しておかないとOutputだったら条件数が0になってしまう

            int currentQuantityBranches = m_propertyDataManagement.GetQuantityBranches();
            // The branch count is read before the type changes and written back afterwards, so the
            // newly chosen type keeps the same number of branches.
            m_propertyDataManagement.TypeData = value;
            m_propertyDataManagement.SetQuantityBranches(currentQuantityBranches);
            

            // Both grids and the completion flag are rebuilt, because the active type decides
            // which collection CheckCompleteAllConditionData inspects.
            PropertyToNoVariableCondition();
            PropertyToInOutFlagCondition();
            CheckCompleteAllConditionData();


            // The button parameter "0" selects the variable path. Any other number goes to the
            // in/out flag branch list.
            if (Convert.ToInt32(value).Equals(0))
            {
                TransitePage(Resources.NoVariableIdentifier);
            }
            else
            {
                TransitePage(Resources.DisplayDataInOutFlagIdentifier);
            }

            // Clearing the history here stops back navigation from returning to the type choice
            // once a type has been applied.
            RemoveAllBackEntry();
        }

        /// <summary>
        ///     選択条件決定 戻る・次へボタンを押した際の処理
        /// </summary>
        /// <param name="value"></param>
        private void ButtonDisplayVariableCommand(string value)
        {

            // "btSetRight" opens the choice between a variable and a direct value for the selected
            // branch's right-hand side.
            if (value == "btSetRight")
            {
                TransitePage(Resources.TypeRightValueIdentifier);
            }
            else //終了すると判断
            {
                // Any other parameter finishes editing the branch: its grid row is regenerated,
                // completion is rechecked, the branch list is shown and the history is cleared.
                PropertyToNoVariableCondition();
                CheckCompleteAllConditionData();
                TransitePage(Resources.DisplayDataVariableIdentifier);
                RemoveAllBackEntry();
            }
        }

        /// <summary>
        ///     条件分岐選択「次へ」ボタンを選択した際の処理
        /// </summary>
        /// <param name="value"></param>
        private void ButtonDisplayDataVariableCommand(string value)
        {

            // The parameter string identifies which button on the branch list page was pressed.
            if (value == "button_Add")
            {
                // Adds one branch, then rechecks completion, since a new row may have no right
                // value yet.
                AddNoVariableCondition();
                CheckCompleteAllConditionData();

                //選択状態は先頭に戻す
                m_noSelect = "1";
                // The selection returns to the first row because the rows were regenerated.
                // Raising SelectedGridIndex moves the grid highlight to match.
                RaisePropertyChanged("SelectedGridIndex");
            }
            else if (value == "button_Remove")
            {
                // Removes the branch that is currently selected. The stored entries after it shift
                // down by one.
                RemoveConditionVariableBranch(Convert.ToInt32(m_noSelect));
                CheckCompleteAllConditionData();

                //選択状態は先頭に戻す
                m_noSelect = "1";
                RaisePropertyChanged("SelectedGridIndex");
            }
            else if (value == "button_Setting")
            {
                // The display cache is loaded for the selected branch before its condition page
                // opens, so that page shows the stored right value.
                ChangeDestinationBindingRightValue();
                TransitePage(Resources.DisplayVariableIdentifier);
            }
            else //終了すると判断
            {
                // Any other parameter finishes the dialog by navigating with
                // WindowCloseBehavior.WindowClose.
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
        }

        /// <summary>
        ///     直接入力・変数使用の選択ボタンを選択した際の処理
        /// </summary>
        /// <param name="value"></param>
        private void ButtonTypeRightValueCommand(string value)
        {
            // The choice is stored for the selected branch before navigating, because
            // GenerateConditionVariableBranchData and ChangeDestinationBindingRightValue both
            // branch on it.
            m_propertyDataManagement.SetPropertyDialogData((Resources.TypeRightValueIdentifier + m_noSelect), value);

            // "0" leads to variable-number entry. Any other value leads to direct numeric entry.
            if (Convert.ToInt32(value).Equals(0))
            {
                TransitePage(Resources.NoRightVariableIdentifier);
            }
            else
            {
                TransitePage(Resources.DirectDataIdentifier);
            }
        }

        /// <summary>
        ///     変数No.使用の「No.」ボタンを選択した際の処理
        /// </summary>
        private void ButtonNoLeftVariableCommand()
        {
            // Reuses the lost-focus check. An empty string means the input is valid; otherwise the
            // message is shown and the page stays as it is.
            var error = textBoxNoLeftVariable_LostFocus();

            if (error != string.Empty)
            {
                MessageBox.Show(error, Resources.CaptionErrorDialog);
            }
            else
            {
                // After a valid left variable, the flow continues to the variable branch list and
                // clears the history.
                TransitePage(Resources.DisplayDataVariableIdentifier);
                RemoveAllBackEntry();
            }
        }

        /// <summary>
        ///     変数No.使用の「No.」ボタンを選択した際の処理
        /// </summary>
        private void ButtonNoRightVariableCommand()
        {
            
            // Validates the selected branch's right-hand variable number.
            var error = textBoxNoRightVariable_LostFocus();

            if (error != string.Empty)
            {
                MessageBox.Show(error, Resources.CaptionErrorDialog);
            }
            else
            {
                // When the number is valid, the display cache is refreshed and the flow returns to
                // the branch's condition page, keeping the history.
                ChangeDestinationBindingRightValue();
                TransitePage(Resources.DisplayVariableIdentifier);
            }
        }

        /// <summary>
        ///     直接入力にて「設定」ボタンを選択した際の処理
        /// </summary>
        private void ButtonDirectDataCommand()
        {
            // Validates the selected branch's direct value. An error keeps the user on the entry
            // page.
            var error = textBoxDirectData_LostFocus();

            if (error != string.Empty)
            {
                MessageBox.Show(error, Resources.CaptionErrorDialog);
            }
            else
            {
                // When the value is valid, the display cache is refreshed before returning to the
                // condition page.
                ChangeDestinationBindingRightValue();
                TransitePage(Resources.DisplayVariableIdentifier);
            }
        }

        /// <summary>
        ///     条件分岐選択「次へ」ボタンを選択した際の処理
        /// </summary>
        /// <param name="value"></param>
        private void ButtonDisplayDataInOutFlagCommand(string value)
        {
            // Mirrors the variable branch list: add, then recheck completion and move the
            // selection back to the first row.
            if (value == "button_Add")
            {
                AddInOutFlagCondition();
                CheckCompleteAllConditionData();
                m_noSelect = "1";
                RaisePropertyChanged("SelectedGridIndex");
            }
            else if (value == "button_Remove")
            {
                // Removes the selected in/out branch and shifts the later ones down.
                RemoveConditionInOutFlagBranch(Convert.ToInt32(m_noSelect));
                CheckCompleteAllConditionData();
                m_noSelect = "1";
                RaisePropertyChanged("SelectedGridIndex");
            }
            else if (value == "button_Setting")
            {
                // Opens the flag-number page for the selected branch.
                TransitePage(Resources.NoInOutFlagIdentifier);
            }
            else //終了すると判断
            {
                // Any other parameter closes the dialog the same way as the variable branch list
                // does.
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
            
        }

        /// <summary>
        ///     入出力識別「No.」ボタンを選択した際の処理
        /// </summary>
        private void ButtonNoInOutFlagCommand()
        {
            // Runs the in/out flag check for the selected branch before leaving the page.
            var error = textBoxInOutFlag_LostFocus();

            if (error != string.Empty)
            {
                MessageBox.Show(error, Resources.CaptionErrorDialog);
            }
            else
            {
                // After a valid flag, the in/out grid and the completion flag are rebuilt, then
                // the branch list is shown with the history cleared.
                PropertyToInOutFlagCondition();
                CheckCompleteAllConditionData();
                
                TransitePage(Resources.DisplayDataInOutFlagIdentifier);
                RemoveAllBackEntry();
            }
        }

        #endregion

        #region "Utility Method"

        /// <summary>
        /// Chooses the grid by TypeData: 0 checks each variable row's RightValue, and any other
        /// value checks each in/out row's InOutFlag. The first empty value sets the flag to false
        /// and returns. For example, rows with values "5", "", "7" stop at the second row, and an
        /// empty collection yields true.
        /// </summary>
        private void CheckCompleteAllConditionData()
        {
            if (Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.TypeDataIdentifier)).Equals(0))
            {
                foreach (ConditionVariableBranchData item in m_conditionVariableBranchData)
                {
                    if (string.IsNullOrEmpty(item.RightValue))
                    {
                        IsCompletedSettingConditionData = false;
                        return;
                    }
                }
            }
            else
            {
                foreach (ConditionInOutFlagBranchData item in m_conditionInOutFlagBranchData)
                {
                    if (string.IsNullOrEmpty(item.InOutFlag))
                    {
                        IsCompletedSettingConditionData = false;
                        return;
                    }
                }
            }


            IsCompletedSettingConditionData = true;
        }



        /// <summary>
        /// Rebuilds the variable rows from the store. The row count is the stored branch count plus
        /// QuantityBranchesIndexOffset, so a stored "0" gives two rows and a stored "3" gives five.
        /// </summary>
        private void PropertyToNoVariableCondition()
        {
            if (m_conditionVariableBranchData == null)
            {
                // The collection is created only on the first call. Later calls modify the same
                // instance so the grid binding stays attached.
                m_conditionVariableBranchData = new ObservableCollection<ConditionVariableBranchData>();
            }

            int quantityBranches = Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.QuantityBranchesVariableIdentifier)) + QuantityBranchesIndexOffset;

            // Every existing row is regenerated in place, with row i-1 holding branch i, so edits
            // to any branch show up without replacing the collection.
            for (int i = 1; i <= m_conditionVariableBranchData.Count; i++)
            {
                m_conditionVariableBranchData[i - 1] = GenerateConditionVariableBranchData(Convert.ToString(i));
            }


            // Rows are then appended or trimmed at the end. For example, four rows with a stored
            // count of 1 (target 3) are regenerated and then row 4 is removed.
            if (m_conditionVariableBranchData.Count < quantityBranches)
            {
                for (int i = m_conditionVariableBranchData.Count + 1; i <= quantityBranches; i++)
                {
                    m_conditionVariableBranchData.Add(GenerateConditionVariableBranchData(Convert.ToString(i)));
                }
            }
            else
            {
                for (int i = m_conditionVariableBranchData.Count; i > quantityBranches; i--)
                {
                    m_conditionVariableBranchData.RemoveAt(i-1);
                }
            }
        }

        /// <summary>
        /// Same rebuild as for variables, driven by the in/out branch count and producing in/out
        /// rows.
        /// </summary>
        private void PropertyToInOutFlagCondition()
        {
            if (m_conditionInOutFlagBranchData == null)
            {
                m_conditionInOutFlagBranchData = new ObservableCollection<ConditionInOutFlagBranchData>();
            }

            // The stored in/out count plus two gives the target number of rows.
            int quantityBranches = Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.QuantityBranchesInOutFlagIdentifier)) + QuantityBranchesIndexOffset;

            for (int i = 1; i <= m_conditionInOutFlagBranchData.Count; i++)
            {
                m_conditionInOutFlagBranchData[i - 1] = GenerateConditionInOutFlagBranchData(Convert.ToString(i));
            }


            if (m_conditionInOutFlagBranchData.Count < quantityBranches)
            {
                for (int i = m_conditionInOutFlagBranchData.Count + 1; i <= quantityBranches; i++)
                {
                    m_conditionInOutFlagBranchData.Add(GenerateConditionInOutFlagBranchData(Convert.ToString(i)));
                }
            }
            else
            {
                for (int i = m_conditionInOutFlagBranchData.Count; i > quantityBranches; i--)
                {
                    m_conditionInOutFlagBranchData.RemoveAt(i - 1);
                }
            }
        }

        /// <summary>
        /// 条件（右辺値変数）の削除
        /// </summary>
        /// <param name="index">対象のインデクス</param>
        private void RemoveConditionVariableBranch(int index)
        {
            // Converts the stored count to a row count, for example stored 3 gives five rows.
            var quantityBranch = Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.QuantityBranchesVariableIdentifier)) + QuantityBranchesIndexOffset;

            // Branch numbers outside 1 to the row count are ignored.
            if (index < 1 || quantityBranch < index)
            {
                return;
            }

            // No removal happens while only two rows exist, that is, while the stored count is 0
            // or less, so the list never drops below two rows.
            if (quantityBranch <= (QuantityBranchesIndexOffset)) //入力不備対応
            {
                return;
            }

            // Shifts the operator, right-value type, variable number and direct value of each
            // later branch down by one. For example, removing branch 2 of five copies 3 to 2, 4 to
            // 3 and 5 to 4.
            for (int i = index; i < quantityBranch; i++)
            {
                m_propertyDataManagement.SetPropertyDialogData((Resources.SelectTypeOperandIdentifier + i), Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.SelectTypeOperandIdentifier + Convert.ToString(i + 1))));
                m_propertyDataManagement.SetPropertyDialogData((Resources.TypeRightValueIdentifier + i), Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.TypeRightValueIdentifier + Convert.ToString(i + 1))));
                m_propertyDataManagement.SetPropertyDialogData((Resources.NoRightVariableIdentifier + i), Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.NoRightVariableIdentifier + Convert.ToString(i + 1))));
                m_propertyDataManagement.SetPropertyDialogData((Resources.DirectDataIdentifier + i), Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.DirectDataIdentifier + Convert.ToString(i + 1))));
            }

            // Clears the variable number and direct value from the old last row up to MaxBranches
            // - 1. This empties the duplicate left at row 5 in the example.
            for (int i = quantityBranch; i <= (SLCTPropertyDataManagement.MaxBranches - 1); i++)
            {
                m_propertyDataManagement.SetPropertyDialogData((Resources.NoRightVariableIdentifier + i), null);
                m_propertyDataManagement.SetPropertyDialogData((Resources.DirectDataIdentifier + i), null);
            }

            // The stored count drops by one: five rows store 5 - 2 - 1 = 2, which rebuilds to four
            // rows.
            m_propertyDataManagement.SetPropertyDialogData(Resources.QuantityBranchesVariableIdentifier, Convert.ToString(quantityBranch - QuantityBranchesIndexOffset - 1));

            PropertyToNoVariableCondition();
        }

        /// <summary>
        /// 条件（入出力）の削除
        /// </summary>
        /// <param name="index">対象のインデクス</param>
        private void RemoveConditionInOutFlagBranch(int index)
        {
            // Row count for the in/out list, computed the same way as for variables.
            var quantityBranch = Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.QuantityBranchesInOutFlagIdentifier)) + QuantityBranchesIndexOffset;

            if (index < 1 || quantityBranch < index)
            {
                return;
            }

            // As with variables, the last two rows cannot be removed.
            if (quantityBranch <= (QuantityBranchesIndexOffset)) //入力不備対応
            {
                return;
            }

            // Shifts the on/off selection and the flag number of each later branch down by one.
            for (int i = index; i < quantityBranch; i++)
            {
                m_propertyDataManagement.SetPropertyDialogData((Resources.SelectCndOnOffIdentifier + Convert.ToString(i)), Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.SelectCndOnOffIdentifier + Convert.ToString(i + 1))));
                m_propertyDataManagement.SetPropertyDialogData((Resources.NoInOutFlagIdentifier + Convert.ToString(i)), Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.NoInOutFlagIdentifier + Convert.ToString(i + 1))));

            }

            // Clears the flag number from the old last row onward, so the shifted-out duplicate is
            // empty.
            for (int i = quantityBranch; i <= (SLCTPropertyDataManagement.MaxBranches - 1); i++)
            {
                m_propertyDataManagement.SetPropertyDialogData((Resources.NoInOutFlagIdentifier + Convert.ToString(i)), null);
            }

            // Stores the reduced count, then rebuilds the in/out rows.
            m_propertyDataManagement.SetPropertyDialogData(Resources.QuantityBranchesInOutFlagIdentifier, Convert.ToString(quantityBranch - QuantityBranchesIndexOffset - 1));

            PropertyToInOutFlagCondition();
        }

        /// <summary>
        /// 条件（変数）の追加
        /// </summary>
        private void AddNoVariableCondition()
        {
            // Current row count, for example stored 2 gives four rows.
            var quantityBranches = Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.QuantityBranchesVariableIdentifier)) + QuantityBranchesIndexOffset;

            // Adding is allowed only while the row count is below MaxBranches - 1, so the list
            // never grows past that many rows.
            if (quantityBranches < (SLCTPropertyDataManagement.MaxBranches - 1)) 
            {
                // Both the variable and the in/out counts receive the same new value (four rows
                // store 3, giving five). This keeps the two branch counts equal, although only the
                // variable grid is rebuilt here.
                m_propertyDataManagement.SetPropertyDialogData(Resources.QuantityBranchesVariableIdentifier, Convert.ToString((quantityBranches - QuantityBranchesIndexOffset + 1)));
                m_propertyDataManagement.SetPropertyDialogData(Resources.QuantityBranchesInOutFlagIdentifier, Convert.ToString((quantityBranches - QuantityBranchesIndexOffset + 1)));
                PropertyToNoVariableCondition();
            }
        }

        /// <summary>
        /// 条件（入出力）の追加
        /// </summary>
        private void AddInOutFlagCondition()
        {
            // Starts from the in/out count but otherwise follows the same rule as the variable
            // add.
            var quantityBranches = Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.QuantityBranchesInOutFlagIdentifier)) + QuantityBranchesIndexOffset;

            if (quantityBranches < (SLCTPropertyDataManagement.MaxBranches - 1))
            {
                // Again both counts are set to the same value, and only the in/out grid is
                // rebuilt.
                m_propertyDataManagement.SetPropertyDialogData(Resources.QuantityBranchesVariableIdentifier, Convert.ToString((quantityBranches - QuantityBranchesIndexOffset + 1)));
                m_propertyDataManagement.SetPropertyDialogData(Resources.QuantityBranchesInOutFlagIdentifier, Convert.ToString((quantityBranches - QuantityBranchesIndexOffset + 1)));
                PropertyToInOutFlagCondition();
            }
        }

        /// <summary>
        /// Builds one grid row for the given branch number. The stored operator becomes the row's
        /// left value.
        /// </summary>
        private ConditionVariableBranchData GenerateConditionVariableBranchData(string index)
        {
            var leftValue = Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.SelectTypeOperandIdentifier + index));
            string rightValue;

            // Right-value type 0 shows the variable number with a resource prefix, and any other
            // type shows the direct value. An empty variable number stays empty, so
            // CheckCompleteAllConditionData treats that row as unfinished.
            if (Convert.ToInt32(Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.TypeRightValueIdentifier + index))).Equals(0))
            {
                rightValue = Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.NoRightVariableIdentifier + index));

                if (!(string.IsNullOrEmpty(rightValue)))
                {
                    rightValue = Resources.DisplayDataVariableRightValue001 + rightValue;
                }

            }
            else
            {
                rightValue = Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.DirectDataIdentifier + index));
            }

            return new ConditionVariableBranchData(index, leftValue, rightValue);
        }

        /// <summary>
        /// Builds an in/out row from the branch's on/off selection and its flag number. An empty
        /// flag number marks the row as unfinished.
        /// </summary>
        private ConditionInOutFlagBranchData GenerateConditionInOutFlagBranchData(string index)
        {
            var sequnceNo = Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.SelectCndOnOffIdentifier + index));
            var inOutFlag = Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.NoInOutFlagIdentifier + index));

            return new ConditionInOutFlagBranchData(index, sequnceNo, inOutFlag);
        }

        /// <summary>
        /// Fills m_pageData, which maps each identifier used with TransitePage to its page
        /// resource, explanation text and next-button caption. The two branch-list pages use the
        /// Finish caption.
        /// </summary>
        private void GeneratePageList()
        {
            // Branch 1's direct-data entry supplies the minimum and maximum passed to the
            // direct-entry page. First() requires that entry to exist.
            var minValue = (m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.DirectDataIdentifier + 1))).First().PropertyMinValue;
            var maxValue = (m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.DirectDataIdentifier + 1))).First().PropertyMaxValue;

            // A new dictionary replaces any earlier one. Each identifier must be distinct, because
            // Dictionary.Add throws on a duplicate key.
            m_pageData = new Dictionary<string, Common.PageData>();

            m_pageData.Add(Resources.TypeDataIdentifier, 
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeData.xaml", UriKind.Relative),
                Resources.TypeDataExplanation_SLCT, Resources.ButtonNext));

            m_pageData.Add(Resources.DisplayDataVariableIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DisplayDataVariable.xaml", UriKind.Relative),
                Resources.DisplayDataExplanation_SLCT, Resources.ButtonFinish));

            m_pageData.Add(Resources.DisplayVariableIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DisplayVariableSLCT.xaml", UriKind.Relative),
                Resources.DisplayVariableExplanation_SLCT, Resources.ButtonNext));

            m_pageData.Add(Resources.NoVariableIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoLeftVariable.xaml", UriKind.Relative),
                Resources.NoLeftVariableExplanation_Common, Resources.ButtonNext));

            m_pageData.Add(Resources.TypeRightValueIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeRightValue.xaml", UriKind.Relative),
                Resources.TypeRightValueExplanation_Common, Resources.ButtonNext));

            m_pageData.Add(Resources.NoRightVariableIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoRightVariable.xaml", UriKind.Relative),
                Resources.NoRightVariableExplanation_Common, Resources.ButtonNext));

            m_pageData.Add(Resources.DirectDataIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DirectData.xaml", UriKind.Relative),
                Resources.DirectDataExplanation_Common, Resources.ButtonNext,minValue, maxValue));

            m_pageData.Add(Resources.DisplayDataInOutFlagIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DisplayDataInOutFlag.xaml", UriKind.Relative),
                Resources.DisplayDataExplanation_SLCT, Resources.ButtonFinish));

            m_pageData.Add(Resources.NoInOutFlagIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoInOutFlag.xaml", UriKind.Relative),
                Resources.NoInOutFlagExplanation_Common, Resources.ButtonNext));
        }

        /// <summary>
        ///     ページ遷移履歴を削除
        /// </summary>
        private void RemoveAllBackEntry()
        {
            // Removes every back entry, so the previous button has nothing to return to.
            while (m_navigationService.CanGoBack)
            {
                m_navigationService.RemoveBackEntry();
            }

            // Notifies IsEnabledBtPrevious so the previous button refreshes its enabled state
            // after the history has been emptied.
            RaisePropertyChanged("IsEnabledBtPrevious");
        }

        private string textBoxInOutFlag_LostFocus()
        {
            var error = string.Empty;
            // Checks the flag number of the selected branch. The result is an error message, and
            // callers treat string.Empty as valid.
            error = m_propertyDataManagement.CheckInOutPortFlag(null, Convert.ToInt32(m_noSelect));

            return error;
        }

        private string textBoxNoLeftVariable_LostFocus()
        {
            var error = string.Empty;

            // The left variable is block-wide, so no branch number is passed.
            error = m_propertyDataManagement.CheckNoLeftVariable(null);
            return error;
        }

        private string textBoxNoRightVariable_LostFocus()
        {
            var error = string.Empty;

            // Checks the variable number of the selected branch.
            error = m_propertyDataManagement.CheckNoRightVariable(null, Convert.ToInt32(m_noSelect));

            return error;
        }

        private string textBoxDirectData_LostFocus()
        {
            var error = string.Empty;

            // Checks the direct value of the selected branch.
            error = m_propertyDataManagement.CheckDirectData(null, Convert.ToInt32(m_noSelect));
   
            return error;
        }

        private void ChangeDestinationBindingRightValue()
        {
            // Right-value type 0 loads the bare variable number (without the prefix that the grid
            // rows add), and any other type loads the direct value. The display is then notified.
            if (Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.TypeRightValueIdentifier + m_noSelect)).Equals(0))
            {
                m_displayRightValue = m_propertyDataManagement.GetPropertyDialogData(Resources.NoRightVariableIdentifier + m_noSelect);
            }
            else
            {
                m_displayRightValue = m_propertyDataManagement.GetPropertyDialogData(Resources.DirectDataIdentifier + m_noSelect);
            }

            RaisePropertyChanged("DisplayRightValue");
        }


        #endregion
    }
}
