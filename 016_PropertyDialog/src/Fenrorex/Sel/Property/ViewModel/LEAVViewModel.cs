/*
 * Drives a multi-page property wizard for the LEAV function block. The constructor builds a table
 * of pages keyed by resource identifiers, shows the loop-condition choice first, and wires each
 * button command to a handler. Each handler stores the choice in the shared
 * LEAVPropertyDataManagement object and moves on through TransitePage. Bound text properties clean
 * their input before writing to that same object. Number-entry pages validate through its Check
 * methods, and only an empty result lets the wizard advance. The final steps end the dialog by
 * navigating with WindowCloseBehavior.WindowClose.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>LEAV関数ブロック固有 ビューモデルクラス</summary>
    internal class LEAVViewModel : BaseViewModel
    {
        #region メンバ変数

        /// <summary>データ管理情報</summary>
        private DataManagement m_dataManagement;
        /// <summary>LEAV関数ブロック固有データ管理情報</summary>
        private LEAVPropertyDataManagement m_propertyDataManagement;

        /// <summary>[比較用有無]ボタンコマンド</summary>
        private DelegateCommand<string> m_btSelectUseLoopConditionCommand;
        /// <summary>[型－データ]ボタンコマンド</summary>
        private DelegateCommand<string> m_btTypeDataCommand;
        /// <summary>[左値を設定]ボタンコマンド（左変数）</summary>
        private DelegateCommand m_btNoLeftVariableCommand;
        /// <summary>[型－データ]ボタンコマンド（右値）</summary>
        private DelegateCommand<string> m_btTypeRightValueCommand;
        /// <summary>[右値を設定]ボタンコマンド（右変数）</summary>
        private DelegateCommand m_btNoRightVariableCommand;
        /// <summary>[右値を設定]ボタンコマンド（右値）</summary>
        private DelegateCommand m_btDirectDataCommand;
        /// <summary>[演算値]ボタンコマンド</summary>
        private DelegateCommand<string> m_btDisplayVariableCommand;
        /// <summary>[次へ]ボタンコマンド</summary>
        private DelegateCommand m_btNoFlagCommand;
        /// <summary>[次へ]ボタンコマンド</summary>
        private DelegateCommand m_btNoInOutFlagCommand;
        /// <summary>[戻る]ボタンコマンド</summary>
        private DelegateCommand m_btBackCommand;
        /// <summary>[閉じる]ボタンコマンド</summary>
        private DelegateCommand m_btCloseCommand;

        /// <summary>右値出力用文字列</summary>
        private string m_displayRightValue;

        #endregion

        #region プロパティ

        /// <summary>左値リスト番号プロパティ</summary>
        public string NoLeftVariable
        {
            get { return m_propertyDataManagement.NoVariable; }
            set
            {
                // A null from the binding becomes an empty string so Regex.Replace always receives
                // a non-null input.
                string inputData = (value == null) ? string.Empty : value;
                // The anchored pattern removes only a leading run of zeros. For example "0042" is
                // stored as "42", "0" and "000" become an empty string, and "400" stays unchanged.
                // The getter returns the stored, stripped value, not what was typed.
                m_propertyDataManagement.NoVariable = Regex.Replace(inputData, "^0+", ""); // 先頭のゼロを削除して登録

                /* データバインド対象プロパティの通知する */
                RaisePropertyChanged("NoLeftVariable");
            }
        }

        /// <summary>事前アクセスフラグ番号プロパティ</summary>
        public string NoInOutPortFlag
        {
            get { return m_propertyDataManagement.NoInOutPortFlag; }
            set
            {
                // TrimInputIntData comes from the base class, and its cleaned result, not the raw
                // text, is what gets stored and later read back by the getter.
                m_propertyDataManagement.NoInOutPortFlag = TrimInputIntData(value);

                /* データバインド対象プロパティの通知する */
                RaisePropertyChanged("NoInOutPortFlag");
            }
        }

        /// <summary>右値出力用文言プロパティ</summary>
        public string DisplayRightValue
        {
            // Holds whichever right operand was last chosen. The view only sees a new value when
            // ChangeDestinationBindingRightValue raises the change notification for this property,
            // since there is no setter to do it.
            get { return m_displayRightValue; }
        }

        /// <summary>右変数リスト番号プロパティ</summary>
        public string NoRightVariable
        {
            get { return m_propertyDataManagement.NoVariable2; }
            set
            {
                string inputData = (value == null) ? string.Empty : value;
                // Leading zeros are stripped the same way as for the left variable, for example
                // "007" becomes "7".
                m_propertyDataManagement.NoVariable2 = Regex.Replace(inputData, "^0+", ""); // 先頭のゼロを削除して登録
                // The stripped text is also copied into the display field, but this setter
                // notifies only NoRightVariable. The DisplayVariable page picks the text up once
                // ButtonNoRightVariableCommand calls ChangeDestinationBindingRightValue.
                m_displayRightValue = Regex.Replace(inputData, "^0+", ""); // 先頭のゼロを削除して登録

                /* データバインド対象プロパティの通知する */
                RaisePropertyChanged("NoRightVariable");
            }
        }

        /// <summary>直接入力データプロパティ</summary>
        public string DirectData
        {
            get { return m_propertyDataManagement.DirectData; }
            set
            {
                // Base-class cleanup runs first, then the result is capped at 8 characters, then
                // one trailing decimal separator is dropped, in that order.
                string reviseDoubleData = TrimInputDoubleData(value);

                // Example: a cleaned value of "123456.789" is cut to "123456.7" and kept. A value
                // of "1234567.5" is cut to "1234567.", and the next step then removes the
                // separator, leaving "1234567".
                if (reviseDoubleData.Length > 8)
                {
                    reviseDoubleData = reviseDoubleData.Substring(0, 8);
                }

                // The separator is compared with the resource string
                // CommonStrings_DecimalSeparator rather than a literal character. Only the last
                // character is checked, so a single trailing separator is removed.
                if (reviseDoubleData.Last().ToString() == Resources.CommonStrings_DecimalSeparator)
                {
                    reviseDoubleData = reviseDoubleData.Substring(0, reviseDoubleData.Length - 1);
                }

                m_propertyDataManagement.DirectData = reviseDoubleData;
                // Mirrored into the display field, again without raising DisplayRightValue here;
                // the refresh comes from ChangeDestinationBindingRightValue in
                // ButtonDirectDataCommand.
                m_displayRightValue = reviseDoubleData;

                /* データバインド対象プロパティの通知する */
                RaisePropertyChanged("DirectData");
            }
        }

        /// <summary>フラグ番号プロパティ</summary>
        public string NoFlag
        {
            get { return m_propertyDataManagement.NoFlag; }
            set
            {
                // Same cleanup as NoInOutPortFlag: the base-class TrimInputIntData result is what
                // gets stored.
                m_propertyDataManagement.NoFlag = TrimInputIntData(value);

                /* データバインド対象プロパティの通知する */
                RaisePropertyChanged("NoFlag");
            }
        }

        /// <summary>型－データ選択肢プロパティ</summary>
        public ReadOnlyCollection<string> SelectTypeOperandList
        {
            // Exposed as a ReadOnlyCollection so the view can list the choices but cannot add or
            // remove them.
            get { return m_propertyDataManagement.SelectTypeOperandList; }
        }

        /// <summary>選択した選択肢プロパティ</summary>
        public string SelectTypeOperand
        {
            get { return m_propertyDataManagement.SelectTypeOperand; }
            set
            {
                // The selection is stored as given, with no check that it is one of
                // SelectTypeOperandList.
                m_propertyDataManagement.SelectTypeOperand = value;
                RaisePropertyChanged("SelectTypeOperand");
            }
        }

        /// <summary>比較用有無選択肢プロパティ</summary>
        public ReadOnlyCollection<string> SelectCondOnOffList
        {
            get { return m_propertyDataManagement.SelectedCondOnOffList; }
        }

        /// <summary>選択した比較テキスト選択肢プロパティ</summary>
        public string SelectCondOnOffValue
        {
            get { return m_propertyDataManagement.SelectedCondOnOff; }
            set
            {
                // Stored as given, with no check against SelectCondOnOffList.
                m_propertyDataManagement.SelectedCondOnOff = value;
                RaisePropertyChanged("SelectCondOnOffValue");
            }
        }

        /// <summary>基本プロパティ画面データ（全データ）の取得</summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            // Hands the base class the same LEAV data object that every property and command in
            // this class reads and writes.
            get { return m_propertyDataManagement; }
        }

        /// <summary>
        /// These five properties each return one of the private check methods as an
        /// XamlNummericEditorLostFocus delegate. This lets the bound numeric editor run, on focus
        /// loss, the same validation that the page's button runs again before moving on.
        /// </summary>
        public XamlNummericEditorLostFocus TextInOutFlagLostFocus
        {
            get { return textBoxNoInOutFlag_LostFocus; }
        }

        public XamlNummericEditorLostFocus TextLeftVariableLostFocus
        {
            get { return textBoxNoLeftVariable_LostFocus; }
        }

        public XamlNummericEditorLostFocus TextRightVariableLostFocus
        {
            get { return textBoxNoRightVariable_LostFocus; }
        }

        public XamlNummericEditorLostFocus TextDirectDataLostFocus
        {
            get { return textBoxDirectData_LostFocus; }
        }

        public XamlNummericEditorLostFocus TextNoFlagLostFocus
        {
            get { return textBoxNoFlag_LostFocus; }
        }

        #region コマンド

        /// <summary>Prismを利用して[比較用有無]ボタンコマンドを定義</summary>
        public DelegateCommand<string> BtSelectUseLoopConditionCommand
        {
            // Commands are created once in the constructor and returned unchanged by these
            // getters. The generic ones receive the pressed button's command parameter as a
            // string.
            get { return m_btSelectUseLoopConditionCommand; }
        }

        /// <summary>Prismを利用して[型－データ]ボタンコマンドを定義</summary>
        public DelegateCommand<string> BtTypeDataCommand
        {
            get { return m_btTypeDataCommand; }
        }

        /// <summary>Prismを利用して[左値を設定]ボタンコマンド（左変数）を定義</summary>
        public DelegateCommand BtNoLeftVariableCommand
        {
            get { return m_btNoLeftVariableCommand; }
        }

        /// <summary>Prismを利用して[右値を設定]ボタンコマンド（右変数）を定義</summary>
        public DelegateCommand BtNoRightVariableCommand
        {
            get { return m_btNoRightVariableCommand; }
        }

        /// <summary>Prismを利用して[右値を設定]ボタンコマンド（右値）を定義</summary>
        public DelegateCommand BtDirectDataCommand
        {
            get { return m_btDirectDataCommand; }
        }

        /// <summary>Prismを利用して[型－データ]ボタンコマンド（右値）を定義</summary>
        public DelegateCommand<string> BtTypeRightValueCommand
        {
            get { return m_btTypeRightValueCommand; }
        }

        /// <summary>Prismを利用して[演算値]ボタンコマンドを定義</summary>
        public DelegateCommand<string> BtDisplayVariableCommand
        {
            get { return m_btDisplayVariableCommand; }
        }

        /// <summary>Prismを利用して[次へ]ボタンコマンドを定義</summary>
        public DelegateCommand BtNoFlagCommand
        {
            get { return m_btNoFlagCommand; }
        }

        /// <summary>Prismを利用して[次へ]ボタンコマンドを定義</summary>
        public DelegateCommand BtNoInOutFlagCommand
        {
            get { return m_btNoInOutFlagCommand; }
        }

        /// <summary>Prismを利用して[戻る]ボタンコマンドを定義</summary>
        public DelegateCommand BtBackCommand
        {
            get { return m_btBackCommand; }
        }

        /// <summary>Prismを利用して[閉じる]ボタンコマンドを定義</summary>
        public DelegateCommand BtCloseCommand
        {
            get { return m_btCloseCommand; }
        }

        #endregion

        #endregion

        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        /// <param name="leavDataManagement">[IN]LEAV関数ブロックデータ登録・参照アクセッサ</param>
        /// <param name="dataManagement">[IN]データ管理情報</param>
        /// <param name="navigationService">[IN]遷移先のページ情報</param>
        public LEAVViewModel(LEAVPropertyDataManagement leavDataManagement, DataManagement dataManagement, System.Windows.Navigation.NavigationService navigationService) :
            base(navigationService, Resources.LEAVTitle)
        {
            // The data object must be assigned before GeneratePageList runs, because the
            // DirectData and NoFlag pages read their minimum and maximum values from its property
            // list.
            m_propertyDataManagement = leavDataManagement;
            m_dataManagement = dataManagement;

            // The page table must exist before the next statement indexes it to choose the first
            // page. Dictionary.Add throws on a repeated key, so every page identifier in the
            // resources must be distinct.
            GeneratePageList();

            // 初期表示するページを設定
            m_navigationService.Source = m_pageData[Resources.SelectUseLoopConditionIdentifier].PageUri;

            // ボタンコマンドを登録
            m_btSelectUseLoopConditionCommand = new DelegateCommand<string>(ButtonSelectUseLoopConditionCommand);
            // The string-parameter handlers either parse the button value as a number or compare
            // it with fixed names. The parameterless ones validate a field and then move on.
            m_btTypeDataCommand = new DelegateCommand<string>(ButtonTypeDataCommand);
            m_btNoLeftVariableCommand = new DelegateCommand(ButtonNoLeftVariableCommand);
            m_btTypeRightValueCommand = new DelegateCommand<string>(ButtonTypeRightValueCommand);
            m_btNoRightVariableCommand = new DelegateCommand(ButtonNoRightVariableCommand);
            m_btDirectDataCommand = new DelegateCommand(ButtonDirectDataCommand);
            m_btDisplayVariableCommand = new DelegateCommand<string>(ButtonDisplayVariableCommand);
            m_btNoFlagCommand = new DelegateCommand(ButtonNoFlagCommand);
            m_btNoInOutFlagCommand = new DelegateCommand(ButtonNoInOutFlagCommand);
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }

        #endregion
        #region コマンドの実行内容

        /// <summary>[比較用有無]ボタンコマンドの実行内容</summary>
        /// <param name="value">押下したボタンの値</param>
        private void ButtonSelectUseLoopConditionCommand(string value)
        {
            // The raw button value is stored before branching, so the choice is kept even when the
            // dialog closes straight away.
            m_propertyDataManagement.SelectUseLoopCondition = value;
            // Convert.ToInt32 parses the button string; a null string gives 0 and non-numeric text
            // throws FormatException. The result is compared with the hash code of
            // SelectUseLoopCondValue.UseLoopCond. A match opens the type-data page, and any other
            // value ends the wizard at once.
            if (Convert.ToInt32(value).Equals(SelectUseLoopCondValue.UseLoopCond.GetHashCode()))
            {
                // 有り
                TransitePage(Resources.TypeDataIdentifier);
            }
            else
            {
                // 無し
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
        }

        /// <summary>[型－データ]ボタンコマンドの実行内容</summary>
        private void ButtonTypeDataCommand(string value)
        {
            // The raw value is stored before the branch, just as for the loop-condition choice.
            m_propertyDataManagement.TypeData = value;
            // The same numeric comparison picks the branch. The resource choice refreshes the
            // right-operand display before opening the DisplayVariable page, so that page opens
            // with whatever right operand TypeRightValue currently selects. The data choice goes
            // straight to the pre-access flag page.
            if (Convert.ToInt32(value).Equals(LEAVOperandSelect.OperandSelectResouce.GetHashCode()))
            {
                // リソース選択肢
                ChangeDestinationBindingRightValue();
                TransitePage(Resources.DisplayVariableIdentifier);
            }
            else
            {
                // データ選択肢
                TransitePage(Resources.NoInOutFlagIdentifier);
            }
        }

        /// <summary>[左値を設定]ボタンコマンドの実行内容（左変数）</summary>
        private void ButtonNoLeftVariableCommand()
        {
            // The same check used on focus loss is run again, so a number typed without ever
            // leaving the field is still validated before the page changes.
            string result = textBoxNoLeftVariable_LostFocus();

            // An empty string means the value passed. Any other text is an error message, shown in
            // a message box while the wizard stays on the current page.
            if (result != string.Empty)
            {
                MessageBox.Show(result, Resources.CaptionErrorDialog);
                return;
            }

            // Returns to the operand overview page rather than finishing, so the user can still
            // set the right operand or go on to the flag number.
            TransitePage(Resources.DisplayVariableIdentifier);
        }

        /// <summary>[右値を設定]ボタンコマンドの実行内容（右変数）</summary>
        private void ButtonNoRightVariableCommand()
        {
            // Validates the right variable number through CheckNoRightVariable before anything
            // changes on screen.
            string result = textBoxNoRightVariable_LostFocus();

            if (result != string.Empty)
            {
                MessageBox.Show(result, Resources.CaptionErrorDialog);
                return;
            }

            // The display is refreshed only after a valid number. TypeRightValue was set to the
            // resource choice by ButtonTypeRightValueCommand on the way to this page, so
            // ChangeDestinationBindingRightValue shows NoVariable2.
            ChangeDestinationBindingRightValue();
            TransitePage(Resources.DisplayVariableIdentifier);
        }

        /// <summary>[右値を設定]ボタンコマンドの実行内容（右値）</summary>
        private void ButtonDirectDataCommand()
        {
            // Validates the direct value through CheckDirectData, with the same empty-means-valid
            // rule.
            string result = textBoxDirectData_LostFocus();

            if (result != string.Empty)
            {
                MessageBox.Show(result, Resources.CaptionErrorDialog);
                return;
            }

            // Here TypeRightValue holds the data choice, so the display switches to DirectData.
            // For example, a stored "12.5" becomes the shown right operand.
            ChangeDestinationBindingRightValue();
            TransitePage(Resources.DisplayVariableIdentifier);
        }

        /// <summary>[型－データ]ボタンコマンドの実行内容（右値）</summary>
        private void ButtonTypeRightValueCommand(string value)
        {
            // The kind of right operand is stored first, so ChangeDestinationBindingRightValue can
            // branch on it when the following entry page returns.
            m_propertyDataManagement.TypeRightValue = value;
            // The resource choice asks for a variable number on the NoRightVariable page. Any
            // other parsed value asks for a direct value on the DirectData page.
            if (Convert.ToInt32(value).Equals(LEAVOperandSelect.OperandSelectResouce.GetHashCode()))
            {
                // リソース選択肢
                TransitePage(Resources.NoRightVariableIdentifier);
            }
            else
            {
                // データ選択肢
                TransitePage(Resources.DirectDataIdentifier);
            }
        }

        /// <summary>[演算値]ボタンコマンドの実行内容</summary>
        private void ButtonDisplayVariableCommand(string value)
        {
            // The string comes from the pressed button. "btSetLeft" opens the left-variable page
            // and "btSetRight" opens the right-operand type page. Any other value, null included,
            // goes on to the flag-number page.
            if (value == "btSetLeft")
            {
                TransitePage(Resources.NoVariableIdentifier);
            }
            else if (value == "btSetRight")
            {
                TransitePage(Resources.TypeRightValueIdentifier);
            }
            else
            {
                // The flag page is the one that finishes the wizard; its button label is
                // ButtonFinish in the page table.
                TransitePage(Resources.NoFlagIdentifier);
            }
        }

        /// <summary>[次へ]ボタンコマンドの実行内容</summary>
        private void ButtonNoFlagCommand()
        {
            // The flag number is validated once more before closing. A failed check shows the
            // message and keeps the dialog open.
            string result = textBoxNoFlag_LostFocus();

            if (result != string.Empty)
            {
                MessageBox.Show(result, Resources.CaptionErrorDialog);
                return;
            }

            // Navigating with WindowCloseBehavior.WindowClose and true ends the wizard. The same
            // call is used when the loop condition is declined and after the pre-access flag page.
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>[次へ]ボタンコマンドの実行内容</summary>
        private void ButtonNoInOutFlagCommand()
        {
            // Validates the pre-access flag number through CheckInOutPortFlag, reached only when
            // the data choice was taken on the type-data page.
            string result = textBoxNoInOutFlag_LostFocus();

            if (result != string.Empty)
            {
                MessageBox.Show(result, Resources.CaptionErrorDialog);
                return;
            }

            // This is the end of the data branch: the wizard closes without visiting the operand
            // or flag-number pages.
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        #endregion

        #region プライベートメソッド

        /// <summary>ページデータリストを作成する</summary>
        private void GeneratePageList()
        {
            // ページデータリストを新規作成
            m_pageData = new System.Collections.Generic.Dictionary<string, Common.PageData>();

            // 比較用有無の選択ページ
            m_pageData.Add(
                Resources.SelectUseLoopConditionIdentifier,
                new Common.PageData(
                    new Uri(
                        "PropertyDialog;component/PropertyDialog/View/Page/SelectUseLoopCondition.xaml",
                        UriKind.Relative),
                    Resources.SelectUseLoopConditionExplanation_LEAV,
                    Resources.ButtonNext,
                    0,
                    0
                )
            );

            // 型－データの選択ページ
            m_pageData.Add(
                Resources.TypeDataIdentifier,
                new Common.PageData(
                    new Uri(
                        "PropertyDialog;component/PropertyDialog/View/Page/TypeData.xaml",
                        UriKind.Relative),
                    Resources.TypeDataExplanation_LEAV,
                    Resources.ButtonNext,
                    0,
                    0
                )
            );

            // 演算値に使用する左値、右値の選択ページ
            m_pageData.Add(
                Resources.DisplayVariableIdentifier,
                new Common.PageData(
                    new Uri(
                        "PropertyDialog;component/PropertyDialog/View/Page/DisplayVariable.xaml",
                        UriKind.Relative),
                    Resources.DisplayVariableExplanation_LEAV,
                    Resources.ButtonNext,
                    0,
                    0
                )
            );

            // 左値の番号（リソースの選択肢を選択時）入力を促すページ
            m_pageData.Add(
                Resources.NoVariableIdentifier,
                new Common.PageData(
                    new Uri(
                        "PropertyDialog;component/PropertyDialog/View/Page/NoLeftVariable.xaml",
                        UriKind.Relative),
                    Resources.NoLeftVariableExplanation_Common,
                    Resources.ButtonNext,
                    0,
                    0
                )
            );

            // 右値で使用するリソースの選択肢（変数の選択肢を選択方かデータの選択肢を選択化の選択ページ）
            m_pageData.Add(
                Resources.TypeRightValueIdentifier,
                new Common.PageData(
                    new Uri(
                        "PropertyDialog;component/PropertyDialog/View/Page/TypeRightValue.xaml",
                        UriKind.Relative),
                    Resources.TypeRightValueExplanation_Common,
                    Resources.ButtonNext,
                    0,
                    0
                )
            );

            // 右値の番号（リソースの選択肢を選択時）入力を促すページ
            m_pageData.Add(
                Resources.NoRightVariableIdentifier,
                new Common.PageData(
                    new Uri(
                        "PropertyDialog;component/PropertyDialog/View/Page/NoRightVariable.xaml",
                        UriKind.Relative),
                    Resources.NoRightVariableExplanation_Common,
                    Resources.ButtonNext,
                    0,
                    0
                )
            );

            // 右値の番号（データの選択肢を選択時）入力を促すページページ
            m_pageData.Add(
                Resources.DirectDataIdentifier,
                new Common.PageData(
                    new Uri(
                        "PropertyDialog;component/PropertyDialog/View/Page/DirectData.xaml",
                        UriKind.Relative),
                    Resources.DirectDataExplanation_Common,
                    Resources.ButtonNext,
                    (from x in m_propertyDataManagement.GetPropertyDataList()
                     where x.PropertyIdentifier.ToString().Equals(Resources.DirectDataIdentifier) select x.PropertyMinValue).First(),
                    (from x in m_propertyDataManagement.GetPropertyDataList()
                     where x.PropertyIdentifier.ToString().Equals(Resources.DirectDataIdentifier) select x.PropertyMaxValue).First()
                )
            );

            // フラグの番号入力を促すページページ
            m_pageData.Add(
                Resources.NoFlagIdentifier,
                new Common.PageData(
                    new Uri(
                        "PropertyDialog;component/PropertyDialog/View/Page/NoFlag.xaml",
                        UriKind.Relative),
                    Resources.NoFlagExplanation_LEAVITER,
                    Resources.ButtonFinish,
                    (from x in m_propertyDataManagement.GetPropertyDataList()
                     where x.PropertyIdentifier.ToString().Equals(Resources.NoFlagIdentifier) select x.PropertyMinValue).First(),
                    (from x in m_propertyDataManagement.GetPropertyDataList()
                     where x.PropertyIdentifier.ToString().Equals(Resources.NoFlagIdentifier) select x.PropertyMaxValue).First()
                )
            );

            // 事前アクセスフラグ番号の入力を促すページ
            m_pageData.Add(
                Resources.NoInOutFlagIdentifier,
                new Common.PageData(
                    new Uri(
                        "PropertyDialog;component/PropertyDialog/View/Page/NoInOutFlag.xaml",
                        UriKind.Relative),
                    Resources.NoInOutFlagExplanation_Common,
                    Resources.ButtonFinish,
                    0,
                    0
                )
            );
        }

        /// <summary>NoInOutFlag入力値チェックを呼び出す</summary>
        private string textBoxNoInOutFlag_LostFocus() => m_propertyDataManagement.CheckInOutPortFlag(null);

        /// <summary>NoLeftVariable1入力値チェックを呼び出す</summary>
        private string textBoxNoLeftVariable_LostFocus() => m_propertyDataManagement.CheckNoLeftVariable(null);

        /// <summary>NoVariable2入力値チェックを呼び出す</summary>
        private string textBoxNoRightVariable_LostFocus() => m_propertyDataManagement.CheckNoRightVariable(null);

        /// <summary>DirectData入力値チェックを呼び出す</summary>
        private string textBoxDirectData_LostFocus() => m_propertyDataManagement.CheckDirectData(null);

        /// <summary>NoFlag入力値チェックを呼び出す</summary>
        private string textBoxNoFlag_LostFocus() => m_propertyDataManagement.CheckNoFlag(null);

        /// <summary>演算値の右値を変更する</summary>
        private void ChangeDestinationBindingRightValue()
        {
            // The shown right operand depends on TypeRightValue. When it parses to the resource
            // choice, the variable number NoVariable2 is shown. Otherwise DirectData is shown.
            // Both stored values are already cleaned by their setters, so the display matches what
            // was stored.
            if (Convert.ToInt32(m_propertyDataManagement.TypeRightValue).Equals(LEAVOperandSelect.OperandSelectResouce.GetHashCode()))
            {
                m_displayRightValue = m_propertyDataManagement.NoVariable2;
            }
            else
            {
                m_displayRightValue = m_propertyDataManagement.DirectData;
            }
            // Raised explicitly because DisplayRightValue has no setter. Without this call the
            // bound text on the DisplayVariable page would keep its old value.
            RaisePropertyChanged("DisplayRightValue");
        }
        #endregion
    }
}
