/*
 * Drives the two-page SVPW property dialog. The first page stores a servo on/off choice and moves
 * to the axis page, and the select-axis command requests the window-close navigation. Up to eight
 * axis buttons take their Visibility from per-axis fields, which ChangeBtVisible recomputes. Axis
 * state is read and written by reflection on non-public Axis{n} and IsEnableAxis{n} boolean
 * properties of the SVPWPropertyDataManagement instance, so those properties must exist for
 * numbers 1 to 8. Each axis command sets Axis{n}, then refreshes that one button's Visibility and
 * change notice.
 */
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.ViewModel
{

/// <summary>
/// SVPWプロパティダイアログのViewModel
/// </summary>
internal class SVPWViewModel : BaseViewModel
{
    /// <summary>
    /// 処理要求定義情報
    /// </summary>
    private DataManagement m_dataManagement;

    /// <summary>
    /// SVPWのプロパティ設定値管理情報
    /// </summary>
    private SVPWPropertyDataManagement m_propertyDataManagement;

    /// <summary>
    /// 軸入切ボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand<String> m_btAxisEnableCommand;
    /// <summary>
    /// 軸切ボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand<String> m_btAxisDisableCommand;
    /// <summary>
    /// サーボOn、Off選択ボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand<String> m_btSelectServoOnOffCommand;
    /// <summary>
    /// 軸選択ボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand m_btSelectAxisCommand;

    /// <summary>
    /// 戻るボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand m_btBackCommand;
    /// <summary>
    /// 閉じるボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand m_btCloseCommand;

    //軸の表示用フラグ
    private Visibility m_btAxis1Enable;
    /// <summary>
    /// One Visibility per axis button, selected by ChangeBtVisible's switch for axes 1 to 8; each
    /// is set in the constructor loop and afterwards only when that axis's command runs.
    /// </summary>
    private Visibility m_btAxis2Enable;
    private Visibility m_btAxis3Enable;
    private Visibility m_btAxis4Enable;
    private Visibility m_btAxis5Enable;
    private Visibility m_btAxis6Enable;
    private Visibility m_btAxis7Enable;
    private Visibility m_btAxis8Enable;

    //初期化処理
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="svpwDataManagement">許可フラグ取得機能のプロパティ設定値管理情報</param>
    /// <param name="dataManagement">処理要求定義情報</param>
    /// <param name="navigationService">ナビゲーションサービス</param>
    public SVPWViewModel(SVPWPropertyDataManagement svpwDataManagement, DataManagement dataManagement, NavigationService navigationService)
        : base(navigationService, Properties.Resources.SVPWTitle)
    {
        //プロパティ設定値管理情報の取得
        m_propertyDataManagement = svpwDataManagement;

        //処理要求定義情報の取得
        m_dataManagement = dataManagement;

        //プロパティダイアログの次のページデータを生成.
        this.GeneratePageList();
        // The dialog opens on the servo on/off page; GeneratePageList must have filled m_pageData
        // first.
        m_navigationService.Source = m_pageData[Properties.Resources.SelectServoOnOffIdentifier].PageUri;

        //有効無効のビジブルを更新
        for (int ii = 1; ii <= 8; ii++)
        {
            // Initializes all eight button visibilities from the current settings; each call reads
            // Axis{n} and IsEnableAxis{n} by reflection and raises BtAxis{n}Enable.
            this.ChangeBtVisible(ii.ToString());
        }

        //コンテキスト選択表示
        //ボタン押下コマンドを輻輳させる
        m_btAxisEnableCommand = new DelegateCommand<String>(ButtonAxisEnableCommand);
        // Both axis commands take the axis number as a string parameter, which is appended to
        // "Axis" to name the property to change.
        m_btAxisDisableCommand = new DelegateCommand<String>(ButtonAxisDisableCommand);
        m_btSelectServoOnOffCommand = new DelegateCommand<String>(ButtonSelectServoOnOffCommand);
        m_btSelectAxisCommand = new DelegateCommand(ButtonSelectAxisCommand);

        //「戻る」「閉じる」ボタン
        m_btBackCommand = new DelegateCommand(ButtonBackCommand);
        // Back and close reuse the handlers inherited from BaseViewModel.
        m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
    }

    /// <summary>
    /// プロパティ設定値管理情報からプロパティ１の 表示ピンを取り出す
    /// </summary>
    public Visibility BtAxis1Enable
    {
        get
        {
            // The eight BtAxis{n}Enable getters only return cached values; these change when
            // ChangeBtVisible rewrites the field and raises the matching name.
            return m_btAxis1Enable;
        }
    }
    /// <summary>
    /// プロパティ設定値管理情報からプロパティ2の 表示ピンを取り出す
    /// </summary>
    public Visibility BtAxis2Enable
    {
        get
        {
            return m_btAxis2Enable;
        }
    }
    /// <summary>
    /// プロパティ設定値管理情報からプロパティ3の 表示ピンを取り出す
    /// </summary>
    public Visibility BtAxis3Enable
    {
        get
        {
            return m_btAxis3Enable;
        }
    }
    /// <summary>
    /// プロパティ設定値管理情報からプロパティ4の 表示ピンを取り出す
    /// </summary>
    public Visibility BtAxis4Enable
    {
        get
        {
            return m_btAxis4Enable;
        }
    }
    /// <summary>
    /// プロパティ設定値管理情報からプロパティ5の 表示ピンを取り出す
    /// </summary>
    public Visibility BtAxis5Enable
    {
        get
        {
            return m_btAxis5Enable;
        }
    }
    /// <summary>
    /// プロパティ設定値管理情報からプロパティ6の 表示ピンを取り出す
    /// </summary>
    public Visibility BtAxis6Enable
    {
        get
        {
            return m_btAxis6Enable;
        }
    }
    /// <summary>
    /// プロパティ設定値管理情報からプロパティ7の 表示ピンを取り出す
    /// </summary>
    public Visibility BtAxis7Enable
    {
        get
        {
            return m_btAxis7Enable;
        }
    }
    /// <summary>
    /// プロパティ設定値管理情報からプロパティ8の 表示ピンを取り出す
    /// </summary>
    public Visibility BtAxis8Enable
    {
        get
        {
            return m_btAxis8Enable;
        }
    }

    #region INotifyPropertyChanged実装

    /// <summary>
    /// BaseViewModelで定義しているデフォルト仮想関数の実体部分
    /// </summary>
    internal override BasePropertyDataManagement PropertyDataManagement
    {
        // Gives the base class the SVPW settings instance through the base type.
        get { return m_propertyDataManagement; }
    }

    #region デリゲートコマンド属性宣言

    /// <summary>
    /// 「軸入切」ボタン押下
    /// </summary>
    public DelegateCommand<String> BtAxisEnableCommand
    {
        get
        {
            // Runs ButtonAxisEnableCommand, which writes false to Axis{n}.
            return m_btAxisEnableCommand;
        }
    }
    /// <summary>
    /// 「軸切」ボタン押下
    /// </summary>
    public DelegateCommand<String> BtAxisDisableCommand
    {
        get
        {
            return m_btAxisDisableCommand;
        }
    }
    /// <summary>
    /// 「軸選択」ボタン押下
    /// </summary>
    public DelegateCommand BtSelectAxisCommand
    {
        get
        {
            return m_btSelectAxisCommand;
        }
    }

    /// <summary>
    /// 「サーボOn、Off選択」ボタン押下
    /// </summary>
    public DelegateCommand<String> BtSelectServoOnOffCommand
    {
        get
        {
            return m_btSelectServoOnOffCommand;
        }
    }

    /// <summary>
    /// 「戻る」ボタン押下
    /// </summary>
    public DelegateCommand BtBackCommand
    {
        get
        {
            return m_btBackCommand;
        }
    }

    /// <summary>
    /// 「閉じる」ボタン押下
    /// </summary>
    public DelegateCommand BtCloseCommand
    {
        get
        {
            return m_btCloseCommand;
        }
    }

    #endregion

    #region デリゲートコマンド処理の実装

    /// <summary>
    /// 「軸入切」ボタン押下イベント実装部
    /// </summary>
    private void ButtonAxisEnableCommand(String btNoAxis)
    {
        // The parameter must be the axis number, so "3" names the property Axis3; a name with no
        // matching non-public instance property makes GetProperty return null, and SetValue then
        // throws NullReferenceException.
        String sbuf = "Axis" + btNoAxis;

        // Writes false to Axis{n}; with IsEnableAxis{n} true, ChangeBtVisible then turns that
        // button Hidden.
        m_propertyDataManagement.GetType().GetProperty(sbuf, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m_propertyDataManagement, false);

        // Refreshes only this axis's Visibility and raises its change notice.
        ChangeBtVisible(btNoAxis);
    }
    /// <summary>
    /// 「軸切」ボタン押下イベント実装部
    /// </summary>
    private void ButtonAxisDisableCommand(String btNoAxis)
    {
        String sbuf = "Axis" + btNoAxis;

        // Writes true to Axis{n}; with IsEnableAxis{n} true, the button becomes Visible again, so
        // the two commands toggle between Visible and Hidden.
        m_propertyDataManagement.GetType().GetProperty(sbuf, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m_propertyDataManagement, true);

        ChangeBtVisible(btNoAxis);
    }

    /// <summary>
    /// 「軸選択」ボタン押下イベント実装部
    /// </summary>
    private void ButtonSelectAxisCommand()
    {
        // No validation runs here; the on/off choice and axis flags were stored as the buttons
        // were pressed, so the dialog requests the WindowClose navigation directly.
        m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
    }

    /// <summary>
    /// 「サーボOn、Off選択」ボタン押下イベント実装部
    /// </summary>
    private void ButtonSelectServoOnOffCommand(String value)
    {
        //入り切り
        m_propertyDataManagement.SelectServoOnOff = value;

        //遷移先のページを選択する.
        TransitePage(Properties.Resources.SelectAxisIdentifier);
    }

    #endregion

    #endregion

    /// <summary>
    /// プロパティダイアログのページデータを生成する.
    /// </summary>
    private void GeneratePageList()
    {
        //データリストを作成する
        m_pageData = new Dictionary<String, PageData>();

        //① Axis入切選択
        m_pageData.Add(Properties.Resources.SelectServoOnOffIdentifier,
            new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/SelectServoOnOff.xaml", UriKind.Relative),
                Properties.Resources.SelectServoOnOffExplanation,
                Properties.Resources.ButtonNext,
                0, 0
            ));

        //② 軸選択
        m_pageData.Add(Properties.Resources.SelectAxisIdentifier,
            new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/SelectAxis.xaml", UriKind.Relative),
                Properties.Resources.SelectStringExplanation_SVPW,
                Properties.Resources.ButtonFinish,
                0,
                0
            ));
    }

    /// <summary>
    /// SVPW用のDocVisiblity切り替え命令です
    /// </summary>
    /// <param name="noAxis">ノード番号</param>
    private void ChangeBtVisible(String noAxis)
    {
        // Collapsed is the fallback: whenever IsEnableAxis{n} is false, the button is removed from
        // layout whatever Axis{n} holds.
        Visibility vsBuf = Visibility.Collapsed;

        //有効になっているかの判定
        if ((Boolean)m_propertyDataManagement.GetType().GetProperty("Axis" + noAxis, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_propertyDataManagement) == true
            && (Boolean)m_propertyDataManagement.GetType().GetProperty("IsEnableAxis" + noAxis, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_propertyDataManagement) == true)
        {
            // An enabled axis with Axis{n} true is shown.
            vsBuf = Visibility.Visible;
        }
        else if((Boolean)m_propertyDataManagement.GetType().GetProperty("Axis" + noAxis, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_propertyDataManagement) == false
            && (Boolean)m_propertyDataManagement.GetType().GetProperty("IsEnableAxis" + noAxis, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_propertyDataManagement) == true)
        {
            // An enabled axis with Axis{n} false keeps its layout space but is not drawn, so the
            // other buttons keep their places.
            vsBuf = Visibility.Hidden;
        }

        // Axis numbers 1 to 8 map to the eight fields; any other number changes no field.
        switch (Convert.ToInt32(noAxis))
        {
            case 1:
                m_btAxis1Enable = vsBuf;
                break;
            case 2:
                m_btAxis2Enable = vsBuf;
                break;
            case 3:
                m_btAxis3Enable = vsBuf;
                break;
            case 4:
                m_btAxis4Enable = vsBuf;
                break;
            case 5:
                m_btAxis5Enable = vsBuf;
                break;
            case 6:
                m_btAxis6Enable = vsBuf;
                break;
            case 7:
                m_btAxis7Enable = vsBuf;
                break;
            case 8:
                m_btAxis8Enable = vsBuf;
                break;
        }

        // Raises the notice by a composed name, such as "BtAxis3Enable" for axis 3, which matches
        // the public getter so the view rereads the cached Visibility.
        RaisePropertyChanged("BtAxis" + noAxis + "Enable");
    }
}
}
