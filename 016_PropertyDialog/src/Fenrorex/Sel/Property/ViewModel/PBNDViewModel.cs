/*
 * Runs a two-page wizard for the position-band property dialog: an axis-selection page, then a
 * page where the band width is typed in. The constructor builds the page table, points the
 * navigation service at the axis page and sets the visibility of the eight axis checkboxes. These
 * visibilities come from reading the non-public "AxisN" and "IsEnableAxisN" flags on the shared
 * PBNDPropertyDataManagement object by reflection. The enable and disable commands flip those
 * flags and refresh the matching checkbox. The Next command moves to the band page, and the Finish
 * command validates the band before navigating to the close marker.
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
    /// 位置帯プロパティ画面用のViewModelクラス定義
    /// </summary>
    class PBNDViewModel : BaseViewModel
    {
        /// <summary>DataManagementクラスのインスタンス</summary>
        private DataManagement m_dataManagement;

        /// <summary>PBNDPropertyDataManagementクラスのインスタンス</summary>
        private PBNDPropertyDataManagement m_propertyDataManagement;

        /// <summary>軸番号チェックボックスの有効化ボタン</summary>
        private DelegateCommand<string> m_btAxisEnableCommand;

        /// <summary>軸番号チェックボックスの無効化ボタン</summary>
        private DelegateCommand<string> m_btAxisDisableCommand;

        /// <summary>軸選択画面の次へ進むボタン</summary>
        private DelegateCommand m_btSelectAxisCommand;

        /// <summary>位置帯選択画面の完了ボタン</summary>
        private DelegateCommand m_btPEndBandCommand;

        /// <summary>戻るボタン</summary>
        private DelegateCommand m_btBackCommand;

        /// <summary>閉じるボタン</summary>
        private DelegateCommand m_btCloseCommand;

        /// <summary>軸番号1のチェックボックスの表示/非表示</summary>
        private Visibility m_btAxis1Enable;

        /// <summary>軸番号2のチェックボックスの表示/非表示</summary>
        private Visibility m_btAxis2Enable;

        /// <summary>軸番号3のチェックボックスの表示/非表示</summary>
        private Visibility m_btAxis3Enable;

        /// <summary>軸番号4のチェックボックスの表示/非表示</summary>
        private Visibility m_btAxis4Enable;

        /// <summary>軸番号5のチェックボックスの表示/非表示</summary>
        private Visibility m_btAxis5Enable;

        /// <summary>軸番号6のチェックボックスの表示/非表示</summary>
        private Visibility m_btAxis6Enable;

        /// <summary>軸番号7のチェックボックスの表示/非表示</summary>
        private Visibility m_btAxis7Enable;

        /// <summary>軸番号8のチェックボックスの表示/非表示</summary>
        private Visibility m_btAxis8Enable;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pbndDataManagement">PBNDPropertyDatamanagementのインスタンス</param>
        /// <param name="dataManagement">DataManagementのインスタンス</param>
        /// <param name="navigationService">NavigationServiceのインスタンス</param>
        public PBNDViewModel(PBNDPropertyDataManagement pbndDataManagement, DataManagement dataManagement, NavigationService navigationService) : base(navigationService, Fenrorex.Sel.Property.Properties.Resources.PBNDTitle)
        {
            // Both references must be stored before GeneratePageList runs, because that method
            // reads the band limits from m_propertyDataManagement.
            m_propertyDataManagement = pbndDataManagement;
            m_dataManagement = dataManagement;

            // GeneratePageList has to come first, because the next line looks up the axis-page
            // entry in m_pageData and would fail on an empty or missing dictionary.
            GeneratePageList();
            m_navigationService.Source = m_pageData[Fenrorex.Sel.Property.Properties.Resources.SelectAxisIdentifier].PageUri;

            // The loop passes the strings "1" to "8" because ChangeBtVisible builds reflected
            // property names from them. Each call also raises the change notification for its
            // checkbox.
            for(int i = 1; i <= 8; i++) {
                ChangeBtVisible(i.ToString());
            }

            m_btAxisEnableCommand = new DelegateCommand<string>(this.ButtonAxisEnableCommand);
            m_btAxisDisableCommand = new DelegateCommand<string>(this.ButtonAxisDisableCommand);
            m_btSelectAxisCommand = new DelegateCommand(this.ButtonSelectAxisCommand);
            m_btPEndBandCommand = new DelegateCommand(this.ButtonPEndBandCommand);
            m_btBackCommand = new DelegateCommand(this.ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(this.ButtonCloseCommand);
        }
        /// <summary>
        /// 位置帯の幅のプロパティ定義
        /// </summary>
        public string PEndBand
        {
            // Reads the stored band width and turns it into text for the bound text box.
            get { return Convert.ToString(m_propertyDataManagement.PEndBand); }
            set {
                // The input goes through the base class's TrimInputDoubleData before it is stored.
                // The notification then makes the view read back the stored form rather than the
                // raw text.
                m_propertyDataManagement.PEndBand = TrimInputDoubleData(value);
                RaisePropertyChanged("PEndBand");
            }
        }

        /// <summary>
        /// 軸番号1のチェックボックス表示/非表示のプロパティ定義
        /// </summary>
        public Visibility BtAxis1Enable
        {
            // These eight getters have no setters, and only ChangeBtVisible writes their fields.
            // That method raises "BtAxis" + number + "Enable", so renaming any of these properties
            // silently breaks its notification.
            get => m_btAxis1Enable;
        }
        /// <summary>
        /// 軸番号2のチェックボックス表示/非表示のプロパティ定義
        /// </summary>
        public Visibility BtAxis2Enable
        {
            get => m_btAxis2Enable;
        }
        /// <summary>
        /// 軸番号3のチェックボックス表示/非表示のプロパティ定義
        /// </summary>
        public Visibility BtAxis3Enable
        {
            get => m_btAxis3Enable;
        }
        /// <summary>
        /// 軸番号4のチェックボックス表示/非表示のプロパティ定義
        /// </summary>
        public Visibility BtAxis4Enable
        {
            get => m_btAxis4Enable;
        }
        /// <summary>
        /// 軸番号5のチェックボックス表示/非表示のプロパティ定義
        /// </summary>
        public Visibility BtAxis5Enable
        {
            get => m_btAxis5Enable;
        }
        /// <summary>
        /// 軸番号6のチェックボックス表示/非表示のプロパティ定義
        /// </summary>
        public Visibility BtAxis6Enable
        {
            get => m_btAxis6Enable;
        }
        /// <summary>
        /// 軸番号7のチェックボックス表示/非表示のプロパティ定義
        /// </summary>
        public Visibility BtAxis7Enable
        {
            get => m_btAxis7Enable;
        }
        /// <summary>
        /// 軸番号8のチェックボックス表示/非表示のプロパティ定義
        /// </summary>
        public Visibility BtAxis8Enable
        {
            get => m_btAxis8Enable;
        }

        /// <summary>
        /// PropertyDataManagementプロパティ
        /// PropertyDialogViewのNavigated時刻に、ViewModelの入替処理で使用する
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            // Exposes the PBND-specific data object through the base type, so base-class code can
            // work with it without knowing the concrete class.
            get => m_propertyDataManagement;
        }

        /// <summary>
        /// 位置帯のテキストボックスのロストフォーカス
        /// </summary>
        public XamlNummericEditorLostFocus PEndBandLostFocus
        {
            // Each read builds a new wrapper around textboxPEndBand_LostFocus, so the editor gets
            // the band validation message when focus leaves the box.
            get => new XamlNummericEditorLostFocus(textboxPEndBand_LostFocus);
        }
        /// <summary>
        /// 軸番号チェックボック有効化ボタン
        /// </summary>
        public DelegateCommand<string> BtAxisEnableCommand
        {
            get => m_btAxisEnableCommand;
        }
        /// <summary>
        /// 軸番号チェックボック無効化ボタン
        /// </summary>
        public DelegateCommand<string> BtAxisDisableCommand
        {
            get => m_btAxisDisableCommand;
        }
        /// <summary>
        /// 軸選択画面の次へボタン
        /// </summary>
        public DelegateCommand BtSelectAxisCommand
        {
            get => m_btSelectAxisCommand;
        }
        /// <summary>
        /// 位置帯選択画面の完了ボタン
        /// </summary>
        public DelegateCommand BtPEndBandCommand
        {
            get => m_btPEndBandCommand;
        }
        /// <summary>
        /// 戻るボタン
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get => m_btBackCommand;
        }
        /// <summary>
        /// 閉じるボタン
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get => m_btCloseCommand;
        }

        /// <summary>
        /// 軸番号チェックボックス有効化ボタンメソッド定義
        /// Axis+軸番号のプロパティを、falseに設定する
        /// ※動的にプロパティを呼び出している
        /// </summary>
        /// <param name="btNoAxis">プロパティ名に追加文字列</param>
        private void ButtonAxisEnableCommand(string btNoAxis)
        {
            // The command parameter becomes the suffix of a non-public instance bool property
            // name. "Enable" stores false in AxisN, which ChangeBtVisible shows as Hidden when
            // IsEnableAxisN is true. A parameter with no matching property makes GetProperty
            // return null, and the SetValue call then throws.
            m_propertyDataManagement.GetType().GetProperty("Axis" + btNoAxis, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(m_propertyDataManagement, false);
            // The checkbox visibility is recomputed straight after the flag changes, so the view
            // reflects the new AxisN value.
            ChangeBtVisible(btNoAxis);
        }

        /// <summary>
        /// 軸番号チェックボックス無効化ボタンメソッド定義
        /// Axis+軸番号のプロパティを、trueに設定する
        /// ※動的にプロパティを呼び出している
        /// </summary>
        /// <param name="btNoAxis">プロパティ名の追加文字列</param>
        private void ButtonAxisDisableCommand(string btNoAxis)
        {
            // Mirrors the enable command but stores true, which ChangeBtVisible turns into Visible
            // when IsEnableAxisN is true.
            m_propertyDataManagement.GetType().GetProperty("Axis" + btNoAxis, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(m_propertyDataManagement, true);
            ChangeBtVisible(btNoAxis);
        }

        /// <summary>
        /// 軸選択画面の次へボタンメソッド定義
        /// 位置帯選択画面に遷移
        /// </summary>
        private void ButtonSelectAxisCommand()
        {
            // Goes to the band page through the base TransitePage, using the key that
            // GeneratePageList registered for that page.
            TransitePage(Fenrorex.Sel.Property.Properties.Resources.PendBandIdentifier);
        }

        /// <summary>
        /// 位置帯選択画面の完了ボタンメソッド定義
        /// </summary>
        private void ButtonPEndBandCommand()
        {
            var result = string.Empty;

            // CheckPEndBand returns an empty string when the band is acceptable, and otherwise the
            // error text to show.
            result = m_propertyDataManagement.CheckPEndBand();

            if (result != String.Empty)
            {
                // On failure the error is shown and the wizard stays on the band page, so nothing
                // is closed.
                MessageBox.Show(result, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
                return;
            }
            // Navigates with the WindowCloseBehavior.WindowClose object as content and true as
            // extra state instead of a page URI. Navigation handling elsewhere closes the window.
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// PageDataインスタンスを生成するメソッド定義
        /// 各ページ用のインスタンスを生成し、pageDataプロパティに代入する。
        /// インスタンス生成の際に、ページで使用する情報を紐づける
        /// </summary>
        private void GeneratePageList()
        {
            // The band limits come from the property-data entry whose identifier, as text, equals
            // the band page key. The list is searched twice, once for the minimum and once for the
            // maximum. First throws if no such entry exists, so the data object must always define
            // it.
            double pendBand_MinValue = m_propertyDataManagement.GetPropertyDataList()
                .Where(x => x.PropertyIdentifier.ToString().Equals(Resources.PendBandIdentifier))
                .First()
                .PropertyMinValue;
            double pendBand_MaxValue = m_propertyDataManagement.GetPropertyDataList()
                .Where(x => x.PropertyIdentifier.ToString().Equals(Resources.PendBandIdentifier))
                .First()
                .PropertyMaxValue;
            // A fresh dictionary replaces any earlier one. Its keys are the resource identifiers
            // used by the constructor and by TransitePage.
            m_pageData = new Dictionary<string, PageData>();

            // The axis page takes no numeric input, so it gets 0 for both bounds.
            m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.SelectAxisIdentifier,
                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/SelectAxis.xaml", UriKind.Relative),
                    Fenrorex.Sel.Property.Properties.Resources.SelectStringExplanation_PBND,
                    Fenrorex.Sel.Property.Properties.Resources.ButtonNext,
                    0d,
                    0d));

            // The band page carries the limits read above, so its numeric input is bounded by the
            // data object's own range.
            m_pageData.Add(Fenrorex.Sel.Property.Properties.Resources.PendBandIdentifier,
                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/PendBand.xaml", UriKind.Relative),
                    Fenrorex.Sel.Property.Properties.Resources.PEndBandExplanation_PBND,
                    Fenrorex.Sel.Property.Properties.Resources.ButtonFinish,
                    pendBand_MinValue,
                    pendBand_MaxValue));
        }

        /// <summary>
        /// チェックボックス表示切替メソッド
        /// </summary>
        /// <param name="noAxis">軸番号 </param>
        private void ChangeBtVisible(string noAxis)
        {
            // Collapsed is kept whenever IsEnableAxisN is false, whatever AxisN holds, so axes
            // that cannot be used take up no layout space.
            var visible = Visibility.Collapsed;

            // Truth table: IsEnableAxisN true with AxisN true gives Visible, and IsEnableAxisN
            // true with AxisN false gives Hidden. For example, axis 3 with IsEnableAxis3 true and
            // Axis3 false ends up Hidden. It keeps its slot in the layout, unlike a Collapsed
            // axis.
            if ((bool)m_propertyDataManagement.GetType().GetProperty("Axis" + noAxis, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(m_propertyDataManagement) && (bool)m_propertyDataManagement.GetType().GetProperty("IsEnableAxis" + noAxis, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(m_propertyDataManagement))
            {
                //表示（チェックあり)
                visible = Visibility.Visible;
            }
            else if (!(bool)m_propertyDataManagement.GetType().GetProperty("Axis" + noAxis, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(m_propertyDataManagement) && (bool)m_propertyDataManagement.GetType().GetProperty("IsEnableAxis" + noAxis, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(m_propertyDataManagement))
            {
                //非表示（チェックなし)
                visible = Visibility.Hidden;
            }

            //引数軸番号を渡し、対応するチェックボックスの表示可否を切り替え
            switch (System.Convert.ToInt32(noAxis))
            {
                // A number outside 1 to 8 falls to default and changes no field, but the
                // notification below is still raised for it.
                case 1:
                    m_btAxis1Enable = visible;
                    break;
                case 2:
                    m_btAxis2Enable = visible;
                    break;
                case 3:
                    m_btAxis3Enable = visible;
                    break;
                case 4:
                    m_btAxis4Enable = visible;
                    break;
                case 5:
                    m_btAxis5Enable = visible;
                    break;
                case 6:
                    m_btAxis6Enable = visible;
                    break;
                case 7:
                    m_btAxis7Enable = visible;
                    break;
                case 8:
                    m_btAxis8Enable = visible;
                    break;
                default:
                    break;
            }
            // The event name is built from the same string as the reflected flags, so it only
            // reaches the view for values "1" to "8".
            RaisePropertyChanged("BtAxis" + noAxis + "Enable");
        }

        /// <summary>
        /// 位置帯のテキストボックスのロストフォーカスメソッド
        /// </summary>
        /// <returns></returns>
        private string textboxPEndBand_LostFocus()
        {
            // Returns the band validation message unchanged. An empty string tells the editor the
            // value is valid, and the same check runs again when Finish is pressed.
            string checkResult = string.Empty;
            checkResult = m_propertyDataManagement.CheckPEndBand();
            return checkResult;
        }
    }
}
