/*
 * Drives a multi-page wizard that edits the properties of an IF-XX operation. It registers seven
 * pages by resource identifier, opens on the operand-type page and moves between pages through
 * TransitePage as the bound commands fire. All input lives in the shared
 * IFXXPropertyDataManagement object: the view model's properties read it directly and write it
 * back after light normalisation. Operand value 0 leads to a display/confirm hub that reaches the
 * left variable No. page and the right-value pages. Any other operand leads to the I/O port flag
 * page, whose confirm closes the window. A cached right-hand display string mirrors either the
 * right variable No. or the direct data, depending on TypeRightValue.
 */
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// View model for the IF-XX property dialog. m_navigationService, m_pageData, TransitePage,
    /// RaisePropertyChanged and the Trim helpers are inherited from BaseViewModel rather than
    /// declared here.
    /// </summary>
    internal class IFXXViewModel : BaseViewModel
    {
        /// <summary>
        /// ファンクション作成ツール データ管理
        /// </summary>
        private DataManagement m_dataManagement;

        /// <summary>
        /// プロパティ専用 データ管理
        /// </summary>
        private IFXXPropertyDataManagement m_propertyDataManagement;

        /// <summary>
        /// オペランド選択ボタンの押下時のコマンド
        /// </summary>
        private DelegateCommand<string> m_btTypeDataCommand;

        /// <summary>
        /// 左辺変数Noの決定ボタン押下時のコマンド
        /// </summary>
        private DelegateCommand m_btNoLeftVariableCommand;

        /// <summary>
        /// 右辺値選択ボタンの押下時のコマンド
        /// </summary>
        private DelegateCommand<string> m_btTypeRightValueCommand;

        /// <summary>
        /// 右辺変数Noの決定ボタン押下時のコマンド
        /// </summary>
        private DelegateCommand m_btNoRightVariableCommand;

        /// <summary>
        /// 直指定データの決定ボタン押下時のコマンド
        /// </summary>
        private DelegateCommand m_btDirectDataCommand;

        /// <summary>
        /// 表示データ確認ボタンの押下時のコマンド
        /// </summary>
        private DelegateCommand<string> m_btDisplayVariableCommand;

        /// <summary>
        /// I/Oポートフラグの決定ボタン押下時のコマンド
        /// </summary>
        private DelegateCommand m_btNoInOutFlagCommand;

        /// <summary>
        /// 「前へ」ボタン押下時のコマンド
        /// </summary>
        private DelegateCommand m_btBackCommand;

        /// <summary>
        /// クローズボタンの押下時のコマンド
        /// </summary>
        private DelegateCommand m_btCloseCommand;

        /// <summary>
        /// 画面で表示する右辺データ
        /// </summary>
        private string m_displayRightValue;

        /// <summary>
        /// IF-XXオペレーションのプロパティ画面のメインViewModel
        /// </summary>
        /// <param name="ifxxDataManagement">プロパティデータ格納場所</param>
        /// <param name="dataManagement">ファンクション作成ツールデータ格納場所</param>
        /// <param name="navigationService">画面遷移情報</param>
        public IFXXViewModel(
            IFXXPropertyDataManagement ifxxDataManagement,
            DataManagement dataManagement,
            NavigationService navigationService)
            : base(navigationService, Resources.IFXXTitle)
        {
            // Both stores must be assigned before GeneratePageList runs, because it reads the
            // direct-data minimum and maximum from m_propertyDataManagement.
            this.m_propertyDataManagement = ifxxDataManagement;
            this.m_dataManagement = dataManagement;

            // 画面一覧を初期化する
            this.GeneratePageList();

            // 初期画面として、オペランド選択ページを表示する
            this.m_navigationService.Source = this.m_pageData[Resources.TypeDataIdentifier].PageUri;

            // Seeds DisplayRightValue from whatever right value is already stored, so the confirm
            // page is correct even when it is reached without re-entering data. TypeRightValue
            // goes through Convert.ToInt32, so a non-numeric string there throws a FormatException
            // during construction.
            this.ChangeDestinationBindingRightValue();

            // 各コマンドにハンドラを登録する
            this.m_btTypeDataCommand = new DelegateCommand<string>(this.ButtonTypeDataCommand);
            // The parameterless commands belong to confirm, back and close buttons. The generic
            // commands receive the clicked button's CommandParameter string, which decides the
            // branch.
            this.m_btNoLeftVariableCommand = new DelegateCommand(this.ButtonNoLeftVariableCommand);
            this.m_btTypeRightValueCommand = new DelegateCommand<string>(this.ButtonTypeRightValueCommand);
            this.m_btNoRightVariableCommand = new DelegateCommand(this.ButtonNoRightVariableCommand);
            this.m_btDirectDataCommand = new DelegateCommand(this.ButtonDirectDataCommand);
            this.m_btDisplayVariableCommand = new DelegateCommand<string>(this.ButtonDisplayVariableCommand);
            this.m_btNoInOutFlagCommand = new DelegateCommand(this.ButtonNoInOutFlagCommand);
            this.m_btBackCommand = new DelegateCommand(this.ButtonBackCommand);
            this.m_btCloseCommand = new DelegateCommand(this.ButtonCloseCommand);
        }

        /// <summary>
        /// 左辺変数No.
        /// </summary>
        public string NoLeftVariable
        {
            get
            {
                return this.m_propertyDataManagement.NoVariable;
            }

            set
            {
                // Null is turned into an empty string first because Regex.Replace throws
                // ArgumentNullException on null input.
                string targetValue = value == null ? string.Empty : value;
                // Strips leading zeros only, for example "0070" becomes "70". An entry made only
                // of zeros, such as "000", becomes an empty string.
                this.m_propertyDataManagement.NoVariable = Regex.Replace(targetValue, "^0+", "");
                base.RaisePropertyChanged("NoLeftVariable");
            }
        }

        /// <summary>
        /// I/Oポートフラグ
        /// </summary>
        public string NoInOutPortFlag
        {
            get
            {
                return this.m_propertyDataManagement.NoInOutFlag;
            }

            set
            {
                // The stored value is whatever TrimInputIntData returns. No further zero-stripping
                // is done, unlike the variable No. setters.
                this.m_propertyDataManagement.NoInOutFlag = base.TrimInputIntData(value);
                base.RaisePropertyChanged("NoInOutPortFlag");
            }
        }

        /// <summary>
        /// 右辺表示データ
        /// </summary>
        public string DisplayRightValue
        {
            // Read-only and backed by a cached field rather than the data store. It is written by
            // the NoRightVariable and DirectData setters and by
            // ChangeDestinationBindingRightValue, and only the latter raises its change
            // notification.
            get
            {
                return this.m_displayRightValue;
            }
        }

        /// <summary>
        /// 右辺変数No
        /// </summary>
        public string NoRightVariable
        {
            get
            {
                return this.m_propertyDataManagement.NoVariable2;
            }

            set
            {
                string targetValue = value == null ? string.Empty : value;
                this.m_propertyDataManagement.NoVariable2 = Regex.Replace(targetValue, "^0+", "");
                // The display cache is overwritten even when the literal right value is selected.
                // It is corrected when ChangeDestinationBindingRightValue runs on confirm, and the
                // View is not notified here.
                this.m_displayRightValue = Regex.Replace(targetValue, "^0+", "");
                base.RaisePropertyChanged("NoRightVariable");
            }
        }

        /// <summary>
        /// 直指定データ
        /// </summary>
        public string DirectData
        {
            get
            {
                return this.m_propertyDataManagement.DirectData;
            }

            set
            {
                // Input is first normalised by the base TrimInputDoubleData and then cut to at
                // most 8 characters, for example "123.456789" becomes "123.4567".
                string trimResult = base.TrimInputDoubleData(value);
                if (trimResult.Length > 8)
                {
                    trimResult = trimResult.Substring(0, 8);
                }

                // A separator left at the end, typically by the cut, is dropped. For example
                // "1234567.89" is cut to "1234567." and then stored as "1234567".
                if (trimResult.Last().ToString() == Resources.CommonStrings_DecimalSeparator)
                {
                    trimResult = trimResult.Substring(0, trimResult.Length - 1);
                }

                // The same normalised text goes to the data store and the display cache, so the
                // confirm page matches what is saved.
                this.m_propertyDataManagement.DirectData = trimResult;
                this.m_displayRightValue = trimResult;
                base.RaisePropertyChanged("DirectData");
            }
        }

        /// <summary>
        /// 処理選択リスト
        /// </summary>
        public ReadOnlyCollection<string> SelectTypeOperandList
        {
            get
            {
                // The list is exposed straight from the data store and is read-only to the View.
                return this.m_propertyDataManagement.SelectTypeOperandList;
            }
        }

        /// <summary>
        /// 処理選択
        /// </summary>
        public string SelectTypeOperand
        {
            get
            {
                return this.m_propertyDataManagement.SelectTypeOperand;
            }

            set
            {
                this.m_propertyDataManagement.SelectTypeOperand = value;
                base.RaisePropertyChanged("SelectTypeOperand");
            }
        }

        /// <summary>
        /// ＯＮ／ＯＦＦ条件リスト
        /// </summary>
        public ReadOnlyCollection<string> SelectCondOnOffList
        {
            get
            {
                // The ON/OFF option list likewise comes unchanged from the data store.
                return this.m_propertyDataManagement.SelectCndOnOffList;
            }
        }

        /// <summary>
        /// ＯＮ／ＯＦＦ条件
        /// </summary>
        public string SelectCondOnOffValue
        {
            get
            {
                return this.m_propertyDataManagement.SelectCndOnOff;
            }

            set
            {
                this.m_propertyDataManagement.SelectCndOnOff = value;
                base.RaisePropertyChanged("SelectCondOnOffValue");
            }
        }

        /// <summary>
        /// プロパティ画面の入力データ
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get
            {
                // Hands the IF-XX store to the base class through its common
                // BasePropertyDataManagement type.
                return this.m_propertyDataManagement;
            }
        }

        /// <summary>
        /// I/Oポートフラグ入力フィールドがフォーカスを失った際の処理
        /// </summary>
        public XamlNummericEditorLostFocus TextInOutFlagLostFocus
        {
            get
            {
                // Each get creates a new delegate wrapping the matching check method. The check
                // returns an error message, or an empty string when the input is acceptable.
                return new XamlNummericEditorLostFocus(this.textBoxInOutFlag_LostFocus);
            }
        }

        /// <summary>
        /// 左辺変数No.入力フィールドがフォーカスを失った際の処理
        /// </summary>
        public XamlNummericEditorLostFocus TextLeftVariableLostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(this.textBoxNoLeftVariable_LostFocus);
            }
        }

        /// <summary>
        /// 右辺変数No.入力フィールドがフォーカスを失った際の処理
        /// </summary>
        public XamlNummericEditorLostFocus TextRightVariableLostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(this.textBoxNoRightVariable_LostFocus);
            }
        }

        /// <summary>
        /// 直指定データ入力フィールドがフォーカスを失った際の処理
        /// </summary>
        public XamlNummericEditorLostFocus TextDirectDataLostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(this.textBoxDirectData_LostFocus);
            }
        }

        /// <summary>
        /// 各ボタン押下時に実行するコマンド群
        /// </summary>
        public DelegateCommand<string> BtTypeDataCommand
        {
            get
            {
                return this.m_btTypeDataCommand;
            }
        }

        /// <summary>
        /// These getters only expose the commands built in the constructor, so the View always
        /// binds to the same instances.
        /// </summary>
        public DelegateCommand BtNoLeftVariableCommand
        {
            get
            {
                return this.m_btNoLeftVariableCommand;
            }
        }

        public DelegateCommand BtNoRightVariableCommand
        {
            get
            {
                return this.m_btNoRightVariableCommand;
            }
        }

        public DelegateCommand BtDirectDataCommand
        {
            get
            {
                return this.m_btDirectDataCommand;
            }
        }

        public DelegateCommand<string> BtTypeRightValueCommand
        {
            get
            {
                return this.m_btTypeRightValueCommand;
            }
        }

        public DelegateCommand<string> BtDisplayVariableCommand
        {
            get
            {
                return this.m_btDisplayVariableCommand;
            }
        }

        public DelegateCommand BtNoInOutFlagCommand
        {
            get
            {
                return this.m_btNoInOutFlagCommand;
            }
        }

        public DelegateCommand BtBackCommand
        {
            get
            {
                return this.m_btBackCommand;
            }
        }

        public DelegateCommand BtCloseCommand
        {
            get
            {
                return this.m_btCloseCommand;
            }
        }

        /// <summary>
        /// オペランド選択ボタン押下時のコマンド
        /// </summary>
        /// <param name="value">選択したオペランドのvalue</param>
        private void ButtonTypeDataCommand(string value)
        {
            // TypeData is stored before branching, so it is kept whichever page follows. The
            // parameter is parsed with Convert.ToInt32, so "0" goes to the display page, any other
            // number goes to the I/O port flag page, and non-numeric text throws a
            // FormatException.
            this.m_propertyDataManagement.TypeData = value;

            // 値が0のオペランド選択時は表示データ確認画面へ遷移する。
            if (Convert.ToInt32(value).Equals(0))
            {
                // The right-hand display is refreshed before the hub page appears, because it may
                // still hold text typed but not confirmed earlier.
                this.ChangeDestinationBindingRightValue();
                base.TransitePage(Resources.DisplayVariableIdentifier);
            }

            // それ以外のオペランド選択時はI/Oポートフラグ入力画面へ遷移する。
            else
            {
                base.TransitePage(Resources.NoInOutFlagIdentifier);
            }
        }

        /// <summary>
        /// 表示データ確認ボタン押下時のコマンド
        /// </summary>
        private void ButtonDisplayVariableCommand(string value)
        {
            // 左辺変数Noの設定
            if (value == "btSetLeft")
            {
                // The button name passed as CommandParameter selects the page. "btSetLeft" opens
                // the left variable No. entry.
                base.TransitePage(Resources.NoVariableIdentifier);
            }

            // 右辺値または右辺変数No.の設定
            else if (value == "btSetRight")
            {
                // "btSetRight" opens the right-value type choice, which then branches to variable
                // No. or direct data.
                base.TransitePage(Resources.TypeRightValueIdentifier);
            }

            // プロパティ画面を閉じる
            else
            {
                // Any other parameter, such as the Finish button, ends the dialog by navigating to
                // WindowCloseBehavior.WindowClose with true as extra navigation state. The I/O
                // flag confirm uses the same call.
                this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
        }

        /// <summary>
        /// 右辺値選択ボタン押下時のコマンド
        /// </summary>
        /// <param name="value">選択したボタンのvalue</param>
        private void ButtonTypeRightValueCommand(string value)
        {
            // TypeRightValue must be stored before ChangeDestinationBindingRightValue runs, since
            // that method reads it to choose the display source.
            this.m_propertyDataManagement.TypeRightValue = value;
            this.ChangeDestinationBindingRightValue();

            // 「変数Ｎｏ」選択時は右辺変数Ｎｏ入力画面へ遷移する。
            if (Convert.ToInt32(value).Equals(0))
            {
                // Value 0 means the variable No. option. Any other number opens the direct data
                // page, and non-numeric text throws a FormatException.
                base.TransitePage(Resources.NoRightVariableIdentifier);
            }

            // 「リテラル」選択時は直指定データ入力画面へ遷移する。
            else
            {
                base.TransitePage(Resources.DirectDataIdentifier);
            }
        }

        /// <summary>
        /// 左辺変数Noの決定ボタン押下時の処理
        /// </summary>
        private void ButtonNoLeftVariableCommand()
        {
            // 決定ボタン押下で文字欄で、 妥当性チェックを実行し、NGの場合はメッセージダイアログを表示して、画面遷移しない。
            string checkResult = this.textBoxNoLeftVariable_LostFocus();
            // An empty string means the check passed. Any other string is the message to show, and
            // the return keeps the user on the current page.
            if (checkResult != string.Empty)
            {
                MessageBox.Show(checkResult, Resources.CaptionErrorDialog);
                return;
            }

            // OKの場合は、表示データ確認画面へ遷移する。
            base.TransitePage(Resources.DisplayVariableIdentifier);
        }

        /// <summary>
        /// 右辺変数Noの決定ボタン押下時の処理
        /// </summary>
        private void ButtonNoRightVariableCommand()
        {
            // 決定ボタン押下で文字欄で、 妥当性チェックを実行し、NGの場合はメッセージダイアログを表示して、画面遷移しない。
            string checkResult = this.textBoxNoRightVariable_LostFocus();
            // Uses the same empty-means-valid rule as the lost-focus check. On failure the display
            // cache keeps its previous value.
            if (checkResult != string.Empty)
            {
                MessageBox.Show(checkResult, Resources.CaptionErrorDialog);
                return;
            }

            // OKの場合は、表示データ確認画面へ遷移する。
            this.ChangeDestinationBindingRightValue();
            // The preceding refresh has copied NoVariable2 into the display, so the hub shows the
            // validated right variable No.
            base.TransitePage(Resources.DisplayVariableIdentifier);
        }

        /// <summary>
        /// 直指定データの決定ボタン押下時の処理
        /// </summary>
        private void ButtonDirectDataCommand()
        {
            // 決定ボタン押下で文字欄で、 妥当性チェックを実行し、NGの場合はメッセージダイアログを表示して、画面遷移しない。
            string checkResult = this.textBoxDirectData_LostFocus();
            // Direct data is validated by the data store, which is also where the min and max
            // given to the DirectData page come from.
            if (checkResult != string.Empty)
            {
                MessageBox.Show(checkResult, Resources.CaptionErrorDialog);
                return;
            }

            // OKの場合は、表示データ確認画面へ遷移する。
            this.ChangeDestinationBindingRightValue();
            // Reached only after a successful check, so the hub displays the validated literal.
            base.TransitePage(Resources.DisplayVariableIdentifier);
        }

        /// <summary>
        /// I/Oポートフラグの決定ボタン押下時の処理
        /// </summary>
        private void ButtonNoInOutFlagCommand()
        {
            // 決定ボタン押下で文字欄で、 妥当性チェックを実行し、NGの場合はメッセージダイアログを表示して、画面遷移しない。
            string checkResult = this.textBoxInOutFlag_LostFocus();
            // For non-zero operands there is no hub page: a valid flag closes the dialog straight
            // away.
            if (checkResult != string.Empty)
            {
                MessageBox.Show(checkResult, Resources.CaptionErrorDialog);
                return;
            }

            // 画面を閉じる
            this.m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// プロパティ画面の一覧を作成する
        /// </summary>
        private void GeneratePageList()
        {
            // Takes the first property entry whose identifier text equals DirectDataIdentifier.
            // First throws if the store has no such entry, and the same lookup is repeated for the
            // maximum.
            double minDirectValue = this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.DirectDataIdentifier)).First().PropertyMinValue;
            double maxDirectValue = this.m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.DirectDataIdentifier)).First().PropertyMaxValue;

            // A fresh dictionary is built on each call. Add throws on a repeated key, so the seven
            // identifier resources must all differ.
            this.m_pageData = new Dictionary<string, PageData>();

            // Each PageData takes a relative XAML page URI, an explanation text, the forward
            // button caption resource, and a minimum and maximum. This page shows the Next
            // caption.
            this.m_pageData.Add(Resources.TypeDataIdentifier, new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeData.xaml", System.UriKind.Relative), Resources.TypeDataExplanation_IFXX, Resources.ButtonNext, 0, 0));
            // The hub page and the I/O flag page use the Finish caption because they are the two
            // pages from which the dialog can close.
            this.m_pageData.Add(Resources.DisplayVariableIdentifier, new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/DisplayVariable.xaml", System.UriKind.Relative), Resources.DisplayVariableExplanation_IFXX, Resources.ButtonFinish, 0, 0));
            this.m_pageData.Add(Resources.NoVariableIdentifier, new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/NoLeftVariable.xaml", System.UriKind.Relative), Resources.NoLeftVariableExplanation_Common, Resources.ButtonNext, 0, 0));
            this.m_pageData.Add(Resources.TypeRightValueIdentifier, new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeRightValue.xaml", System.UriKind.Relative), Resources.TypeRightValueExplanation_Common, Resources.ButtonNext, 0, 0));
            this.m_pageData.Add(Resources.NoRightVariableIdentifier, new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/NoRightVariable.xaml", System.UriKind.Relative), Resources.NoRightVariableExplanation_Common, Resources.ButtonNext, 0, 0));
            // Only the DirectData page receives real bounds from the store. Every other page gets
            // 0 and 0.
            this.m_pageData.Add(Resources.DirectDataIdentifier, new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/DirectData.xaml", System.UriKind.Relative), Resources.DirectDataExplanation_Common, Resources.ButtonNext, minDirectValue, maxDirectValue));
            this.m_pageData.Add(Resources.NoInOutFlagIdentifier, new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/NoInOutFlag.xaml", System.UriKind.Relative), Resources.NoInOutFlagExplanation_Common, Resources.ButtonFinish, 0, 0));
        }

        /// <summary>
        /// I/Oポートフラグ入力フィールドのチェック時の処理
        /// </summary>
        private string textBoxInOutFlag_LostFocus()
        {
            // All four checks call the data store with a null argument and return its message
            // string, which the confirm handlers and lost-focus delegates treat as
            // empty-means-valid.
            return this.m_propertyDataManagement.CheckInOutPortFlag(null);
        }

        /// <summary>
        /// 左辺変数No. 入力フィールドのチェック時の処理
        /// </summary>
        private string textBoxNoLeftVariable_LostFocus()
        {
            // The left variable No. is checked as it is held in the store, that is, after the
            // leading-zero stripping done by its setter.
            return this.m_propertyDataManagement.CheckNoLeftVariable(null);
        }

        /// <summary>
        /// 右辺変数No. 入力フィールドのチェック時の処理
        /// </summary>
        private string textBoxNoRightVariable_LostFocus()
        {
            // The right variable No. is checked on the stored NoVariable2, not on the display
            // cache.
            return this.m_propertyDataManagement.CheckNoRightVariable(null);
        }

        /// <summary>
        /// 直指定データ 入力フィールドのチェック時の処理
        /// </summary>
        private string textBoxDirectData_LostFocus()
        {
            // Checks the direct data after the truncation and trailing-separator removal done by
            // the DirectData setter.
            return this.m_propertyDataManagement.CheckDirectData(null);
        }

        /// <summary>
        /// 右辺値のBinding先を変更する
        /// </summary>
        private void ChangeDestinationBindingRightValue()
        {
            // 右辺値に「変数Ｎｏ．」が選択されている場合は、右辺表示データにプロパティ用データー管理の「変数Ｎｏ．」の値をセットする
            if (Convert.ToInt32(this.m_propertyDataManagement.TypeRightValue).Equals(0))
            {
                // Value 0 of TypeRightValue selects the stored right variable No. as the display
                // source.
                this.m_displayRightValue = this.m_propertyDataManagement.NoVariable2;
            }

            // 右辺値に「リテラル」が選択されている場合は、右辺表示データにプロパティ用データー管理の「直指定のデータ」の値をセットする
            else
            {
                // Any other numeric value selects the stored direct data. A non-numeric
                // TypeRightValue would already have thrown in Convert.ToInt32.
                this.m_displayRightValue = this.m_propertyDataManagement.DirectData;
            }

            // This notification is required because the field setters never raise
            // DisplayRightValue themselves. Without it the hub page would show stale text.
            base.RaisePropertyChanged("DisplayRightValue");
        }
    }
}
