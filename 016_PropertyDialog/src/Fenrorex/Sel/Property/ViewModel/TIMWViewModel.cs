/*
 * Drives a three-page property wizard. The first page picks the input data type, and that choice
 * leads to either a direct-value page or a no-variable page, each of which can finish and close
 * the dialog. Entered values are stored in the TIMWPropertyDataManagement instance and validated
 * by it; a non-empty message from its Check methods blocks closing and is shown in a message box.
 * Page addresses, and the minimum and maximum shown on each input page, come from
 * GeneratePageList, which must run before the first page is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// TIMW専用プロパティダイアログ ViewModelです。
    /// </summary>
    internal class TIMWViewModel : BaseViewModel
    {
        #region プライベート

        /// <summary>
        /// プロパティデータ管理
        /// </summary>
        private Fenrorex.Common.SelFunctionBlock.DataManagement m_dataManagement;

        /// <summary>
        /// TIMW専用プロパティデータ管理
        /// </summary>
        TIMWPropertyDataManagement m_propertyDataManagement;

        /// <summary>
        /// 次へボタンのコマンド。
        /// </summary>
        private DelegateCommand<string> m_btTypeInputDataCommand;

        /// <summary>
        /// 変数なしボタンのコマンド。
        /// </summary>
        private DelegateCommand m_btNoVariableCommand;

        /// <summary>
        /// 直値ボタンのコマンド。
        /// </summary>
        private DelegateCommand m_btDirectValueCommand;

        /// <summary>
        /// 戻るボタンのコマンド。
        /// </summary>
        private DelegateCommand m_btBackCommand;

        /// <summary>
        /// ダイアログを閉じるボタンのコマンド。
        /// </summary>
        private DelegateCommand m_btCloseCommand;

        #endregion プライベート

        #region コンストラクタ

        /// <summary>
        /// BaseViewModelの新しいインスタンスを初期化します。
        /// </summary>
        public TIMWViewModel(TIMWPropertyDataManagement timwDataManagement, Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, NavigationService navigationService)
            : base(navigationService, Resources.TIMWTitle)
        {
            // Both data managers are supplied by the caller and held by reference, and values from
            // the pages are written straight into the TIMW one.
            m_propertyDataManagement = timwDataManagement;
            m_dataManagement = dataManagement;

            // Fills m_pageData, inherited from BaseViewModel. It must come first because the first
            // page's address is read from it right after.
            GeneratePageList();

            //最初にページ1を表示
            m_navigationService.Source = m_pageData[Resources.TypeInputDataIdentifier].PageUri;

            //ボタンのコマンドの生成
            m_btTypeInputDataCommand = new DelegateCommand<string>(ButtonTypeInputDataCommand);
            // These commands are created without a can-execute condition, so they never disable
            // their buttons.
            m_btDirectValueCommand = new DelegateCommand(ButtonDirectValueCommand);
            m_btNoVariableCommand = new DelegateCommand(ButtonNoVariableCommand);
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }

        /// <summary>
        /// 変数なしで使用するポート番号プロパティ
        /// </summary>
        public string NoVariable
        {
            get
            {
                // Returns the stored value, so after a set the view shows the text as
                // TrimInputIntData left it.
                return m_propertyDataManagement.NoVariable;
            }
            set
            {
                // Input goes through the BaseViewModel helper TrimInputIntData before it is
                // stored; the notification then makes bound controls read the stored text back.
                m_propertyDataManagement.NoVariable = TrimInputIntData(value);
                this.RaisePropertyChanged("NoVariable");
            }
        }

        /// <summary>
        /// 直値入力値プロパティ
        /// </summary>
        public string DirectValue
        {
            get
            {
                return m_propertyDataManagement.DirectValue;
            }
            set
            {
                // Same pattern as NoVariable, but uses TrimInputDoubleData.
                m_propertyDataManagement.DirectValue = TrimInputDoubleData(value);
                this.RaisePropertyChanged("DirectValue");
            }
        }
        #endregion コンストラクタ

        #region プロパティ

        /// <summary>
        /// 専用プロパティデータ管理を取得。
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            // 専用プロパティデータ管理を返す。
            get { return m_propertyDataManagement; }
        }

        /// <summary>
        /// 変数なし入力欄のフォーカスロスト用の処理を取得します。
        /// </summary>
        public Behavior.XamlNummericEditorLostFocus TextNoVariableLostFocus
        {
            get
            {
                // A new wrapper is created on each read. It carries the validation method, which
                // returns an error message or String.Empty.
                return new Behavior.XamlNummericEditorLostFocus(this.textBoxNoVariable_LostFocus);
            }
        }

        /// <summary>
        /// 直値入力値入力欄のフォーカスロスト用の処理を取得します。
        /// </summary>
        public Behavior.XamlNummericEditorLostFocus TextDirectValueLostFocus
        {
            get
            {
                // Same as TextNoVariableLostFocus, but wraps the direct-value check.
                return new Behavior.XamlNummericEditorLostFocus(this.textBoxDirectValue_LostFocus);
            }
        }

        /// <summary>
        /// 次へボタンのコマンドを取得する。
        /// </summary>
        public DelegateCommand<string> BtTypeInputDataCommand
        {
            // 次へボタンのコマンドを返す。
            get { return m_btTypeInputDataCommand; }
        }

        /// <summary>
        /// 変数なしボタンのコマンドを取得する。
        /// </summary>
        public DelegateCommand BtNoVariableCommand
        {
            // 変数なしボタンのコマンドを返す。
            get { return m_btNoVariableCommand; }
        }

        /// <summary>
        /// 直値ボタンのコマンドを取得する。
        /// </summary>
        public DelegateCommand BtDirectValueCommand
        {
            // 直値ボタンのコマンドを返す。
            get { return m_btDirectValueCommand; }
        }

        /// <summary>
        /// 戻るボタンのコマンドを取得する。
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            // 戻るボタンのコマンドを返す。
            get { return m_btBackCommand; }
        }

        /// <summary>
        /// ダイアログを閉じるボタンのコマンドを取得する。
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            // ダイアログを閉じるボタンのコマンドを返す。
            get { return m_btCloseCommand; }
        }

        #endregion プロパティ

        #region ボタンコマンド

        /// <summary>
        /// 次へボタンの動作。
        /// </summary>
        /// <param name="value"></param>
        private void ButtonTypeInputDataCommand(string value)
        {
            //入力データとして入力されたパラメタをプロパティに格納
            m_propertyDataManagement.TypeInputData = value;

            //入力データ、変数なし、直値がONの場合は直値ページへ
            if (Convert.ToInt32(value).Equals(0))
            {
                // Reached when the parameter converts to 0. Convert.ToInt32 gives 0 for null and
                // throws FormatException for text that is not an integer.
                TransitePage(Resources.DirectValueIdentifier);
            }
            else
            {
                // Any other integer, for example "1", leads to the no-variable page.
                TransitePage(Resources.NoVariableIdentifier);
            }
        }

        /// <summary>
        /// 変数なしボタンの動作。
        /// </summary>
        private void ButtonNoVariableCommand()
        {
            // An empty string from the check means the value passed. Any other text is the error
            // message, and the dialog stays open.
            string errorCheck = textBoxNoVariable_LostFocus();
            if (errorCheck != String.Empty)
            {
                MessageBox.Show(errorCheck, Resources.CaptionErrorDialog);
                return;
            }

            // Reached only after validation passes. WindowCloseBehavior.WindowClose is passed as
            // the navigation content, with true as the navigation state.
            m_navigationService.Navigate(Behavior.WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// 直値ボタンの動作。
        /// </summary>
        private void ButtonDirectValueCommand()
        {
            // Same flow as ButtonNoVariableCommand, but validates the direct value instead.
            string errorCheck = textBoxDirectValue_LostFocus();
            if (errorCheck != String.Empty)
            {
                MessageBox.Show(errorCheck, Resources.CaptionErrorDialog);
                return;
            }

            m_navigationService.Navigate(Behavior.WindowCloseBehavior.WindowClose, true);
        }
        #endregion ボタンコマンド

        #region メソッド

        /// <summary>
        /// 表示するページ情報リストを生成
        /// </summary>
        private void GeneratePageList()
        {
            // First() throws InvalidOperationException when no entry's identifier text equals the
            // resource key, so the property list must contain both a direct-value entry and a
            // no-variable entry. The list is enumerated once for each of the four bounds.
            double displayMinDirectValue = (from x in m_propertyDataManagement.GetPropertyDataList()
                                            where x.PropertyIdentifier.ToString().Equals(Resources.DirectValueIdentifier)
                                            select x.PropertyMinValue).First();

            double displayMaxDirectValue = (from x in m_propertyDataManagement.GetPropertyDataList()
                                            where x.PropertyIdentifier.ToString().Equals(Resources.DirectValueIdentifier)
                                            select x.PropertyMaxValue).First();

            double displayMinNoVariable = (from x in m_propertyDataManagement.GetPropertyDataList()
                                           where x.PropertyIdentifier.ToString().Equals(Resources.NoVariableIdentifier)
                                           select x.PropertyMinValue).First();

            double displayMaxNoVariable = (from x in m_propertyDataManagement.GetPropertyDataList()
                                           where x.PropertyIdentifier.ToString().Equals(Resources.NoVariableIdentifier)
                                           select x.PropertyMaxValue).First();

            //ページリストのインスタンスの生成
            this.m_pageData = new Dictionary<string, PageData>();

            // The type-input page gets 0 and 0 as bounds because it has no numeric entry.
            // Dictionary.Add throws on a duplicate key, so the three identifier resources must
            // differ, and they are the keys later used to look up pages.
            this.m_pageData.Add(Resources.TypeInputDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeInputData.xaml", UriKind.Relative), Resources.TypeInputDataExplanation_TIMW, Resources.ButtonNext, 0, 0));
            this.m_pageData.Add(Resources.DirectValueIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DirectValue.xaml", UriKind.Relative), Resources.DirectValueExplanation_TIMW, Resources.ButtonFinish, displayMinDirectValue, displayMaxDirectValue));
            this.m_pageData.Add(Resources.NoVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoVariable.xaml", UriKind.Relative), Resources.NoVariableExplanation_TIMW, Resources.ButtonFinish, displayMinNoVariable, displayMaxNoVariable));
        }

        /// <summary>
        /// 変数なし入力欄でフォーカスがロストした時の処理です。
        /// </summary>
        private string textBoxNoVariable_LostFocus()
        {
            // The initial empty value is replaced by the check's result. The check is called with
            // null as its argument.
            string errorCheck = String.Empty;

            //エラーが発生していたら処理終了
            errorCheck = m_propertyDataManagement.CheckNoVariable(null);
            return errorCheck;
        }

        /// <summary>
        /// 直値入力値入力欄でフォーカスがロストした時の処理です。
        /// </summary>
        private string textBoxDirectValue_LostFocus()
        {
            // Same as textBoxNoVariable_LostFocus, but for the direct value.
            string errorCheck = String.Empty;

            //エラーが発生していたら処理終了
            errorCheck = m_propertyDataManagement.CheckDirectValue(null);
            return errorCheck;
        }
        #endregion メソッド
    }
}
