/*
 * Drives a multi-page wizard in which the user either picks a preset variable number or enters
 * one. Command handlers move between pages, and the window closes when the view model navigates to
 * WindowCloseBehavior.WindowClose. The constructor fills the page table, then starts on the
 * integer/real page in Store state and on the use-variable page otherwise. From the use-variable
 * page, "0" leads to a list of preset numbers, and picking one closes the window at once; any
 * other value runs integer/real, then local/global, then number entry, and in Store state a final
 * name entry. Choices from earlier pages are kept in fields that the number check reads later, so
 * they shape how the entered number is validated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Text;
using System.Windows.Navigation;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Prism.Commands;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// Uses m_navigationService, m_pageData and TransitePage inherited from BaseViewModel; its
    /// results are kept in its own fields and exposed through NoVariable and NameVariable.
    /// </summary>
    class CALC_SubViewModel : BaseViewModel
    {
        /// <summary>
        /// 変数名の最大バイト数
        /// </summary>
        private int MaxProgramCommentLength = 32;

        /// <summary>
        /// コントローラータイプ
        /// </summary>
        private byte m_typeController;

        /// <summary>
        /// サブウィンドウの現在状態
        /// </summary>
        private StateCalcSubWindow m_stateWindow;

        /// <summary>
        /// Holds either the number typed on the number-entry page or the preset value picked from
        /// the list; it is parsed as an int only during the check, so non-numeric text can sit here
        /// until then.
        /// </summary>
        private string m_noVariable = "";
        /// <summary>
        /// Variable name from the name page, limited to MaxProgramCommentLength bytes when that
        /// page's button is pressed.
        /// </summary>
        private string m_nameVariable = "";

        #region コマンドデリゲートインスタンス

        /// <summary>
        /// 「変数使用有無の選択」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand<String> m_btSelectUseVariableCommand = null;

        /// <summary>
        /// 「整数と実数の選択」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand<String> m_btSelectUseDecimalCommand = null;

        /// <summary>
        /// 「変数タイプの選択」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand<String> m_btTypeVariableCommand = null;

        /// <summary>
        /// 「変数番号の設定」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand m_btNoVariableCommand = null;

        /// <summary>
        /// 「変数番号の選択」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand<String> m_btSelectNoVariableCommand = null;

        /// <summary>
        /// 「変数名の設定」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand m_btNameVariableCommand = null;

        /// <summary>
        /// 「変数番号選択へ戻る」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand m_btBackCommand = null;

        /// <summary>
        /// 「変数選択を終了」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand m_btCloseCommand = null;

        #endregion

        #region プロパティ変数

        /// <summary>
        /// 選択した変数の種類(整数/実数)
        /// </summary>
        private int m_selectUseDecimal;

        /// <summary>
        /// 種別
        /// </summary>
        private int m_typeVariable;

        /// <summary>
        /// 変数番号の選択値リスト
        /// </summary>
        private Collection<string> m_noSelectVariable;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="navigationService">ナビゲーションサービス</param>
        /// <param name="noVariableList">選択可能な変数番号リスト</param>
        /// <param name="typeController">コントローラタイプ</param>
        /// <param name="stateWindow">サブ画面の現在状態</param>
        public CALC_SubViewModel(NavigationService navigationService, Collection<int> noVariableList, byte typeController, StateCalcSubWindow stateWindow)
            : base(navigationService, Properties.Resources.CALCTitle)
        {
            // Must run before the start page is chosen, because both branches below index
            // m_pageData by identifier and a missing key would throw KeyNotFoundException.
            GeneratePageList();

            //初期ページ
            if (stateWindow == StateCalcSubWindow.Store)
            {
                // Store state skips the use-variable question, so the flow begins at the
                // integer/real choice.
                m_navigationService.Source = m_pageData[Properties.Resources.SelectUseDecimalIdentifier].PageUri;
            }
            else
            {
                m_navigationService.Source = m_pageData[Properties.Resources.SelectUseVariableIdentifier].PageUri;
            }

            // 「変数使用有無の選択」ボタン用コマンドデリゲートに「変数使用有無の選択」ボタンコマンド実行処理を渡す
            m_btSelectUseVariableCommand = new DelegateCommand<String>(ButtonSelectUseVariableCommand);

            // 「整数と実数の選択」ボタン用コマンドデリゲートに「整数と実数の選択」ボタンコマンド実行処理を渡す
            m_btSelectUseDecimalCommand = new DelegateCommand<String>(ButtonSelectUseDecimalCommand);

            // 「変数タイプの選択」ボタン用コマンドデリゲートに「変数タイプの選択」ボタンコマンド実行処理を渡す
            m_btTypeVariableCommand = new DelegateCommand<String>(ButtonTypeVariableCommand);

            // 「変数番号の設定」ボタン用コマンドデリゲートに「変数番号の設定」ボタンコマンド実行処理を渡す
            m_btNoVariableCommand = new DelegateCommand(ButtonNoVariableCommand);

            // 「変数番号の選択」ボタン用コマンドデリゲートに「変数番号の選択」ボタンコマンド実行処理を渡す
            m_btSelectNoVariableCommand = new DelegateCommand<String>(ButtonSelectNoVariableCommand);

            // 「変数名の設定」ボタン用コマンドデリゲートに「変数名の設定」ボタンコマンド実行処理を渡す
            m_btNameVariableCommand = new DelegateCommand(ButtonNameVariableCommand);

            // 「変数番号選択へ戻る」ボタン用コマンドデリゲートに「変数番号選択へ戻る」ボタンコマンド実行処理を渡す
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);

            // 「変数選択を終了」ボタン用コマンドデリゲートに「変数選択を終了」ボタンコマンド実行処理を渡す
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);

            // Kept for the number check, which builds a VariableErrorCheck from it.
            m_typeController = typeController;

            // Read after number entry to choose between the name page (Store) and closing at once;
            // the start page above used the parameter directly.
            m_stateWindow = stateWindow;

            // Five slots start empty so each SelectNoVariable getter has a value even when no list
            // is passed; the getters read indexes 0 to 3.
            m_noSelectVariable = new Collection<string>() { "", "", "", "", ""};

            // A null list leaves every slot empty; the early return comes after the commands and
            // state fields are set, so the view model is still fully usable.
            if (noVariableList == null)
            {
                return;
            }

            //入力指定リスト作成処理
            for (int i = 0; i < noVariableList.Count; i++)
            {
                // Slots fill in list order from index 0, and an entry of 0 becomes an empty
                // string, e.g. {3, 0, 7} gives "3", "", "7", "", "".
                m_noSelectVariable[i] = (noVariableList[i] != 0) ? noVariableList[i].ToString() : string.Empty;
            }
        }


        #region プロパティ実装
        /// <summary>
        /// Returns null, so this view model offers the base class no property data manager.
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get { return null; }
        }

        /// <summary>
        /// プロパティ変数：変数番号の取得、設定用
        /// </summary>
        public string NoVariable
        {
            // 取得処理
            get { return m_noVariable; }
            // 設定処理
            set { SetProperty(ref m_noVariable, value); }
        }

        /// <summary>
        /// プロパティ変数：変数名の取得、設定用
        /// </summary>
        public string NameVariable
        {
            // 取得処理
            get { return m_nameVariable; }
            // 設定処理
            set { SetProperty(ref m_nameVariable, value); }
        }

        /// <summary>
        /// プロパティ変数：変数番号１選択値取得用
        /// </summary>
        public string SelectNoVariable1
        {
            // Read-only with no change notification, so the shown values are fixed once the
            // constructor has filled the slots.
            get { return m_noSelectVariable[0]; }
        }

        /// <summary>
        /// プロパティ変数：変数番号２選択値取得用
        /// </summary>
        public string SelectNoVariable2
        {
            get { return m_noSelectVariable[1]; }
        }

        /// <summary>
        /// プロパティ変数：変数番号３選択値取得用
        /// </summary>
        public string SelectNoVariable3
        {
            get { return m_noSelectVariable[2]; }
        }

        /// <summary>
        /// プロパティ変数：変数番号４選択値取得用
        /// </summary>
        public string SelectNoVariable4
        {
            get { return m_noSelectVariable[3]; }
        }

        /// <summary>
        /// プロパティ変数：変数番号テキストボックスのイベントトリガー用
        /// </summary>
        public XamlNummericEditorLostFocus NoVariable_LoatForccus
        {
            // Wraps the number check in a new delegate on each read, so the view's lost-focus
            // trigger runs the same check as the number button.
            get { return new XamlNummericEditorLostFocus(textboxNoVariable_LostFocus); }
        }

        #endregion


        #region コマンドデリゲートプロパティ

        /// <summary>
        /// 「変数使用有無の選択」ボタン用コマンドデリゲートのプロパティ、「変数使用有無の選択」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand<String> BtSelectUseVariableCommand
        {
            get { return m_btSelectUseVariableCommand; }
        }

        /// <summary>
        /// 「整数と実数の選択」ボタン用コマンドデリゲートのプロパティ、「整数と実数の選択」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand<String> BtSelectUseDecimalCommand
        {
            get { return m_btSelectUseDecimalCommand; }
        }

        /// <summary>
        /// 「変数タイプの選択」ボタン用コマンドデリゲートのプロパティ「変数タイプの選択」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand<String> BtTypeVariableCommand
        {
            get { return m_btTypeVariableCommand; }
        }

        /// <summary>
        /// 「変数番号の設定」ボタン用コマンドデリゲートのプロパティ、「変数番号の設定」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand BtNoVariableCommand
        {
            get { return m_btNoVariableCommand; }
        }

        /// <summary>
        /// 「変数番号の選択」ボタン用コマンドデリゲートのプロパティ「変数番号の選択」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand<String> BtSelectNoVariableCommand
        {
            get { return m_btSelectNoVariableCommand; }
        }

        /// <summary>
        /// 「変数名の設定」ボタン用コマンドデリゲートのプロパティ「変数名の設定」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand BtNameVariableCommand
        {
            get { return m_btNameVariableCommand; }
        }

        /// <summary>
        /// 「変数番号選択へ戻る」ボタン用コマンドデリゲートのプロパティ「変数番号選択へ戻る」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get { return m_btBackCommand; }
        }

        /// <summary>
        /// 「変数選択を終了」ボタンコマンドデリゲートのプロパティ、「変数選択を終了」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get { return m_btCloseCommand; }
        }

        #endregion


        #region コマンド実行処理

        /// <summary>
        /// 「変数使用有無の選択」ボタン押下
        /// </summary>
        /// <param name="value">変数使用有無</param>
        private void ButtonSelectUseVariableCommand(string value)
        {

            // Convert.ToInt32 throws FormatException for non-numeric text and turns null into 0;
            // "0" or null goes to the preset list, and any other number goes to the integer/real
            // page.
            if (Convert.ToInt32(value).Equals(0))
            {
                // 変数選択番号の選択へ移動命令
                TransitePage(Properties.Resources.SelectNoVariableIdentifier);
            }
            else
            {
                // 整数と実数タイプの選択へ移動命令
               TransitePage(Properties.Resources.SelectUseDecimalIdentifier);
            }
       }

        /// <summary>
        /// 「整数と実数の選択」ボタン押下
        /// </summary>
        /// <param name="value">整数と実数</param>
        private void ButtonSelectUseDecimalCommand(string value)
        {
            // Kept for the number check: 0 selects the real kind, any other value the integer
            // kind.
            m_selectUseDecimal = Convert.ToInt32((value));

            // 変数タイプの選択へ移動命令
            TransitePage(Properties.Resources.TypeVariableIdentifier);
        }

        /// <summary>
        /// 「変数タイプの選択」ボタン押下
        /// </summary>
        /// <param name="value">変数タイプ</param>
        private void ButtonTypeVariableCommand(string value)
        {
            // Kept for the number check: 0 selects local, any other value global.
            m_typeVariable= Convert.ToInt32((value));

            // 変数番号の設定へ移動命令
            TransitePage(Properties.Resources.NoVariableIdentifier);
        }

        /// <summary>
        /// 「変数番号の設定」ボタン押下
        /// </summary>
        private void ButtonNoVariableCommand()
        {
            // エラーチェック
            var errorMessage = textboxNoVariable_LostFocus();
            // The check returns an empty string when the number is valid, so any other text is
            // shown as an error.
            if (!errorMessage.Equals(string.Empty))
            {
                // After the message the handler returns, and the wizard stays on the number page
                // so the value can be corrected.
                MessageBox.Show(errorMessage, Properties.Resources.CaptionErrorDialog);
                return;
            }
            // Only Store state asks for a name; Reference state closes as soon as the number
            // passes the check.
            if (m_stateWindow == StateCalcSubWindow.Store)
            {
                // 変数名の設定へ移動命令
                TransitePage(Properties.Resources.NameVariableIdentifier);
            }
            else
            {
                // 終了命令
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
        }

        /// <summary>
        /// 「変数名の設定」ボタン押下
        /// </summary>
        private void ButtonNameVariableCommand()
        {
            //データ長さの確認
            if (Encoding.Default.GetByteCount(m_nameVariable)
                > MaxProgramCommentLength)
            {
                // The limit counts bytes in Encoding.Default, not characters, so with a code page
                // that uses two bytes per character only 16 such characters fit in 32; on failure
                // the page stays open.
                MessageBox.Show(Properties.Resources.NameVariable_Error001,
                    Properties.Resources.CaptionErrorDialog);
                return;
            }
            // 終了命令
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// 「変数番号の選択」ボタン押下
        /// </summary>
        /// <param name="value">変数番号</param>
        private void ButtonSelectNoVariableCommand(string value)
        {
            // Assigned to the field directly, bypassing SetProperty, so no PropertyChanged is
            // raised; the picked preset is not run through the number check before the window
            // closes.
            m_noVariable = value;

            // 終了命令
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }
        #endregion


        /// <summary>
        /// ページリストの作成
        /// </summary>
        private void GeneratePageList()
        {
            // A fresh dictionary on each call; Dictionary.Add throws ArgumentException on a
            // repeated key, so each identifier resource must be distinct.
            m_pageData = new Dictionary<string, PageData>();

            // Each entry maps an identifier to a page URI in the PropertyDialog assembly, an
            // explanation text and a button caption; the constructor and TransitePage look pages
            // up by these identifiers.
            m_pageData.Add(
                Resources.SelectUseVariableIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/SelectUseVariable.xaml", UriKind.Relative),
                                Properties.Resources.SelectUseVariableExplanation_Common,
                                Properties.Resources.ButtonFinish,
                                0d,
                                0d));

            m_pageData.Add(
                Resources.SelectUseDecimalIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/SelectUseDecimal.xaml", UriKind.Relative),
                                Properties.Resources.SelectUseDecimalExplanation_Common,
                                Properties.Resources.ButtonNext,
                                0d,
                                0d));

            m_pageData.Add(
                Resources.TypeVariableIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeVariable.xaml", UriKind.Relative),
                                Properties.Resources.TypeVariableExplanation_Common,
                                Properties.Resources.ButtonNext,
                                0d,
                                0d));

            m_pageData.Add(
                Resources.NoVariableIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoVariable.xaml", UriKind.Relative),
                                Properties.Resources.NoVariableExplanation_Common,
                                Properties.Resources.ButtonNext,
                                0d,
                                0d));

            // The name page and the preset list page both close the window, and both carry the
            // Finish caption.
            m_pageData.Add(
                Resources.NameVariableIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NameVariable.xaml", UriKind.Relative),
                                Properties.Resources.NameVariableExplanation_Common,
                                Properties.Resources.ButtonFinish,
                                0d,
                                0d));

            m_pageData.Add(
                Resources.SelectNoVariableIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/SelectNoVariable.xaml", UriKind.Relative),
                                Properties.Resources.SelectNoVariableExplanation_Common,
                                Properties.Resources.ButtonFinish,
                                0d,
                                0d));
        }

        /// <summary>
        /// 変数番号テキストボックスのエラーチェック処理
        /// </summary>
        private string textboxNoVariable_LostFocus()
        {
            string errorMessage = string.Empty;

            // Undefine is only a starting value, because both branches below overwrite it.
            ErrorCheck.VariableErrorCheck.TypeVariable typeVariable = VariableErrorCheck.TypeVariable.Undefine;

            // 種別チェック処理
            if (m_typeVariable.Equals(0))
            {
                typeVariable = VariableErrorCheck.TypeVariable.Local;
            }
            else
            {
                typeVariable = VariableErrorCheck.TypeVariable.Global;
            }

            // The kind is added onto the location as an integer, so the combined value depends on
            // the numeric values of the TypeVariable members; with m_typeVariable 0 and
            // m_selectUseDecimal 0 the result is Local plus Real.
            if (m_selectUseDecimal.Equals(0))
            {
                typeVariable = typeVariable + Convert.ToInt32(VariableErrorCheck.TypeVariable.Real);
            }
            else
            {
                typeVariable = typeVariable + Convert.ToInt32(VariableErrorCheck.TypeVariable.Integer);
            }

            // The result depends on both the controller type given to the constructor and the
            // combined variable type.
            var error = new VariableErrorCheck(m_typeController, typeVariable);

            // 数値でない場合、範囲外の0でチェックする
            int noVariable;
            int.TryParse(m_noVariable, out noVariable);
            // Returns the validator's message; both callers treat an empty string as valid.
            return error.ValidateData(noVariable);
        }
        /// <summary>
        /// サブウィンドウの状態
        /// </summary>
        public enum StateCalcSubWindow : int
        {
            /// <summary>
            /// Store adds the name page and starts at the integer/real choice.
            /// </summary>
            Store = 0,  // ストア状態
            /// <summary>
            /// Reference starts at the use-variable question and closes as soon as the number is
            /// accepted.
            /// </summary>
            Reference,  // リファレンス状態
        }
    }
}
