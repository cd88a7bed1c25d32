/*
 * Drives a multi-page property wizard for an MOVP block. The constructor builds a dictionary of
 * page entries keyed by resource identifiers, opens the position-number page and creates the
 * button commands. Each Next or Finish command first runs a Check method on the shared
 * MOVPPropertyDataManagement. If that returns error text, the command shows it in a message box
 * and stays on the page; otherwise it moves on through TransitePage or ends the dialog. The
 * controller type decides which velocity and acceleration pages exist, and the two type-setting
 * commands branch on that, while bound string properties read and write the same data-management
 * object.
 */
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Common.SelFunctionBlock.Management;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// MOVP用ビューモデルクラス
    /// </summary>
    internal class MOVPViewModel : BaseViewModel
    {
        /// <summary>
        /// データ管理
        /// </summary>
        private DataManagement m_dataManagement;

        /// <summary>
        /// MOVPプロパティ用データ管理
        /// </summary>
        private MOVPPropertyDataManagement m_propertyDataManagement;

        /// <summary>
        /// [位置番号 次へ] ボタンクリックコマンド
        /// </summary>
        private DelegateCommand m_btNoPositionCommand;

        #region [位置番号]プロパティ

        /// <summary>
        /// 位置番号
        /// </summary>
        public string NoPosition
        {
            // The getter reads straight from the data-management object; this class keeps no field
            // of its own for the value, so the view shows whatever the setter last stored.
            get { return m_propertyDataManagement.NoPosition; }
            set
            {
                // TrimInputIntData runs before storing, so the stored text may differ from what
                // was typed; PropertyChanged is raised afterwards so the view re-reads the trimmed
                // value through the getter.
                m_propertyDataManagement.NoPosition = TrimInputIntData(value);
                RaisePropertyChanged("NoPosition");
            }
        }
        #endregion

        /// <summary>
        /// プロパティデータ管理
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement { get { return m_propertyDataManagement; } }

        #region [[位置番号] テキストボックスフォーカス喪失時] コマンド

        /// <summary> [位置番号] テキストボックスフォーカス喪失時</summary>
        public XamlNummericEditorLostFocus NoPosition_LostFocus { get { return new XamlNummericEditorLostFocus(textboxNoPosition_LostFocus); } }
        #endregion

        #region [[次へ] ボタンクリック] コマンド

        /// <summary> [次へ] ボタンクリック コマンド</summary>
        public DelegateCommand BtNoPositionCommand { get { return m_btNoPositionCommand; } }

        /// <summary> [戻る] ボタンクリック コマンド</summary>
        public DelegateCommand BtBackCommand { get { return m_btBackCommand; } }
        /// <summary>
        /// Back and Close are bound to ButtonBackCommand and ButtonCloseCommand, which come from
        /// BaseViewModel; only the position-page Next handler is defined in this class.
        /// </summary>
        private DelegateCommand m_btBackCommand;

        /// <summary> [完了] ボタンクリック コマンド</summary>
        public DelegateCommand BtCloseCommand { get { return m_btCloseCommand; } }
        private DelegateCommand m_btCloseCommand;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="movpDataManagement">MOVPプロパティデータ管理</param>
        /// <param name="dataManagement">データ管理</param>
        /// <param name="navigationService">ナビゲートサービス</param>
        public MOVPViewModel(MOVPPropertyDataManagement movpDataManagement, DataManagement dataManagement, NavigationService navigationService)
            : base(navigationService, Resources.MOVPTitle)
        {
            // Both references must be assigned before the page lists are built, because
            // GeneratePageList and GenerateSAVDPageList query m_propertyDataManagement for value
            // ranges and the controller type.
            m_propertyDataManagement = movpDataManagement;
            m_dataManagement = dataManagement;
            // GenerateSAVDPageList adds to the dictionary that GeneratePageList creates, so this
            // order is required; GeneratePageList assigns a new dictionary and would discard
            // anything added before it.
            GeneratePageList();
            GenerateSAVDPageList();
            InitializeSAVDCommand();
            // The wizard always starts on the position-number page; this reads m_pageData, so it
            // can only happen after both page lists exist.
            m_navigationService.Source = m_pageData[Resources.NoPositionIdentifier].PageUri;
            m_btNoPositionCommand = new DelegateCommand(ButtonNoPositionCommand);
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }
        #endregion

        /// <summary> [位置番号 次へ] ボタンクリック</summary>
        private void ButtonNoPositionCommand()
        {
            //ページデータ生成入力チェック
            string dialogStr = textboxNoPosition_LostFocus();
            // An empty string from the check means the position number is valid; any other text is
            // the error to show, and the wizard then stays on the current page.
            if (dialogStr != string.Empty)
            {
                MessageBox.Show(dialogStr, Resources.CaptionErrorDialog);
            }
            else
            {
                //[種類設定 速度] ページ遷移
                TransitePage(Resources.TypeSettingVelIdentifier);
            }
            return;
        }

        /// <summary> ページリスト生成</summary>
        private void GeneratePageList()
        {
            // Finds the property descriptor whose identifier text equals the position-number
            // identifier; First throws InvalidOperationException if the list has no such entry, so
            // construction fails in that case.
            PropertyDataFormat searchProperty = (from x in m_propertyDataManagement.GetPropertyDataList() where x.PropertyIdentifier.ToString().Equals(Resources.NoPositionIdentifier) select x).First();
            Double propertyMinValue = searchProperty.PropertyMinValue;
            Double propertyMaxValue = searchProperty.PropertyMaxValue;
            // A fresh dictionary is created here; the position page is its only entry until
            // GenerateSAVDPageList adds the controller-specific pages.
            m_pageData = new Dictionary<string, PageData>();
            // The descriptor's minimum and maximum are stored in the page entry alongside the XAML
            // page URI, the MOVP explanation text and the Next caption.
            m_pageData.Add(Resources.NoPositionIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoPosition.xaml", UriKind.Relative), Resources.NoPositionExplanation_MOVP, Resources.ButtonNext, propertyMinValue, propertyMaxValue));
        }

        /// <summary>
        /// [位置番号] テキストボックスフォーカス喪失時
        /// </summary>
        /// <returns>エラー文</returns>
        private string textboxNoPosition_LostFocus()
        {
            // Passes null to CheckNoPosition and returns its result unchanged. The same method
            // also backs NoPosition_LostFocus, so leaving the box and pressing Next run the same
            // check.
            string dialogStr = string.Empty;
            dialogStr = m_propertyDataManagement.CheckNoPosition(null);
            return dialogStr;
        }

        /// <summary>
        /// SAVD コマンド初期化
        /// </summary>
        private void InitializeSAVDCommand()
        {
            //SAVD コマンド
            m_btTypeSettingVelCommand = new DelegateCommand<String>(ButtonTypeSettingVel);
            // From here on the commands take no parameter and only validate and move on; just the
            // two type-setting commands receive the view's choice as a String.
            m_btProportionVelsCommand = new DelegateCommand(ButtonProportionVels);
            m_btVelocityDataCommand = new DelegateCommand(ButtonVelocityData);
            m_btProportionVlmxCommand = new DelegateCommand(ButtonProportionVlmx);
            // This parameterised command's String chooses between the acceleration ratio or value
            // pages and finishing the dialog.
            m_btTypeSettingAccDclCommand = new DelegateCommand<String>(ButtonTypeSettingAccDcl);
            m_btProportionAccsCommand = new DelegateCommand(ButtonProportionAccs);
            m_btProportionDclsCommand = new DelegateCommand(ButtonProportionDcls);
            m_btAccDclDataCommand = new DelegateCommand(ButtonAccDclData);
        }

        #region [[種類設定 速度の値]説明文取得

        /// <summary>
        /// [種類設定 速度の値]説明文
        /// </summary>
        public string TypeSettingVelExplanation
        {
            // Indexing m_pageData throws KeyNotFoundException if this page was not registered,
            // which happens when the controller type matches none of the SAVD cases.
            get { return m_pageData[Resources.TypeSettingVelIdentifier].Explanation; }
        }
        #endregion

        #region [[速度比率]説明文取得

        /// <summary>
        /// [速度比率]説明文
        /// </summary>
        public string ProportionVelsExplanation
        {
            // The ProportionVels page exists only for SAVD_C0, SAVD_C2 and SAVD_C3, so for SAVD_C4
            // to SAVD_C7 this getter throws KeyNotFoundException if read.
            get { return m_pageData[Resources.ProportionVelsIdentifier].Explanation; }
        }
        #endregion

        #region [[速度の値]説明文取得

        /// <summary>
        /// [速度の値]説明文
        /// </summary>
        public string VelocityDataExplanation
        {
            // VelocityData is registered in both SAVD controller groups, so this lookup succeeds
            // for every controller type the switch handles.
            get { return m_pageData[Resources.VelocityDataIdentifier].Explanation; }
        }
        #endregion

        #region [[速度比率]説明文取得

        /// <summary>
        /// [速度比率] 説明文
        /// </summary>
        public string ProportionVlmxExplanation
        {
            get { return m_pageData[Resources.ProportionVlmxIdentifier].Explanation; }
        }
        #endregion

        #region [[種類設定 加減速度の値]説明文取得

        /// <summary>
        /// [種類設定 加減速度の値]説明文
        /// </summary>
        public string TypeSettingAccDclExplanation
        {
            get { return m_pageData[Resources.TypeSettingAccDclIdentifier].Explanation; }
        }
        #endregion

        #region [[加速度比率]説明文取得

        /// <summary>
        /// [加速度比率] 説明文
        /// </summary>
        public string ProportionAccsExplanation
        {
            // Like ProportionVelsExplanation, this entry is registered only for SAVD_C0, SAVD_C2
            // and SAVD_C3.
            get { return m_pageData[Resources.ProportionAccsIdentifier].Explanation; }
        }
        #endregion

        #region [[減速度比率]説明文取得

        /// <summary>
        /// [減速度比率] 説明文
        /// </summary>
        public string ProportionDclsExplanation
        {
            get { return m_pageData[Resources.ProportionDclsIdentifier].Explanation; }
        }
        #endregion

        #region [[加減速比率の値]説明文取得

        /// <summary>
        /// [加減速度の値]説明文
        /// </summary>
        public string AccDclDataExplanation
        {
            // The single AccDclData entry covers both the acceleration and the deceleration inputs
            // and carries the acceleration descriptor's range.
            get { return m_pageData[Resources.AccDclDataIdentifier].Explanation; }
        }
        #endregion

        #region [[速度比率]テキストボックスフォーカス喪失時]コマンド

        /// <summary> [速度比率]テキストボックスフォーカス喪失時</summary>
        public XamlNummericEditorLostFocus ProportionVels_LostFocus { get { return new XamlNummericEditorLostFocus(textboxProportionVels_LostFocus); } }
        #endregion

        #region [[速度の値]テキストボックスフォーカス喪失時]コマンド

        /// <summary> [速度の値]テキストボックスフォーカス喪失時</summary>
        public XamlNummericEditorLostFocus VelocityData_LostFocus { get { return new XamlNummericEditorLostFocus(textboxVelocityData_LostFocus); } }
        #endregion

        #region [[速度比率]テキストボックスフォーカス喪失時]コマンド

        /// <summary> [速度比率]テキストボックスフォーカス喪失時 </summary>
        public XamlNummericEditorLostFocus ProportionVlmx_LostFocus { get { return new XamlNummericEditorLostFocus(textboxProportionVlmx_LostFocus); } }
        #endregion

        #region [[加速度比率]テキストボックスフォーカス喪失時]コマンド

        /// <summary> [加速度比率]テキストボックスフォーカス喪失時</summary>
        public XamlNummericEditorLostFocus ProportionAccs_LostFocus { get { return new XamlNummericEditorLostFocus(textboxProportionAccs_LostFocus); } }
        #endregion

        #region [[減速度比率]テキストボックスフォーカス喪失時]コマンド

        /// <summary> [減速度比率]テキストボックスフォーカス喪失時</summary>
        public XamlNummericEditorLostFocus ProportionDcls_LostFocus { get { return new XamlNummericEditorLostFocus(textboxProportionDcls_LostFocus); } }
        #endregion

        #region [[加速度の値]テキストボックスフォーカス喪失時]コマンド

        /// <summary> [加速度の値]テキストボックスフォーカス喪失時</summary>
        public XamlNummericEditorLostFocus AccelerationData_LostFocus { get { return new XamlNummericEditorLostFocus(textboxAccelerationData_LostFocus); } }
        #endregion

        #region [[減速度の値]テキストボックスフォーカス喪失時]コマンド

        /// <summary> [減速度の値]テキストボックスフォーカス喪失時</summary>
        public XamlNummericEditorLostFocus DecelerationData_LostFocus { get { return new XamlNummericEditorLostFocus(textboxDecelerationData_LostFocus); } }
        #endregion

        #region [[種類設定 速度の名称] ボタンクリック] コマンド
        /// <summary> [[種類設定 速度の値] ボタンクリック] コマンド</summary>
        public DelegateCommand<String> BtTypeSettingVelCommand { get { return m_btTypeSettingVelCommand; } }
        /// <summary>
        /// These command fields are assigned only in InitializeSAVDCommand, which the constructor
        /// calls before the view can read the getters.
        /// </summary>
        private DelegateCommand<String> m_btTypeSettingVelCommand;

        /// <summary> [[速度比率] ボタンクリック] コマンド</summary>
        public DelegateCommand BtProportionVelsCommand { get { return m_btProportionVelsCommand; } }
        private DelegateCommand m_btProportionVelsCommand;

        /// <summary> [[速度の値] ボタンクリック] コマンド</summary>
        public DelegateCommand BtVelocityDataCommand { get { return m_btVelocityDataCommand; } }
        private DelegateCommand m_btVelocityDataCommand;

        /// <summary> [[速度比率] ボタンクリック] コマンド</summary>
        public DelegateCommand BtProportionVlmxCommand { get { return m_btProportionVlmxCommand; } }
        private DelegateCommand m_btProportionVlmxCommand;

        /// <summary> [[種類設定]加減速度 ボタンクリック] コマンド</summary>
        public DelegateCommand<String> BtTypeSettingAccDclCommand { get { return m_btTypeSettingAccDclCommand; } }
        private DelegateCommand<String> m_btTypeSettingAccDclCommand;

        /// <summary> [[加速度比率] ボタンクリック] コマンド</summary>
        public DelegateCommand BtProportionAccsCommand { get { return m_btProportionAccsCommand; } }
        private DelegateCommand m_btProportionAccsCommand;

        /// <summary> [[減速度比率] ボタンクリック] コマンド</summary>
        public DelegateCommand BtProportionDclsCommand { get { return m_btProportionDclsCommand; } }
        private DelegateCommand m_btProportionDclsCommand;

        /// <summary> [[加減速度の値] ボタンクリック] コマンド</summary>
        public DelegateCommand BtAccDclDataCommand { get { return m_btAccDclDataCommand; } }
        private DelegateCommand m_btAccDclDataCommand;

        /// <summary>
        /// [種類設定 速度 次へ(N)] ボタンクリック
        /// </summary>
        /// <param name="value">クリックボタンの種類による値</param>
        private void ButtonTypeSettingVel(String value)
        {
            // The raw choice text is stored before branching, including values that lead past the
            // velocity pages.
            m_propertyDataManagement.TypeSettingVel = value;
            // Convert.ToInt32 parses the text on each comparison; non-numeric text throws
            // FormatException, while null converts to 0. Example: "0" goes to ProportionVels on a
            // SAVD_C0 controller but straight to VelocityData on SAVD_C4, "1" goes to
            // ProportionVlmx, and "2" skips to the acceleration/deceleration type page.
            if (Convert.ToInt32(value).Equals(0))
            {
                // The ratio page is registered only for SAVD_C0, SAVD_C2 and SAVD_C3, so its
                // presence in m_pageData picks between the two routes.
                if (m_pageData.ContainsKey(Resources.ProportionVelsIdentifier))
                {
                    //[速度比率]ページ遷移
                    TransitePage(Resources.ProportionVelsIdentifier);
                }
                else
                {
                    //[速度の値] ページ遷移
                    TransitePage(Resources.VelocityDataIdentifier);
                }
            }
            else if (Convert.ToInt32(value).Equals(1))
            {
                //[速度比率] ページ遷移
                TransitePage(Resources.ProportionVlmxIdentifier);
            }
            else
            {
                //[種類設定 加減速度] ページ遷移
                TransitePage(Resources.TypeSettingAccDclIdentifier);
            }
            return;
        }

        /// <summary>
        /// [速度比率 次へ(N)] ボタンクリック
        /// </summary>
        private void ButtonProportionVels()
        {
            //ページデータ生成入力チェック
            string dialogStr = textboxProportionVels_LostFocus();
            // Same pattern as ButtonNoPositionCommand: only an empty error string lets the wizard
            // advance, here from the velocity ratio page to the velocity value page.
            if (dialogStr != string.Empty)
            {
                MessageBox.Show(dialogStr, Resources.CaptionErrorDialog);
            }
            else
            {
                //[速度の値] ページ遷移
                TransitePage(Resources.VelocityDataIdentifier);
            }
            return;
        }

        /// <summary>
        /// [速度の値 次へ(N)] ボタンクリック
        /// </summary>
        private void ButtonVelocityData()
        {
            //ページデータ生成入力チェック
            string dialogStr = textboxVelocityData_LostFocus();
            // After a valid velocity value the flow goes to the acceleration/deceleration type
            // page, skipping ProportionVlmx, which is reached only from choice 1.
            if (dialogStr != string.Empty)
            {
                MessageBox.Show(dialogStr, Resources.CaptionErrorDialog);
            }
            else
            {
                //[種類設定 加減速度] ページ遷移
                TransitePage(Resources.TypeSettingAccDclIdentifier);
            }
            return;
        }

        /// <summary>
        /// [速度比率 次へ(N)] ボタンクリック
        /// </summary>
        private void ButtonProportionVlmx()
        {
            //ページデータ生成入力チェック
            string dialogStr = textboxProportionVlmx_LostFocus();
            // The ProportionVlmx route rejoins the main flow at the acceleration/deceleration type
            // page once its check passes.
            if (dialogStr != string.Empty)
            {
                MessageBox.Show(dialogStr, Resources.CaptionErrorDialog);
            }
            else
            {
                //[種類設定 加減速度] ページ遷移
                TransitePage(Resources.TypeSettingAccDclIdentifier);
            }
            return;
        }

        /// <summary>
        /// [種類設定加減速度 次へ（N)] ボタンクリック
        /// </summary>
        /// <param name="value">クリックボタンの種類による値</param>
        private void ButtonTypeSettingAccDcl(String value)
        {
            // As with the velocity choice, the text is saved first; "0" leads to the acceleration
            // ratio page if it is registered, otherwise directly to AccDclData.
            m_propertyDataManagement.TypeSettingAccDcl = value;
            // Any value other than 0 ends the wizard at once through the same close navigation
            // ButtonAccDclData uses, so no acceleration or deceleration value is checked on that
            // route. Example: "1" closes the dialog, while "abc" throws FormatException.
            if (Convert.ToInt32(value).Equals(0))
            {
                if (m_pageData.ContainsKey(Resources.ProportionAccsIdentifier))
                {
                    //[加速度比率] ページ遷移
                    TransitePage(Resources.ProportionAccsIdentifier);
                }
                else
                {
                    //[加減速度の値] ページ遷移
                    TransitePage(Resources.AccDclDataIdentifier);
                }
            }
            else
            {
                //[終了]
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
            return;
        }

        /// <summary>
        /// [加速度比率 次へ(N)] ボタンクリック
        /// </summary>
        private void ButtonProportionAccs()
        {
            //ページデータ生成入力チェック
            string dialogStr = textboxProportionAccs_LostFocus();
            // The acceleration ratio must pass its check before the deceleration ratio page is
            // shown; the two ratios are entered on separate pages in this order.
            if (dialogStr != string.Empty)
            {
                MessageBox.Show(dialogStr, Resources.CaptionErrorDialog);
            }
            else
            {
                //[減速度比率] ページ遷移
                TransitePage(Resources.ProportionDclsIdentifier);
            }
            return;
        }

        /// <summary>
        /// [減速度比率 次へ(N)] ボタンクリック
        /// </summary>
        private void ButtonProportionDcls()
        {
            //ページデータ生成入力チェック
            string dialogStr = textboxProportionDcls_LostFocus();
            // A valid deceleration ratio leads to AccDclData, the page whose button carries the
            // Finish caption.
            if (dialogStr != string.Empty)
            {
                MessageBox.Show(dialogStr, Resources.CaptionErrorDialog);
            }
            else
            {
                //[加減速度の値] ページ遷移
                TransitePage(Resources.AccDclDataIdentifier);
            }
            return;
        }

        /// <summary>
        /// [加減速度の値 完了] ボタンクリック
        /// </summary>
        private void ButtonAccDclData()
        {
            //ページデータ生成入力チェック
            string dialogStr = textboxAccelerationData_LostFocus();
            // Acceleration is checked before deceleration, and the deceleration check runs only
            // when acceleration passes, so at most one error message appears per click.
            if (dialogStr != string.Empty)
            {
                MessageBox.Show(dialogStr, Resources.CaptionErrorDialog);
            }
            else
            {
                // dialogStr is reused for the second check; the window closes only after both
                // checks return string.Empty.
                dialogStr = textboxDecelerationData_LostFocus();
                if (dialogStr != string.Empty)
                {
                    MessageBox.Show(dialogStr, Resources.CaptionErrorDialog);
                }
                else
                {
                    //[終了]
                    m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
                }
            }
            return;
        }

        /// <summary>
        /// [速度比率]テキストボックスフォーカス喪失時
        /// </summary>
        /// <returns>エラー文</returns>
        private string textboxProportionVels_LostFocus()
        {
            // Like the other check wrappers below, this passes null to its Check method and
            // returns the result unchanged, with string.Empty meaning valid; each wrapper also
            // backs the matching LostFocus property.
            string dialogStr = string.Empty;
            dialogStr = m_propertyDataManagement.CheckProportionVels(null);
            return dialogStr;
        }

        /// <summary>
        /// [速度の値]テキストボックスフォーカス喪失時
        /// </summary>
        /// <returns>エラー文</returns>
        private string textboxVelocityData_LostFocus()
        {
            string dialogStr = string.Empty;
            dialogStr = m_propertyDataManagement.CheckVelocityData(null);
            return dialogStr;
        }

        /// <summary>
        /// [速度比率]テキストボックスフォーカス喪失時
        /// </summary>
        /// <returns>エラー文</returns>
        private string textboxProportionVlmx_LostFocus()
        {
            string dialogStr = string.Empty;
            dialogStr = m_propertyDataManagement.CheckProportionVlmx(null);
            return dialogStr;
        }

        /// <summary>
        /// [加速度比率]テキストボックスフォーカス喪失時
        /// </summary>
        /// <returns>エラー文</returns>
        private string textboxProportionAccs_LostFocus()
        {
            string dialogStr = string.Empty;
            dialogStr = m_propertyDataManagement.CheckProportionAccs(null);
            return dialogStr;
        }

        /// <summary>
        /// [減速度比率]テキストボックスフォーカス喪失時
        /// </summary>
        /// <returns>エラー文</returns>
        private string textboxProportionDcls_LostFocus()
        {
            string dialogStr = string.Empty;
            dialogStr = m_propertyDataManagement.CheckProportionDcls(null);
            return dialogStr;
        }

        /// <summary>
        /// [加速度の値]テキストボックスフォーカス喪失時
        /// </summary>
        /// <returns>エラー文</returns>
        private string textboxAccelerationData_LostFocus()
        {
            string dialogStr = string.Empty;
            // AccelerationData and DecelerationData are both validated from the AccDclData page,
            // by ButtonAccDclData in that order.
            dialogStr = m_propertyDataManagement.CheckAccelerationData(null);
            return dialogStr;
        }

        /// <summary>
        /// [減速度の値]テキストボックスフォーカス喪失時
        /// </summary>
        /// <returns>エラー文</returns>
        private string textboxDecelerationData_LostFocus()
        {
            string dialogStr = string.Empty;
            dialogStr = m_propertyDataManagement.CheckDecelerationData(null);
            return dialogStr;
        }
        #endregion

        #region[[速度の値]プロパティ

        /// <summary>
        /// 速度の値
        /// </summary>
        public string VelocityData
        {
            // As with the other value properties, the getter returns the text held by
            // m_propertyDataManagement, so validation there sees exactly what the view shows.
            get { return m_propertyDataManagement.VelocityData; }
            set
            {
                // Velocity and ratio properties go through TrimInputIntData; only AccelerationData
                // and DecelerationData use TrimInputDoubleData.
                m_propertyDataManagement.VelocityData = TrimInputIntData(value);
                // The name string must match the property name exactly, or bound views will not
                // refresh after the trimmed value is stored.
                RaisePropertyChanged("VelocityData");
            }
        }
        #endregion

        #region[[速度比率]プロパティ

        /// <summary>
        /// [速度比率]
        /// </summary>
        public string ProportionVels
        {
            get { return m_propertyDataManagement.ProportionVels; }
            set
            {
                m_propertyDataManagement.ProportionVels = TrimInputIntData(value);
                RaisePropertyChanged("ProportionVels");
            }
        }
        #endregion
        #region[[加速度比率]プロパティ

        /// <summary>
        /// [加速度比率]
        /// </summary>
        public string ProportionAccs
        {
            get { return m_propertyDataManagement.ProportionAccs; }
            set
            {
                m_propertyDataManagement.ProportionAccs = TrimInputIntData(value);
                RaisePropertyChanged("ProportionAccs");
            }
        }
        #endregion

        #region[[減速度比率]プロパティ

        /// <summary>
        /// [減速度比率]
        /// </summary>
        public string ProportionDcls
        {
            get { return m_propertyDataManagement.ProportionDcls; }
            set
            {
                m_propertyDataManagement.ProportionDcls = TrimInputIntData(value);
                RaisePropertyChanged("ProportionDcls");
            }
        }
        #endregion

        #region[[速度比率]プロパティ

        /// <summary>
        /// [速度比率]
        /// </summary>
        public string ProportionVlmx
        {
            get { return m_propertyDataManagement.ProportionVlmx; }
            set
            {
                m_propertyDataManagement.ProportionVlmx = TrimInputIntData(value);
                RaisePropertyChanged("ProportionVlmx");
            }
        }
        #endregion

        #region[[加速度の値]プロパティ

        /// <summary>
        /// [加速度の値]
        /// </summary>
        public string AccelerationData
        {
            get { return m_propertyDataManagement.AccelerationData; }
            set
            {
                // Uses TrimInputDoubleData, unlike the velocity and ratio properties above, which
                // use TrimInputIntData.
                m_propertyDataManagement.AccelerationData = TrimInputDoubleData(value);
                RaisePropertyChanged("AccelerationData");
            }
        }
        #endregion

        #region[[減速度の値]プロパティ

        /// <summary>
        /// [減速度の値]
        /// </summary>
        public string DecelerationData
        {
            get { return m_propertyDataManagement.DecelerationData; }
            set
            {
                m_propertyDataManagement.DecelerationData = TrimInputDoubleData(value);
                RaisePropertyChanged("DecelerationData");
            }
        }
        #endregion

        /// <summary> ページリスト生成(SAVD用)</summary>
        private void GenerateSAVDPageList()
        {
            // Looks up the velocity descriptor for the VelocityData page range; First throws
            // InvalidOperationException if the list has no such entry, even for controller types
            // that later add no pages.
            PropertyDataFormat searchProperty = (from x in m_propertyDataManagement.GetPropertyDataList() where x.PropertyIdentifier.ToString().Equals(Resources.VelocityDataIdentifier) select x).First();
            Double propertyMinValue = searchProperty.PropertyMinValue;
            Double propertyMaxValue = searchProperty.PropertyMaxValue;
            // The acceleration descriptor's range is reused for the combined AccDclData page; no
            // deceleration descriptor is looked up.
            searchProperty = (from x in m_propertyDataManagement.GetPropertyDataList() where x.PropertyIdentifier.ToString().Equals(Resources.AccelerationDataIdentifier) select x).First();
            Double propertyMinValue3 = searchProperty.PropertyMinValue;
            Double propertyMaxValue3 = searchProperty.PropertyMaxValue;
            // TypeController is cast to the enum; any value outside the seven listed SAVD cases
            // adds nothing, leaving the position page as the only entry in m_pageData.
            switch ((CommonDefine.TypeController)m_propertyDataManagement.TypeController)
            {
                // Dictionary.Add throws ArgumentException on an existing key, so this method must
                // run only once for each dictionary GeneratePageList creates.
                case CommonDefine.TypeController.SAVD_C0:
                case CommonDefine.TypeController.SAVD_C2:
                case CommonDefine.TypeController.SAVD_C3:
                    // SAVD_C0, SAVD_C2 and SAVD_C3 get all eight pages, including the three ratio
                    // pages; pages that only hold a choice or a ratio get 0 for both range values.
                    m_pageData.Add(Resources.TypeSettingVelIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative), Resources.TypeSettingVelExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.ProportionVelsIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVels.xaml", UriKind.Relative), Resources.ProportionVelsExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.VelocityDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative), Resources.VelocityDataExplanation_SAVD, Resources.ButtonNext, propertyMinValue, propertyMaxValue));
                    m_pageData.Add(Resources.ProportionVlmxIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative), Resources.ProportionVlmxExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.TypeSettingAccDclIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative), Resources.TypeSettingAccDclExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.ProportionAccsIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionAccs.xaml", UriKind.Relative), Resources.ProportionAccsExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.ProportionDclsIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionDcls.xaml", UriKind.Relative), Resources.ProportionDclsExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    // AccDclData is the last page, so it gets the Finish caption and the
                    // acceleration range.
                    m_pageData.Add(Resources.AccDclDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative), Resources.AccDclDataExplanation_SAVD, Resources.ButtonFinish, propertyMinValue3, propertyMaxValue3));
                    break;
                case CommonDefine.TypeController.SAVD_C4:
                case CommonDefine.TypeController.SAVD_C5:
                case CommonDefine.TypeController.SAVD_C6:
                case CommonDefine.TypeController.SAVD_C7:
                    // SAVD_C4 to SAVD_C7 get five pages, without ProportionVels, ProportionAccs or
                    // ProportionDcls; the ContainsKey checks in the type-setting commands use that
                    // absence to route past them.
                    m_pageData.Add(Resources.TypeSettingVelIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative), Resources.TypeSettingVelExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.VelocityDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative), Resources.VelocityDataExplanation_SAVD, Resources.ButtonNext, propertyMinValue, propertyMaxValue));
                    m_pageData.Add(Resources.ProportionVlmxIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative), Resources.ProportionVlmxExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.TypeSettingAccDclIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative), Resources.TypeSettingAccDclExplanation_SAVD, Resources.ButtonNext, 0, 0));
                    m_pageData.Add(Resources.AccDclDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative), Resources.AccDclDataExplanation_SAVD, Resources.ButtonFinish, propertyMinValue3, propertyMaxValue3));
                    break;
            }
        }
    }
}
