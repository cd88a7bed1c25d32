/*
 * Runs a one-page wizard for choosing axes for HOME. Each of eight axes has a button whose
 * visibility is computed from two non-public bool properties in the data-management object,
 * "Axis"+n and "IsEnableAxis"+n, which are found by reflection from the axis number string. The
 * enable and disable commands write "Axis"+n through the same reflection and then recompute that
 * button's visibility. The Finish command closes the wizard.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// HOME図 プロパティのViewModel
    /// </summary>
    internal class HOMEViewModel : BaseViewModel
    {
        #region メンバ変数
        /// <summary>
        /// プロパティのデータ管理情報
        /// </summary>
        private HOMEPropertyDataManagement m_propertyDataManagement = null;

        /// <summary>
        /// プログラムのデータ管理情報
        /// </summary>
        private DataManagement m_dataManagement = null;

        /// <summary>
        /// The two DelegateCommand&lt;string&gt; commands take the axis number as text ("1" to
        /// "8"). That text is appended to "Axis" to find the property, so it must match a property
        /// name exactly.
        /// </summary>
        private DelegateCommand<string> m_btAxisEnableCommand = null;
        private DelegateCommand<string> m_btAxisDisableCommand = null;
        private DelegateCommand m_btSelectAxisCommand = null;
        private DelegateCommand m_btBackCommand = null;
        private DelegateCommand m_btCloseCommand = null;
        /// <summary>
        /// One visibility value per axis button. ChangeBtVisible is the only writer, and each
        /// BtAxisNEnable property returns the matching field.
        /// </summary>
        private Visibility m_btAxis1Enable;
        private Visibility m_btAxis2Enable;
        private Visibility m_btAxis3Enable;
        private Visibility m_btAxis4Enable;
        private Visibility m_btAxis5Enable;
        private Visibility m_btAxis6Enable;
        private Visibility m_btAxis7Enable;
        private Visibility m_btAxis8Enable;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="homeDataManagement">HOMEプロパティのデータ管理</param>
        /// <param name="dataManagement">データ管理情報</param>
        /// <param name="navigationService">ナビゲーション情報</param>
        public HOMEViewModel(HOMEPropertyDataManagement homeDataManagement, DataManagement dataManagement, System.Windows.Navigation.NavigationService navigationService)
            : base(navigationService, Resources.HOMETitle)
        {
            // The data-management object is the only store of axis state; this class caches just
            // the derived visibilities.
            m_propertyDataManagement = homeDataManagement;
            m_dataManagement = dataManagement;

            // Builds the single-page table before the next line looks up its start page.
            GeneratePageList();

            // Setting Source navigates the WPF NavigationService to the axis-selection page.
            m_navigationService.Source = m_pageData[Resources.SelectAxisIdentifier].PageUri;

            // Computes all eight buttons once at start-up; after that, a button is recomputed only
            // when its own command runs.
            for (int i = 1; i <= 8; i++)
            {
                ChangeBtVisible(i.ToString());
            }

            m_btAxisEnableCommand = new DelegateCommand<string>(ButtonAxisEnableCommand);
            m_btAxisDisableCommand = new DelegateCommand<string>(ButtonAxisDisableCommand);
            m_btSelectAxisCommand = new DelegateCommand(ButtonSelectAxisCommand);
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }
        #endregion

        #region Button表示
        /// <summary>
        /// 1番ボタンの表示
        /// </summary>
        public Visibility BtAxis1Enable
        {
            // Returns the value last computed by ChangeBtVisible(“1”); it is raised by name as
            // "BtAxis1Enable".
            get { return m_btAxis1Enable; }
        }

        /// <summary>
        /// 2番ボタンの表示
        /// </summary>
        public Visibility BtAxis2Enable
        {
            get { return m_btAxis2Enable; }
        }

        /// <summary>
        /// 3番ボタンの表示
        /// </summary>
        public Visibility BtAxis3Enable
        {
            get { return m_btAxis3Enable; }
        }

        /// <summary>
        /// 4番ボタンの表示
        /// </summary>
        public Visibility BtAxis4Enable
        {
            get { return m_btAxis4Enable; }
        }

        /// <summary>
        /// 5番ボタンの表示
        /// </summary>
        public Visibility BtAxis5Enable
        {
            get { return m_btAxis5Enable; }
        }

        /// <summary>
        /// 6番ボタンの表示
        /// </summary>
        public Visibility BtAxis6Enable
        {
            get { return m_btAxis6Enable; }
        }

        /// <summary>
        /// 7番ボタンの表示
        /// </summary>
        public Visibility BtAxis7Enable
        {
            get { return m_btAxis7Enable; }
        }

        /// <summary>
        /// 8番ボタンの表示
        /// </summary>
        public Visibility BtAxis8Enable
        {
            get { return m_btAxis8Enable; }
        }
        #endregion

        #region データ管理情報
        /// <summary>
        /// データ管理情報を取得します
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get { return m_propertyDataManagement; }
        }
        #endregion

        #region コマンド群
        /// <summary>
        /// i番を無効にするコマンドを取得します
        /// </summary>
        public DelegateCommand<string> BtAxisEnableCommand
        {
            // Bound by the view as the command that sets "Axis"+n to false, despite its name.
            get { return m_btAxisEnableCommand; }
        }

        /// <summary>
        /// i番を有効にするコマンドを取得します
        /// </summary>
        public DelegateCommand<string> BtAxisDisableCommand
        {
            // Bound by the view as the command that sets "Axis"+n to true.
            get { return m_btAxisDisableCommand; }
        }

        /// <summary>
        /// 軸選択を確定するコマンドを取得します
        /// </summary>
        public DelegateCommand BtSelectAxisCommand
        {
            get { return m_btSelectAxisCommand; }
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
        /// i番を無効にするコマンドメソッド
        /// </summary>
        private void ButtonAxisEnableCommand(string btNoAxis)
        {
            #region ボタンの名前からプロパティ情報を取得する
            // Looks up the non-public instance property "Axis"+btNoAxis and sets it to false. If
            // no property has that name, GetProperty returns null and the SetValue call fails.
            m_propertyDataManagement.GetType().
                GetProperty("Axis" + btNoAxis, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).
                SetValue(m_propertyDataManagement, false);
            #endregion

            // Recomputes and announces only this axis's button after its state changes.
            ChangeBtVisible(btNoAxis);
        }

        /// <summary>
        /// i番を有効にするコマンドメソッド
        /// </summary>
        private void ButtonAxisDisableCommand(string btNoAxis)
        {
            #region ボタンの名前からプロパティ情報を取得する
            // Mirror of the method above: the same reflective lookup, but it stores true.
            m_propertyDataManagement.GetType().
                GetProperty("Axis" + btNoAxis, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).
                SetValue(m_propertyDataManagement, true);
            #endregion

            // Recomputes and announces only this axis's button after its state changes.
            ChangeBtVisible(btNoAxis);
        }

        /// <summary>
        /// 軸選択を行うコマンドメソッド
        /// </summary>
        private void ButtonSelectAxisCommand()
        {
            // The only exit besides the base Back and Close commands; it finishes the wizard
            // through the same navigation call as the other property dialogs.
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
            // Only one page is registered, so there is no next page for this wizard.
            m_pageData = new Dictionary<string, PageData>();

            // 軸選択を行う
            m_pageData.Add(Resources.SelectAxisIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/SelectAxisHome.xaml", UriKind.Relative),
                                                                              Resources.SelectStringExplanation_HOME,
                                                                              Resources.ButtonFinish,
                                                                              0d,
                                                                              0d));
        }
        #endregion

        /// <summary>
        /// 取得したj番の可視性を変更する
        /// </summary>
        private void ChangeBtVisible(string noAxis)
        {
            #region ボタンの名前からプロパティ情報を取得する
            // Collapsed is the result whenever IsEnableAxisN is false, whatever AxisN holds. In
            // WPF, Collapsed also removes the button's layout space, while Hidden keeps it.
            Visibility visTmp = Visibility.Collapsed;
            // 軸が選択されていて、かつ軸が有効な場合
            if ((bool)m_propertyDataManagement.GetType().
                GetProperty("Axis" + noAxis, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).
                GetValue(m_propertyDataManagement) &&
                    (bool)m_propertyDataManagement.GetType().
                    GetProperty("IsEnableAxis" + noAxis, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).
                    GetValue(m_propertyDataManagement))
            {
                // Both flags true: the button is shown.
                visTmp = Visibility.Visible;
            }
            else
            {
                // 軸が選択されておらず、かつ軸が有効な場合
                if (!(bool)m_propertyDataManagement.GetType().
                GetProperty("Axis" + noAxis, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).
                    GetValue(m_propertyDataManagement) &&
                        (bool)m_propertyDataManagement.GetType().
                        GetProperty("IsEnableAxis" + noAxis, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).
                        GetValue(m_propertyDataManagement))
                {
                    // Axis not selected but enabled: the button stays invisible but keeps its
                    // place in the layout.
                    visTmp = Visibility.Hidden;
                }
            }

            // 選択した値を元にプロパティ情報をセット
            switch (Convert.ToInt32(noAxis))
            {
                // Numbers outside 1 to 8 match no case and change no field, but a change
                // notification is still raised for that name.
                case 1:
                    m_btAxis1Enable = visTmp;
                    break;
                case 2:
                    m_btAxis2Enable = visTmp;
                    break;
                case 3:
                    m_btAxis3Enable = visTmp;
                    break;
                case 4:
                    m_btAxis4Enable = visTmp;
                    break;
                case 5:
                    m_btAxis5Enable = visTmp;
                    break;
                case 6:
                    m_btAxis6Enable = visTmp;
                    break;
                case 7:
                    m_btAxis7Enable = visTmp;
                    break;
                case 8:
                    m_btAxis8Enable = visTmp;
                    break;
            }
            #endregion
            // The property name is built from the number text, so "3" raises "BtAxis3Enable",
            // matching the getter the view binds to.
            RaisePropertyChanged("BtAxis" + noAxis + "Enable");
        }
    }
}
