/*
 * Runs a multi-page property wizard for DWXX. The constructor builds a table of pages keyed by
 * resource identifiers and opens the loop-type page. Each command then stores the user's choice in
 * m_propertyDataManagement and either moves to another page or closes the window. Text properties
 * clean their input (leading zeros, length limits) and write it straight into that shared
 * data-management object, which holds every value the pages edit. Pages with an entry field run a
 * validator before moving on and show its message in a dialog if it fails. The right-hand value on
 * the display page is cached in m_displayRightValue and taken from either the variable number or
 * the direct value, depending on TypeRightValue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// DWXX図 プロパティのViewModel
    /// </summary>
    internal class DWXXViewModel : BaseViewModel
    {
        #region メンバ変数
        /// <summary>
        /// プロパティのデータ管理情報
        /// </summary>
        private DWXXPropertyDataManagement m_propertyDataManagement = null;

        /// <summary>
        /// プログラムのデータ管理情報
        /// </summary>
        private DataManagement m_dataManagement = null;

        /// <summary>
        /// Command objects returned by the Bt...Command properties. All are created at the end of
        /// the constructor, and the DelegateCommand&lt;string&gt; ones receive the command
        /// parameter string supplied by the bound control.
        /// </summary>
        private DelegateCommand<string> m_btTypeLoopCommand = null;
        private DelegateCommand m_btCountLoopCommand = null;
        private DelegateCommand m_btNoCountVariableCommand = null;
        private DelegateCommand<string> m_btTypeDataCommand = null;
        private DelegateCommand m_btNoLeftVariableCommand = null;
        private DelegateCommand<string> m_btTypeRightValueCommand = null;
        private DelegateCommand m_btNoRightVariableCommand = null;
        private DelegateCommand m_btDirectDataCommand = null;
        private DelegateCommand<string> m_btDisplayVariableCommand = null;
        private DelegateCommand m_btNoInOutFlagCommand = null;
        private DelegateCommand m_btBackCommand = null;
        private DelegateCommand m_btCloseCommand = null;
        /// <summary>
        /// Cached text for DisplayRightValue. ChangeDestinationBindingRightValue sets it, and so do
        /// the NoRightVariable and DirectData setters. Only ChangeDestinationBindingRightValue
        /// raises the change notification.
        /// </summary>
        private string m_displayRightValue;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dwxxDataManagement">DWXXプロパティのデータ管理</param>
        /// <param name="dataManagement">データ管理情報</param>
        /// <param name="navigationService">ナビゲーション情報</param>
        public DWXXViewModel(DWXXPropertyDataManagement dwxxDataManagement, DataManagement dataManagement, System.Windows.Navigation.NavigationService navigationService)
            : base(navigationService, Resources.DWXXTitle)
        {
            // Both references are kept for the life of the view model. Every property below reads
            // and writes m_propertyDataManagement directly rather than holding its own copy.
            m_propertyDataManagement = dwxxDataManagement;
            m_dataManagement = dataManagement;

            // Must run before the next line, because the start page is looked up in m_pageData,
            // which this call creates. Reversing the order would make the lookup fail.
            GeneratePageList();

            // Setting Source makes the WPF NavigationService load the loop-type page, so the
            // wizard always starts there.
            m_navigationService.Source = m_pageData[Resources.TypeLoopIdentifier].PageUri;

            // Fills DisplayRightValue from the stored data, so the display page shows the saved
            // right-hand value even before the user edits it.
            ChangeDestinationBindingRightValue();

            // The commands are built after the page table and the display value. By the time a
            // view can execute one, m_pageData already exists.
            m_btTypeDataCommand = new DelegateCommand<string>(ButtonTypeDataCommand);
            m_btTypeLoopCommand = new DelegateCommand<string>(ButtonTypeLoopCommand);
            m_btCountLoopCommand = new DelegateCommand(ButtonCountLoopCommand);
            m_btNoCountVariableCommand = new DelegateCommand(ButtonNoCountVariableCommand);
            m_btNoLeftVariableCommand = new DelegateCommand(ButtonNoLeftVariableCommand);
            m_btTypeRightValueCommand = new DelegateCommand<string>(ButtonTypeRightValueCommand);
            m_btNoRightVariableCommand = new DelegateCommand(ButtonNoRightVariableCommand);
            m_btDirectDataCommand = new DelegateCommand(ButtonDirectDataCommand);
            m_btDisplayVariableCommand = new DelegateCommand<string>(ButtonDisplayVariableCommand);
            m_btNoInOutFlagCommand = new DelegateCommand(ButtonNoInOutFlagCommand);
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }
        #endregion

        #region 実回数
        /// <summary>
        /// 実回数
        /// </summary>
        public string CountLoop
        {
            // Reads the value straight from the data-management object, so the getter always
            // reflects what the validators will check.
            get { return m_propertyDataManagement.CountLoop; }
            set
            {
                // 最大長を超えている場合は右詰で切る
                m_propertyDataManagement.CountLoop = TrimInputIntData(value);
                // Notifies after storing, so a bound field shows the possibly shortened value
                // rather than what was typed.
                RaisePropertyChanged("CountLoop");
                return;
            }
        }
        #endregion

        #region 可変
        /// <summary>
        /// 可変
        /// </summary>
        public string NoCountVariable
        {
            // Like CountLoop, this is a plain pass-through to the data-management object; input is
            // trimmed in the setter only.
            get { return m_propertyDataManagement.NoCountVariable; }
            set
            {
                // 最大長を超えている場合は右詰で切る
                m_propertyDataManagement.NoCountVariable = TrimInputIntData(value);
                RaisePropertyChanged("NoCountVariable");
                return;
            }
        }
        #endregion

        #region 進入
        /// <summary>
        /// 左辺
        /// </summary>
        public string NoLeftVariable
        {
            // Backed by NoVariable in the data-management object, not a field of the same name.
            get { return m_propertyDataManagement.NoVariable; }
            set
            {
                // A null from the binding becomes an empty string, so Regex.Replace always gets a
                // non-null input.
                string varTmpVariable = (value == null) ? string.Empty : value;
                // Strips leading zeros only: "007" becomes "7", "100" stays "100", and "000"
                // becomes an empty string. No length limit is applied here.
                m_propertyDataManagement.NoVariable = Regex.Replace(varTmpVariable, @"^0+", "");
                RaisePropertyChanged("NoLeftVariable");
                return;
            }
        }
        #endregion

        #region and・or演算
        /// <summary>
        /// フラグ
        /// </summary>
        public string NoInOutPortFlag
        {
            // Exposed under the name NoInOutPortFlag but stored as NoInOutFlag; the validator
            // CheckInOutPortFlag reads the same stored value.
            get { return m_propertyDataManagement.NoInOutFlag; }
            set
            {
                // 最大長を超えている場合は右詰で切る
                m_propertyDataManagement.NoInOutFlag = TrimInputIntData(value);
                RaisePropertyChanged("NoInOutPortFlag");
                return;
            }
        }
        #endregion

        #region 右辺
        /// <summary>
        /// 右辺の表示
        /// </summary>
        public string DisplayRightValue
        {
            // Read-only for the view. Its content is switched between the right variable and the
            // direct value by ChangeDestinationBindingRightValue.
            get { return m_displayRightValue; }
        }
        #endregion

        #region 可変(右辺)
        /// <summary>
        /// 右辺
        /// </summary>
        public string NoRightVariable
        {
            // Backed by NoVariable2, which ChangeDestinationBindingRightValue also reads when
            // TypeRightValue is 0.
            get { return m_propertyDataManagement.NoVariable2; }
            set
            {
                // Null becomes an empty string before zero stripping, matching the left-variable
                // setter.
                string varTmpVariable2 = (value == null) ? string.Empty : value;
                // Same leading-zero rule as the left side: "0042" is stored as "42".
                m_propertyDataManagement.NoVariable2 = Regex.Replace(varTmpVariable2, @"^0+", "");
                // 右辺の表示を更新
                m_displayRightValue = Regex.Replace(varTmpVariable2, @"^0+", "");
                // Only NoRightVariable is announced here. The display page picks up the new right
                // value when ButtonNoRightVariableCommand calls ChangeDestinationBindingRightValue
                // before navigating there.
                RaisePropertyChanged("NoRightVariable");
                return;
            }
        }
        #endregion

        #region 直値(右辺)
        /// <summary>
        /// 右辺
        /// </summary>
        public string DirectData
        {
            get
            {
                return m_propertyDataManagement.DirectData;
            }
            set
            {
                // The input first goes through TrimInputDoubleData, then is cut to at most 8
                // characters. For example, "123.45678" (9 characters) becomes "123.4567".
                string varTmp = TrimInputDoubleData(value);
                if (varTmp.Length > 8)
                {
                    varTmp = varTmp.Substring(0, 8);
                }

                // "."で終わっている場合、"."を消す
                if (Resources.CommonStrings_DecimalSeparator == varTmp.Last().ToString())
                {
                    // Runs after the 8-character cut, so a cut that ends on the separator is also
                    // cleaned. With a "." separator, "1234567.8" becomes "1234567." and then
                    // "1234567".
                    varTmp = varTmp.Substring(0, varTmp.Length - 1);
                }
                // The cleaned text is stored and mirrored into m_displayRightValue. The page later
                // shown by DisplayVariable reads the same value.
                m_propertyDataManagement.DirectData = varTmp;

                // 右辺の表示を更新
                m_displayRightValue = varTmp;

                // Raises DirectData after storing, so the field shows the shortened,
                // separator-free text.
                RaisePropertyChanged("DirectData");
                return;
            }
        }
        #endregion

        #region 「条件」欄：a接点/b接点チェックボックス
        /// <summary>
        /// 「条件」欄：a接点/b接点チェックボックス
        /// </summary>
        public ReadOnlyCollection<string> SelectTypeOperandList
        {
            // Option list owned by the data-management object; the view binds to it and cannot
            // change it.
            get { return m_propertyDataManagement.SelectTypeOperandList; }
        }

        /// <summary>
        /// 選択されているa接点/b接点を取得もしくは設定します
        /// </summary>
        public string SelectTypeOperand
        {
            // The selected item is stored directly in the data-management object, next to its
            // option list.
            get { return m_propertyDataManagement.SelectTypeOperand; }
            set
            {
                m_propertyDataManagement.SelectTypeOperand = value;
                RaisePropertyChanged("SelectTypeOperand");
                return;
            }
        }
        #endregion

        #region 「リターン」欄：S値or指令値or現在位置ラジオボタン
        /// <summary>
        /// 「リターン」欄：S値or指令値or現在位置ラジオボタン
        /// </summary>
        public ReadOnlyCollection<string> SelectCondOnOffList
        {
            // Read-only option list supplied by the data-management object under the name
            // SelectCndOnOffList.
            get { return m_propertyDataManagement.SelectCndOnOffList; }
        }

        /// <summary>
        /// 選択されているS値or指令値or現在位置を取得もしくは設定します
        /// </summary>
        public string SelectCondOnOffValue
        {
            // Stored as SelectCndOnOff; the binding name differs only in spelling.
            get { return m_propertyDataManagement.SelectCndOnOff; }
            set
            {
                m_propertyDataManagement.SelectCndOnOff = value;
                RaisePropertyChanged("SelectCondOnOffValue");
                return;
            }
        }
        #endregion

        #region データ管理情報
        /// <summary>
        /// データ管理情報を取得します
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            // Returns the DWXX-specific data-management object through the base type, which lets
            // shared base-class code reach the values edited here.
            get { return m_propertyDataManagement; }
        }
        #endregion

        #region フォーカスが外れた時
        /// <summary>
        /// フォーカスが外れた時
        /// </summary>
        public XamlNummericEditorLostFocus TextCountLoopLostFocus
        {
            // Each getter returns a new delegate around the matching validation method. A view
            // bound to it runs the same check that the Next or Finish command runs.
            get { return new XamlNummericEditorLostFocus(textBoxCountLoop_LostFocus); }
        }

        /// <summary>
        /// Wraps the validator for the variable-count field.
        /// </summary>
        public XamlNummericEditorLostFocus TextCountVariableLostFocus
        {
            get { return new XamlNummericEditorLostFocus(textBoxNoCountVariable_LostFocus); }
        }

        /// <summary>
        /// Wraps the validator for the flag field.
        /// </summary>
        public XamlNummericEditorLostFocus TextInOutFlagLostFocus
        {
            get { return new XamlNummericEditorLostFocus(textBoxInOutFlag_LostFocus); }
        }

        /// <summary>
        /// Wraps the validator for the left-variable field.
        /// </summary>
        public XamlNummericEditorLostFocus TextLeftVariableLostFocus
        {
            get { return new XamlNummericEditorLostFocus(textBoxNoLeftVariable_LostFocus); }
        }

        /// <summary>
        /// Wraps the validator for the right-variable field.
        /// </summary>
        public XamlNummericEditorLostFocus TextRightVariableLostFocus
        {
            get { return new XamlNummericEditorLostFocus(textBoxNoRightVariable_LostFocus); }
        }

        /// <summary>
        /// Wraps the validator for the direct-value field.
        /// </summary>
        public XamlNummericEditorLostFocus TextDirectDataLostFocus
        {
            get { return new XamlNummericEditorLostFocus(textBoxDirectData_LostFocus); }
        }
        #endregion

        #region コマンド群
        /// <summary>
        /// 「回数指定を行う」コマンドを取得します
        /// </summary>
        public DelegateCommand<string> BtTypeDataCommand
        {
            // These getters only return the instances created in the constructor, so the same
            // command object is seen by every binding.
            get { return m_btTypeDataCommand; }
        }

        /// <summary>
        /// ループ指定を行うコマンドを取得します
        /// </summary>
        public DelegateCommand<string> BtTypeLoopCommand
        {
            get { return m_btTypeLoopCommand; }
        }

        /// <summary>
        /// 実回数を行うコマンドを取得します
        /// </summary>
        public DelegateCommand BtCountLoopCommand
        {
            get { return m_btCountLoopCommand; }
        }

        /// <summary>
        /// 可変指定を行うコマンドを取得します
        /// </summary>
        public DelegateCommand BtNoCountVariableCommand
        {
            get { return m_btNoCountVariableCommand; }
        }

        /// <summary>
        /// 可変指定を行うコマンドを取得します
        /// </summary>
        public DelegateCommand BtNoLeftVariableCommand
        {
            get { return m_btNoLeftVariableCommand; }
        }

        /// <summary>
        /// 可変選択を行うコマンドを取得します
        /// </summary>
        public DelegateCommand BtNoRightVariableCommand
        {
            get { return m_btNoRightVariableCommand; }
        }

        /// <summary>
        /// 直値指定を行うコマンドを取得します
        /// </summary>
        public DelegateCommand BtDirectDataCommand
        {
            get { return m_btDirectDataCommand; }
        }

        /// <summary>
        /// 右辺の指定方法を選択するコマンドを取得します
        /// </summary>
        public DelegateCommand<string> BtTypeRightValueCommand
        {
            get { return m_btTypeRightValueCommand; }
        }

        /// <summary>
        /// 表示変数の変更を行うコマンドを取得します
        /// </summary>
        public DelegateCommand<string> BtDisplayVariableCommand
        {
            get { return m_btDisplayVariableCommand; }
        }

        /// <summary>
        /// この出力ポートオフを行うコマンドを取得します
        /// </summary>
        public DelegateCommand BtNoInOutFlagCommand
        {
            get { return m_btNoInOutFlagCommand; }
        }

        /// <summary>
        /// 戻るを行うコマンドを取得します
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get { return m_btBackCommand; }
        }

        /// <summary>
        /// キャンセルを行うコマンドを取得します
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get { return m_btCloseCommand; }
        }
        #endregion

        #region コマンドメソッド
        /// <summary>
        /// ループ指定を行うコマンドメソッド
        /// </summary>
        private void ButtonTypeLoopCommand(string value)
        {
            // The choice is stored before branching, so the value is kept even though only the
            // page changes here. "0" leads to the count-loop page, and any other number leads to
            // the type-data page.
            m_propertyDataManagement.TypeLoop = value;
            // Convert.ToInt32 throws on text that is not a number, so the bound parameter must be
            // a numeric string.
            if (Convert.ToInt32(value).Equals(0))
            {
                TransitePage(Resources.CountLoopIdentifier);
                return;
            }

            TransitePage(Resources.TypeDataIdentifier);
            return;
        }

        /// <summary>
        /// 実回数を行うコマンドメソッド
        /// </summary>
        private void ButtonCountLoopCommand()
        {
            // Validates the stored loop count. An empty message means valid; anything else is
            // shown and the wizard stays on this page.
            string errMsg = textBoxCountLoop_LostFocus();
            if (errMsg != string.Empty)
            {
                // エラー文言のダイアログを表示
                MessageBox.Show(errMsg, Resources.CaptionErrorDialog);
                return;
            }

            // A valid count moves on to the variable-count page, which ends the wizard with its
            // Finish button.
            TransitePage(Resources.NoCountVariableIdentifier);
            return;
        }

        /// <summary>
        /// 可変を行うコマンドメソッド
        /// </summary>
        private void ButtonNoCountVariableCommand()
        {
            // Runs the same check as the field's lost-focus handler before closing.
            string errMsg = textBoxNoCountVariable_LostFocus();
            if (errMsg != string.Empty)
            {
                // エラー文言のダイアログを表示
                MessageBox.Show(errMsg, Resources.CaptionErrorDialog);
                return;
            }

            // Finishes the wizard by navigating to WindowCloseBehavior.WindowClose with true as
            // the navigation state. The Finish commands in this class end this way.
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            return;
        }

        /// <summary>
        /// 「回数指定を行う」コマンドメソッド
        /// </summary>
        private void ButtonTypeDataCommand(string value)
        {
            // Stores the choice first. "0" leads to the display page, and any other number leads
            // to the flag page, which finishes the wizard.
            m_propertyDataManagement.TypeData = value;
            if (Convert.ToInt32(value).Equals(0))
            {
                // Recomputes the right-hand display before the display page appears, so it matches
                // the current TypeRightValue.
                ChangeDestinationBindingRightValue();
                TransitePage(Resources.DisplayVariableIdentifier);
                return;
            }

            TransitePage(Resources.NoInOutFlagIdentifier);
            return;
        }

        /// <summary>
        /// 表示変数を変更するメソッド
        /// </summary>
        private void ButtonDisplayVariableCommand(string value)
        {
            // The parameter names the button pressed. "btSetLeft" opens the left-variable page and
            // "btSetRight" opens the right-value type page; any other text closes the wizard.
            if (value == "btSetLeft")
            {
                TransitePage(Resources.NoVariableIdentifier);
                return;
            }
            else if (value == "btSetRight")
            {
                // The right side first asks how it is given (variable or direct value), then opens
                // the matching entry page.
                TransitePage(Resources.TypeRightValueIdentifier);
                return;
            }
            else
            {
                // Reached for any parameter other than the two button names, including null.
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
                return;
            }
        }

        /// <summary>
        /// 右辺の指定方法を選択するメソッド
        /// </summary>
        private void ButtonTypeRightValueCommand(string value)
        {
            // "0" selects a variable for the right side and any other number selects a direct
            // value. The choice is stored before branching, so ChangeDestinationBindingRightValue
            // later reads the same value.
            m_propertyDataManagement.TypeRightValue = value;
            if (Convert.ToInt32(value).Equals(0))
            {
                TransitePage(Resources.NoRightVariableIdentifier);
                return;
            }
            else
            {
                TransitePage(Resources.DirectDataIdentifier);
                return;
            }
        }

        /// <summary>
        /// 「左辺」の変数を行うメソッド
        /// </summary>
        private void ButtonNoLeftVariableCommand()
        {
            // Validates the left variable and, if it is valid, returns to the display page rather
            // than closing the wizard.
            string errMsg = textBoxNoLeftVariable_LostFocus();
            if (errMsg != string.Empty)
            {
                // エラー文言のダイアログを表示
                MessageBox.Show(errMsg, Resources.CaptionErrorDialog);
                return;
            }

            TransitePage(Resources.DisplayVariableIdentifier);
            return;
        }

        /// <summary>
        /// 「右辺」の変数を行うメソッド
        /// </summary>
        private void ButtonNoRightVariableCommand()
        {
            // Validates, then refreshes the display value before navigating, so the display page
            // shows the new right variable.
            string errMsg = textBoxNoRightVariable_LostFocus();
            if (errMsg != string.Empty)
            {
                // エラー文言のダイアログを表示
                MessageBox.Show(errMsg, Resources.CaptionErrorDialog);
                return;
            }

            ChangeDestinationBindingRightValue();
            TransitePage(Resources.DisplayVariableIdentifier);
            return;
        }

        /// <summary>
        /// 直値で指定を行うメソッド
        /// </summary>
        private void ButtonDirectDataCommand()
        {
            // Same flow as the right variable: validate, refresh DisplayRightValue from
            // DirectData, then return to the display page.
            string errMsg = textBoxDirectData_LostFocus();
            if (errMsg != string.Empty)
            {
                // エラー文言のダイアログを表示
                MessageBox.Show(errMsg, Resources.CaptionErrorDialog);
                return;
            }

            ChangeDestinationBindingRightValue();
            TransitePage(Resources.DisplayVariableIdentifier);
            return;
        }

        /// <summary>
        /// この出力ポートオフを行うコマンドメソッド
        /// </summary>
        private void ButtonNoInOutFlagCommand()
        {
            // The flag page is the last step of the path where the type choice was not 0. A valid
            // flag closes the wizard.
            string errMsg = textBoxInOutFlag_LostFocus();
            if (errMsg != string.Empty)
            {
                // エラー文言のダイアログを表示
                MessageBox.Show(errMsg, Resources.CaptionErrorDialog);
                return;
            }

            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            return;
        }
        #endregion

        // 以下、内部メソッド

        #region ページデータを生成します
        /// <summary>
        /// ページデータを生成します
        /// </summary>
        private void GeneratePageList()
        {
            // 下限・上限を取得しておく
            double doubleCountLoopMin = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.CountLoopIdentifier)).First().PropertyMinValue;
            // Reads the lower and upper limits for the three pages that have limits, before the
            // pages are built. Each lookup uses First(), which throws if the property list has no
            // entry with that identifier.
            double doubleCountLoopMax = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.CountLoopIdentifier)).First().PropertyMaxValue;
            double doubleNumValiableMin = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoCountVariableIdentifier)).First().PropertyMinValue;
            double doubleNumValiableMax = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoCountVariableIdentifier)).First().PropertyMaxValue;
            double doubleContactDirectTypeData2Min = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.DirectDataIdentifier)).First().PropertyMinValue;
            double doubleContactDirectTypeData2Max = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.DirectDataIdentifier)).First().PropertyMaxValue;

            // A fresh dictionary replaces any earlier one. Dictionary.Add throws if two
            // identifiers resolve to the same string.
            m_pageData = new Dictionary<string, PageData>();

            // 回数指定か指定かを選択する
            m_pageData.Add(Resources.TypeLoopIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeLoop.xaml", UriKind.Relative),
                                                                              Resources.TypeLoopExplanation_DWXX,
                                                                              Resources.ButtonNext,
                                                                              0d,
                                                                              0d));

            // 実回数を行う
            m_pageData.Add(Resources.CountLoopIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/CountLoop.xaml", UriKind.Relative),
                                                                              Resources.CountLoopExplanation_DWXX,
                                                                              Resources.ButtonNext,
                                                                              doubleCountLoopMin,
                                                                              doubleCountLoopMax));

            // 可変を行う
            m_pageData.Add(Resources.NoCountVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoCountVariable.xaml", UriKind.Relative),
                                                                              Resources.NoCountVariableExplanation_DWXX,
                                                                              Resources.ButtonFinish,
                                                                              doubleNumValiableMin,
                                                                              doubleNumValiableMax));

            // 「回数指定を行う」or「この出力ポートをオン」を選択する
            m_pageData.Add(Resources.TypeDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeData.xaml", UriKind.Relative),
                                                                              Resources.TypeDataExplanation_DWXX,
                                                                              Resources.ButtonNext,
                                                                              0d,
                                                                              0d));

            // 変数の表示方法を変更する
            m_pageData.Add(Resources.DisplayVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DisplayVariable.xaml", UriKind.Relative),
                                                                              Resources.DisplayVariableExplanation_DWXX,
                                                                              Resources.ButtonFinish,
                                                                              0d,
                                                                              0d));

            // 左辺の可変を変更する
            m_pageData.Add(Resources.NoVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoLeftVariable.xaml", UriKind.Relative),
                                                                              Resources.NoLeftVariableExplanation_Common,
                                                                              Resources.ButtonNext,
                                                                              0d,
                                                                              0d));

            // 「直値で指定を行う」or「右辺の可変を行う」を選択する
            m_pageData.Add(Resources.TypeRightValueIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeRightValue.xaml", UriKind.Relative),
                                                                              Resources.TypeRightValueExplanation_Common,
                                                                              Resources.ButtonNext,
                                                                              0d,
                                                                              0d));

            // 右辺の可変を行う
            m_pageData.Add(Resources.NoRightVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoRightVariable.xaml", UriKind.Relative),
                                                                              Resources.NoRightVariableExplanation_Common,
                                                                              Resources.ButtonNext,
                                                                              0d,
                                                                              0d));

            // 直値で指定を行う
            m_pageData.Add(Resources.DirectDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DirectData.xaml", UriKind.Relative),
                                                                              Resources.DirectDataExplanation_Common,
                                                                              Resources.ButtonNext,
                                                                              doubleContactDirectTypeData2Min,
                                                                              doubleContactDirectTypeData2Max));

            // これの出力ポートオフ
            m_pageData.Add(Resources.NoInOutFlagIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoInOutFlag.xaml", UriKind.Relative),
                                                                              Resources.NoInOutFlagExplanation_Common,
                                                                              Resources.ButtonFinish,
                                                                              0d,
                                                                              0d));
        }
        #endregion

        /// <summary>
        /// 実回数欄でフォーカスが外れた場合の処理を行います
        /// </summary>
        private string textBoxCountLoop_LostFocus()
        {
            // Each validator passes null to its Check method in the data-management object and
            // returns that method's message. Callers treat an empty string as valid.
            string errMsg = string.Empty;

            errMsg = m_propertyDataManagement.CheckCountLoop(null);

            return errMsg;
        }

        /// <summary>
        /// 可変欄でフォーカスが外れた場合の処理を行います
        /// </summary>
        private string textBoxNoCountVariable_LostFocus()
        {
            // Validator for the variable-count value, used by ButtonNoCountVariableCommand and
            // TextCountVariableLostFocus.
            string errMsg = string.Empty;

            errMsg = m_propertyDataManagement.CheckNoCountVariable(null);

            return errMsg;
        }

        /// <summary>
        /// フラグ欄でフォーカスが外れた場合の処理を行います
        /// </summary>
        private string textBoxInOutFlag_LostFocus()
        {
            // Validator for the flag value, used by ButtonNoInOutFlagCommand and
            // TextInOutFlagLostFocus.
            string errMsg = string.Empty;

            errMsg = m_propertyDataManagement.CheckInOutPortFlag(null);

            return errMsg;
        }

        /// <summary>
        /// Validator for the left variable, used by ButtonNoLeftVariableCommand and
        /// TextLeftVariableLostFocus.
        /// </summary>
        private string textBoxNoLeftVariable_LostFocus()
        {
            string errMsg = string.Empty;

            errMsg = m_propertyDataManagement.CheckNoLeftVariable(null);

            return errMsg;
        }

        /// <summary>
        /// 右辺かつ可変欄でフォーカスが外れた場合の処理を行います
        /// </summary>
        private string textBoxNoRightVariable_LostFocus()
        {
            // Validator for the right variable, used by ButtonNoRightVariableCommand and
            // TextRightVariableLostFocus.
            string errMsg = string.Empty;

            errMsg = m_propertyDataManagement.CheckNoRightVariable(null);

            return errMsg;
        }

        /// <summary>
        /// 右辺かつ直値欄でフォーカスが外れた場合の処理を行います
        /// </summary>
        private string textBoxDirectData_LostFocus()
        {
            // Validator for the direct value, used by ButtonDirectDataCommand and
            // TextDirectDataLostFocus.
            string errMsg = string.Empty;

            errMsg = m_propertyDataManagement.CheckDirectData(null);

            return errMsg;
        }

        /// <summary>
        /// ページ表示用の右辺欄バインディングデータを変更するメソッド
        /// </summary>
        private void ChangeDestinationBindingRightValue()
        {
            // 右辺・可変を選択した場合
            if (Convert.ToInt32(m_propertyDataManagement.TypeRightValue).Equals(0))
            {
                // 右辺の表示を更新
                m_displayRightValue = m_propertyDataManagement.NoVariable2;
            }
            else
            {
                // 右辺の表示を更新
                m_displayRightValue = m_propertyDataManagement.DirectData;
            }

            // This is the only place DisplayRightValue is announced. The setters that change
            // m_displayRightValue rely on a later call here. Convert.ToInt32 turns a null
            // TypeRightValue into 0, which selects NoVariable2.
            RaisePropertyChanged("DisplayRightValue");
        }
    }
}
