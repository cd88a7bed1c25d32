/*
 * Drives a two-page property dialog for an S-curve value. The first page chooses what to enable
 * and the second takes the number. The constructor builds the page table and points the navigation
 * service at the enable-range page. The enable-range command stores the chosen value in the shared
 * SCRVPropertyDataManagement and moves to the value page. Text edits are written through to that
 * same object, and both lost focus and the finish button validate with CheckSCurveValue. Finish
 * closes the window only when that check returns an empty message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using Prism.Commands;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Behavior;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// S字値プロパティ画面用のViewModelクラス定義
    /// </summary>
    class SCRVViewModel : BaseViewModel
    {
        /// <summary>DataManagementクラスのインスタンス</summary>
        private DataManagement m_dataManagement;

        /// <summary>SCRVPropertyDataManagementクラスのインスタンス</summary>
        private SCRVPropertyDataManagement m_propertyDataManagement;

        /// <summary>Ｓ字値の完了ボタン</summary>
        private DelegateCommand m_btSCurveValueCommand;

        /// <summary>有効にする対象ボタン</summary>
        private DelegateCommand<string> m_btEnableRangeCommand;

        /// <summary>戻るボタン</summary>
        private DelegateCommand m_btBackCommand;

        /// <summary>閉じるボタン</summary>
        private DelegateCommand m_btCloseCommand;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="scrvDataManagement">SCRVPropertyDatamanagementのインスタンス</param>
        /// <param name="dataManagement">DataManagementのインスタンス</param>
        /// <param name="navigationService">NavigationServiceのインスタンス</param>
        public SCRVViewModel(SCRVPropertyDataManagement scrvDataManagement, DataManagement dataManagement, NavigationService navigationService) : base(navigationService, Fenrorex.Sel.Property.Properties.Resources.SCRVTitle)
        {
            // Both collaborators must be assigned before GeneratePageList runs, because it reads
            // the property list from m_propertyDataManagement.
            m_propertyDataManagement = scrvDataManagement;
            m_dataManagement = dataManagement;

            GeneratePageList();
            // This needs the page table built on the line above, so the dialog always opens on the
            // enable-range page.
            m_navigationService.Source = m_pageData[Fenrorex.Sel.Property.Properties.Resources.EnableRangeIdentifier].PageUri;

            m_btSCurveValueCommand = new DelegateCommand(this.ButtonSCurveValueCommand);
            m_btEnableRangeCommand = new DelegateCommand<string>(this.ButtonEnableRangeCommand);
            m_btBackCommand = new DelegateCommand(this.ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(this.ButtonCloseCommand);
        }

        /// <summary>
        /// S字値プロパティ定義
        /// 半角数値以外入力不可にするため、TrimInputIntData(value)を行う
        /// </summary>
        public string SCurveValue
        {
            // The view model keeps no copy of the value; reads and writes go straight to the data
            // management object, which is what PropertyDataManagement hands on.
            get { return m_propertyDataManagement.SCurveValue; }
            set {
                // The stored value is the result of TrimInputIntData, not the raw text, so the
                // view may show something other than what was typed.
                m_propertyDataManagement.SCurveValue = TrimInputIntData(value);
                RaisePropertyChanged("SCurveValue");
            }
        }

        /// <summary>
        /// PropertyDataManagementプロパティ
        /// PropertyDialogViewのNavigated時刻に、ViewModelの入替処理で使用する
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            // The base class's override returns the specific SCRV data object, so code that swaps
            // view models gets the same instance this class edits.
            get => m_propertyDataManagement;
        }

        /// <summary>
        ///  S字値のロストフォーカス
        /// </summary>
        public XamlNummericEditorLostFocus ScurveValue_LostFocus
        {
            // A new wrapper is created on each read, and each one calls the same validation used
            // by the finish button.
            get => new XamlNummericEditorLostFocus(textboxSCurveValue_LostFocus);
        }

        /// <summary>
        /// Ｓ字値の完了ボタン
        /// </summary>
        public DelegateCommand BtSCurveValueCommand
        {
            get => m_btSCurveValueCommand;
        }

        /// <summary>
        /// 有効にする対象ボタン
        /// </summary>
        public DelegateCommand<string> BtEnableRangeCommand
        {
            get => m_btEnableRangeCommand;
        }

        /// <summary>
        /// 戻るボタンのViewModelメソッド
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get => m_btBackCommand;
        }

        /// <summary>
        /// 閉じるボタンのViewModelメソッド
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get => m_btCloseCommand;
        }

        /// <summary>
        /// Ｓ字値の完了ボタンメソッド
        /// チェック処理を行い、異常有無によって処理を変える
        /// </summary>
        private void ButtonSCurveValueCommand()
        {
            string result = string.Empty;
            // The check returns an empty string when the value is acceptable, and otherwise
            // returns the message to show.
            result = m_propertyDataManagement.CheckSCurveValue();

            // Any non-empty message keeps the dialog open with the entered value unchanged, so the
            // user can correct it.
            if (!result.Equals(""))
            {
                MessageBox.Show(result, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
                return;
            }
            // The window is closed only on this path, after validation has passed.
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// 有効にする対象ボタンメソッド定義
        /// EnableRange属性に、ボタンの対応した値を代入し、S字値画面に遷移 
        /// </summary>
        /// <param name="value">有効にする対象の値 </param>
        private void ButtonEnableRangeCommand(string value)
        {
            // The choice is stored before the page changes, so the value page sees the updated
            // EnableRange.
            m_propertyDataManagement.EnableRange = value;
            TransitePage(Fenrorex.Sel.Property.Properties.Resources.SCurveValueIdentifier);
        }

        /// <summary>
        /// PageDataインスタンスを生成するメソッド定義
        /// 各ページ用のインスタンスを生成し、pageDataプロパティに代入する。
        /// インスタンス生成の際に、ページで使用する情報を紐づける
        /// </summary>
        private void GeneratePageList()
        {
            // First throws if no property has the S-curve identifier, so the constructor fails
            // rather than building pages without bounds. The list is fetched once for the minimum
            // and again for the maximum.
            double sCurveValue_MinValue = m_propertyDataManagement.GetPropertyDataList()
                .Where(x => x.PropertyIdentifier.ToString().Equals(Resources.SCurveValueIdentifier))
                .First()
                .PropertyMinValue;
            double sCurveValue_MaxValue = m_propertyDataManagement.GetPropertyDataList()
                .Where(x => x.PropertyIdentifier.ToString().Equals(Resources.SCurveValueIdentifier))
                .First()
                .PropertyMaxValue;
            // The table is rebuilt from scratch. Add would throw if both resource identifiers had
            // the same text.
            m_pageData = new Dictionary<string, PageData>();

            // The enable-range page passes zero for both trailing numeric arguments, whereas the
            // value page passes the S-curve bounds.
            m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.EnableRangeIdentifier,
                          new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/EnableRange.xaml", UriKind.Relative),
                          Fenrorex.Sel.Property.Properties.Resources.EnableRangeExplanation_SCRV,
                          Fenrorex.Sel.Property.Properties.Resources.ButtonNext,
                          0d,
                          0d));

            // The minimum and maximum come from the property definition looked up above, so the
            // value page's limits follow the data and are not fixed here.
            m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.SCurveValueIdentifier,
                          new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/SCurveValue.xaml", UriKind.Relative),
                          Fenrorex.Sel.Property.Properties.Resources.SCurveValueExplanation_SCRV,
                          Fenrorex.Sel.Property.Properties.Resources.ButtonFinish,
                          sCurveValue_MinValue,
                          sCurveValue_MaxValue));
        }

        /// <summary>
        /// S字値のテキストボックスのロストフォーカスメソッド
        /// </summary>
        /// <returns></returns>
        private string textboxSCurveValue_LostFocus()
        {
            string checkResult = String.Empty;
            // This is the same check the finish button uses; an empty result means the value
            // passed.
            checkResult = m_propertyDataManagement.CheckSCurveValue();
            return checkResult;

        }
    }
}
