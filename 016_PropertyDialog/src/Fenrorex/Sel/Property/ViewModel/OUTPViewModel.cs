/*
 * Drives the multi-page OUTP property dialog. Each button command stores the chosen value in the
 * shared OUTPPropertyDataManagement, then calls TransitePage with the key of the next page built
 * by GeneratePageList. The pages run NoOutAxis, then DestOutData, then either TypeOutData (value
 * 0), which leads to the digital or range finish page, or NoInAxis (value 1), which leads to the
 * NoPosition finish page. EndRangeOutPortToUseSignal and CalcEndNoOutPort keep the start,
 * signal-count and right-edge values consistent, and pass the resulting span to the
 * StateInOutFlagAllocation behind the field-bus lists. Finish buttons run their checks in order
 * and request the window-close navigation only when every check returns empty text.
 */
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.SubDialog;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;

namespace Fenrorex.Sel.Property.ViewModel
{

/// <summary>
/// OUTPプロパティダイアログのViewModel
/// </summary>
internal class OUTPViewModel : BaseViewModel
{
    /// <summary>
    /// 入出力フラグ割当設定情報
    /// </summary>
    private StateInOutFlagAllocation m_stateOutPortAllocation;

    /// <summary>
    /// 出力データの桁ｘビットID
    /// </summary>
    private ReadOnlyCollection<String> m_digitOutPortList;

    /// <summary>
    /// OUTPのプロパティ設定値管理情報
    /// </summary>
    private OUTPPropertyDataManagement m_propertyDataManagement;

    /// <summary>
    /// 入力電磁弁側および出力電磁弁側の使用ノード数ボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand<String> m_btNoInAxisCommand;

    /// <summary>
    /// 出力データ取得方法ボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand<String> m_btDestOutDataCommand;

    /// <summary>
    /// 使用ノード数ボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand<String> m_btNoOutAxisCommand;

    /// <summary>
    /// 出力タイプボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand<String> m_btTypeOutDataCommand;

    /// <summary>
    /// デジタルデータ出力域左端ボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand m_btDigitOutPortCommand;

    /// <summary>
    /// レンジ出力域左端ボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand m_btRangeOutPortCommand;

    /// <summary>
    /// 入出力フラグ割当無しボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand m_btNoPositionCommand;

    /// <summary>
    /// 戻るボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand m_btBackCommand;

    /// <summary>
    /// 閉じるボタン押下コマンドの格納域を宣言
    /// </summary>
    private DelegateCommand m_btCloseCommand;

    /// <summary>
    /// レンジ出力域右端
    /// </summary>
    private String m_endRangeOutPort;

    /// <summary>
    /// デジタルデータ出力域右端
    /// </summary>
    private String m_endDigitOutPort;

    //初期化処理
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="outpDataManagement">出力軸設定のプロパティ設定値管理情報</param>
    /// <param name="dataManagement">処理要求定義情報</param>
    /// <param name="navigationService">ナビゲーションサービス</param>
    public OUTPViewModel(OUTPPropertyDataManagement outpDataManagement, DataManagement dataManagement, NavigationService navigationService)
        : base(navigationService, Properties.Resources.OUTPTitle)
    {
        // Built before anything calls CalcEndNoOutPort, because whenever the start field is
        // non-empty that method passes the computed span to this object's UpDateStateFieldBus.
        m_stateOutPortAllocation = new StateInOutFlagAllocation(dataManagement, StateInOutFlagAllocation.TypeIoFlag.Out);

        //プロパティ設定値管理情報の取得
        m_propertyDataManagement = outpDataManagement;

        //プロパティダイアログの次のページデータを生成.
        this.GeneratePageList();
        // The dialog opens on the page stored under NoAxisIdentifier003 (NoOutAxis.xaml), so
        // GeneratePageList has to run first or this dictionary lookup throws KeyNotFoundException.
        m_navigationService.Source = m_pageData[Resources.NoAxisIdentifier003].PageUri;

        //ボタン押下コマンドを輻輳させる
        //①「使用ノード数」ボタン
        m_btNoInAxisCommand = new DelegateCommand<String>(ButtonNoInAxisCommand);
        //②「出力データ取得方法」ボタン
        m_btDestOutDataCommand = new DelegateCommand<String>(ButtonDestOutDataCommand);
        //③「出力タイプ」ボタン
        m_btTypeOutDataCommand = new DelegateCommand<String>(ButtonTypeOutDataCommand);
        //④「デジタル出力域左端」ボタン
        m_btDigitOutPortCommand = new DelegateCommand(ButtonDigitOutPortCommand);
        //⑤「レンジ出力域左端」ボタン
        m_btRangeOutPortCommand = new DelegateCommand(ButtonRangeOutPortCommand);
        //⑥「使用ノード数」ボタン
        m_btNoOutAxisCommand = new DelegateCommand<String>(ButtonNoOutAxisCommand);
        //⑦「入出力フラグ割当無し」ボタン
        m_btNoPositionCommand = new DelegateCommand(ButtonNoPositionCommand);

        //「戻る」「閉じる」ボタン
        m_btBackCommand = new DelegateCommand(ButtonBackCommand);
        // Back and close reuse the ButtonBackCommand and ButtonCloseCommand handlers inherited
        // from BaseViewModel.
        m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);

        // Copies the entries into a new Collection and wraps that in a ReadOnlyCollection, so the
        // view cannot change the list and later changes to the source list do not show through.
        Collection<String> cBuf = new Collection<String>();
        foreach(var item in outpDataManagement.DigitOutPortList) 
        {
            cBuf.Add(item);
        }

        m_digitOutPortList = new ReadOnlyCollection<String>(cBuf);

        // Must come after the list copy, because the digital-output branch of CalcEndNoOutPort
        // indexes m_digitOutPortList; it fills the initial right edge from the loaded settings
        // before the first page is shown.
        this.CalcEndNoOutPort();
    }

    /// <summary>
    /// 出力開始位置
    /// </summary>
    public String StartOutPort
    {
        get
        {
            return m_propertyDataManagement.NoStartOutPort;
        }
        // A new start keeps the current range right edge fixed, recomputes the signal count from
        // it, then rebuilds the edge. Example with range output and old edge 10: start 5 gives
        // UseSignal 10-5+1=6 and edge 5+6-1=10; start 12 gives -1, so UseSignal becomes 1 and the
        // edge moves to 12.
        set
        {
            //先頭と末尾の空白を取り除き、値を設定する.
            m_propertyDataManagement.NoStartOutPort = this.TrimInputIntData(value);

            //判定処理が大丈夫と判断されたら、使用信号数を用いて、レンジ出力域右端を計算する.
            this.EndRangeOutPortToUseSignal(this.EndRangeOutPort);

            // EndRangeOutPort is read before this call, so the old edge feeds the signal count;
            // this recalculation then refreshes the field-bus span, or resets the range edge to 0
            // when the trimmed start is empty.
            this.CalcEndNoOutPort();

            //変更通知を行う.
            RaisePropertyChanged("StartOutPort");
        }
    }

    /// <summary>
    /// 出力デジタルデータの桁ｘビットID
    /// </summary>
    public String DigitOutPort
    {
        get
        {
            return m_propertyDataManagement.DigitOutPort;
        }
        // The stored value is an index into DigitOutPortList, not a digit count; CalcEndNoOutPort
        // converts it with Convert.ToInt32 and reads the list entry at that position, so it must
        // be numeric and inside the list bounds.
        set
        {
            m_propertyDataManagement.DigitOutPort = value;

            // No change notice is raised for DigitOutPort itself; the recalculation refreshes
            // EndDigitOutPort and the field-bus span.
            this.CalcEndNoOutPort();
        }
    }

    /// <summary>
    /// レンジ出力域の終端
    /// </summary>
    public String EndRangeOutPort
    {
        get
        {
            return Convert.ToString(m_endRangeOutPort);
        }
        // The typed edge is not stored directly: it becomes a UseSignal value, and the edge is
        // rebuilt as start + UseSignal - 1. Example: start 5 with typed 9 gives UseSignal 5 and
        // edge 9; typed 3 gives a non-positive count, so UseSignal is 1 and the edge snaps back to
        // 5. While digital output is selected, the typed value is ignored.
        set
        {
            //判定処理が大丈夫と判断されたら、使用信号数を用いて、レンジ出力域右端を計算する.
            this.EndRangeOutPortToUseSignal(value);

            this.CalcEndNoOutPort();
        }
    }

    /// <summary>
    /// デジタル出力域の終端
    /// </summary>
    public String EndDigitOutPort
    {
        get
        {
            // Read-only for the view; only the digital branch of CalcEndNoOutPort writes it, as
            // start + digits * 4 - 1, and it keeps its last value while range output is selected
            // or the start is empty.
            return m_endDigitOutPort;
        }
    }

    /// <summary>
    /// 入出力フラグ割当なしビット数
    /// </summary>
    public String NoPosition
    {
        get
        {
            return m_propertyDataManagement.NoPosition;
        }
        // Stores the trimmed text as is; its check runs later, through
        // textBoxNoPosition_LostFocus, when the NoPosition page is finished.
        set
        {
            //先頭と末尾の空白を取り除き、値を設定する.
            m_propertyDataManagement.NoPosition = this.TrimInputIntData(value);
            //変更通知を行う.
            RaisePropertyChanged("NoPosition");
        }
    }

    /// <summary>
    /// 出力データの桁ｘビットIDリスト
    /// </summary>
    public ReadOnlyCollection<String> DigitOutPortList
    {
        get
        {
            return m_digitOutPortList;
        }
    }

    /// <summary>
    /// FieldBusNetWork情報と移送元設定を返します
    /// </summary>
    public ObservableCollection<StateFieldBus> StateFieldBus
    {
        get
        {
            // Passes through the allocation object's collection, which CalcEndNoOutPort feeds via
            // UpDateStateFieldBus.
            return m_stateOutPortAllocation.StateFieldBus;
        }
    }

    /// <summary>
    /// FieldBusNetWork情報と移送元設定を返します
    /// </summary>
    public ReadOnlyObservableCollection<String> NameNetWorkIf
    {
        get
        {
            return m_stateOutPortAllocation.NameNetWorkIf;
        }
    }

    /// <summary>
    /// FieldBusNetWork情報と移送元設定を返します
    /// </summary>
    public Int32 SelectNetWorkIf
    {
        get
        {
            return this.m_stateOutPortAllocation.SelectNetWorkIf;
        }
        set
        {
            // Selecting a network interface goes through ChangeUseFieldBusData rather than a plain
            // assignment, and the getter reads the index back from the allocation object.
            this.m_stateOutPortAllocation.ChangeUseFieldBusData(value);
        }
    }

    #region INotifyPropertyChanged実装

    /// <summary>
    /// BaseViewModelで定義しているデフォルト仮想関数の実体部分
    /// </summary>
    internal override BasePropertyDataManagement PropertyDataManagement
    {
        get
        { 
            // Hands the base class the OUTP settings object through the base type, so shared base
            // code works on the same instance this view model edits.
            return m_propertyDataManagement;
        }
    }

    #region XAML属性関数

    /// <summary>
    /// 入力開始ノードのLostFocus
    /// </summary>
    public XamlNummericEditorLostFocus TextStartNoOutPortLostFocus
    {
        get
        {
            // Each read creates a new delegate bound to the private check; invoking it returns the
            // check's warning text, which the finish buttons treat as accepted when empty.
            return new XamlNummericEditorLostFocus(this.textBoxStartNoOutPort_LostFocus);
        }
    }

    /// <summary>
    /// 使用信号数のLostFocus
    /// </summary>
    public XamlNummericEditorLostFocus TextUseSignalLostFocus
    {
        get
        {
            return new XamlNummericEditorLostFocus(this.textBoxUseSignal_LostFocus);
        }
    }

    /// <summary>
    /// デジタルデータ出力域左端のLostFocus
    /// </summary>
    internal XamlNummericEditorLostFocus TextDigitOutPortLostFocus
    {
        get
        {
            return new XamlNummericEditorLostFocus(this.textBoxDigitOutPort_LostFocus);
        }
    }

    /// <summary>
    /// 入出力フラグ割当なしビット数のLostFocus
    /// </summary>
    public XamlNummericEditorLostFocus TextNoPositionLostFocus
    {
        get
        { 
            return new XamlNummericEditorLostFocus(this.textBoxNoPosition_LostFocus);
        }
    }

    #endregion

    #region デリゲートコマンド属性宣言

    /// <summary>
    /// 「使用ノード数」ボタン押下
    /// </summary>
    public DelegateCommand<String> BtNoInAxisCommand
    {
        get
        {
            // Unlike BtNoOutAxisCommand, this command stores InNoAxis and moves to the NoPosition
            // page.
            return m_btNoInAxisCommand;
        }
    }

    /// <summary>
    /// 「使用ノード数」ボタン押下
    /// </summary>
    public DelegateCommand<String> BtNoOutAxisCommand
    {
        get
        {
            // Command for the first page: it stores OutNoAxis and moves on to the DestOutData
            // page.
            return m_btNoOutAxisCommand;
        }
    }

    /// <summary>
    /// 「出力データ取得方法」ボタン押下
    /// </summary>
    public DelegateCommand<String> BtDestOutDataCommand
    {
        get
        {
            return m_btDestOutDataCommand;
        }
    }

    /// <summary>
    /// 「出力タイプ」ボタン押下
    /// </summary>
    public DelegateCommand<String> BtTypeOutDataCommand
    {
        get
        {
            return m_btTypeOutDataCommand;
        }
    }

    /// <summary>
    /// 「デジタル出力域左端」ボタン押下
    /// </summary>
    public DelegateCommand BtDigitOutPortCommand
    {
        get
        {
            return m_btDigitOutPortCommand;
        }
    }

    /// <summary>
    /// 「レンジ出力域左端」ボタン押下
    /// </summary>
    public DelegateCommand BtRangeOutPortCommand
    {
        get
        {
            return m_btRangeOutPortCommand;
        }
    }

    /// <summary>
    /// 「入出力フラグ割当無し」ボタン押下
    /// </summary>
    public DelegateCommand BtNoPositionCommand
    {
        get
        {
            return m_btNoPositionCommand;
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
    /// ①「使用ノード数」ボタン押下イベント実装部
    /// </summary>
    /// <param name="value">使用ノード数</param>
    private void ButtonNoOutAxisCommand(String value)
    {
        //プロパティ設定値管理情報の使用ノード数に設定
        m_propertyDataManagement.OutNoAxis = value;

        // Always moves to the DestOutData page, whatever node count was chosen.
        this.TransitePage(Properties.Resources.DestOutDataIdentifier);
    }

    /// <summary>
    /// ②「出力データ取得方法」ボタン押下イベント実装部
    /// </summary>
    /// <param name="value">出力データ取得方法</param>
    private void ButtonDestOutDataCommand(String value)
    {
        //プロパティ設定値管理情報の出力データ取得方法に設定
        m_propertyDataManagement.DestOutData = value;

        //デバイスから取得するように設定されていた場合
        if(Convert.ToInt32(value).Equals(0))
        {
            // Value 0 (from device) continues to the output-type choice.
            this.TransitePage(Properties.Resources.TypeOutDataIdentifier);
        }
        //設定値から取得するように設定されていた場合
        else if(Convert.ToInt32(value).Equals(1))
        {
            // Value 1 (from settings) skips the output type and goes to the NoInAxis page; any
            // other numeric value is stored but stays on the current page, and non-numeric text
            // makes Convert.ToInt32 throw FormatException.
            this.TransitePage(Properties.Resources.NoAxisIdentifier002);
        }
    }

    /// <summary>
    /// ③「出力タイプ」ボタン押下イベント実装部
    /// </summary>
    /// <param name="value">出力タイプ</param>
    private void ButtonTypeOutDataCommand(String value)
    {
        //プロパティ設定値管理情報の出力タイプに設定
        m_propertyDataManagement.TypeOutData = value;

        //「出力タイプ」に切り替えパネルの判定処理を行う.(レンジ出力の場合)
        if(Convert.ToInt32(value).Equals(0))
        {
            // Recomputes UseSignal from the current range edge before the range page opens, so it
            // shows a consistent start, count and edge; TypeOutData is already 0 here, which
            // EndRangeOutPortToUseSignal requires.
            this.EndRangeOutPortToUseSignal(this.EndRangeOutPort);

            this.CalcEndNoOutPort();

            // The range finish page is reached only for output type 0; every other numeric value
            // takes the digital path below.
            this.TransitePage(Properties.Resources.RangeOutPortIdentifier);
        }
        //「出力タイプ」に切り替えパネルの判定処理を行う.(デジタル出力の場合)
        else
        {
                // With a non-range type, the calculation takes the digital branch: start + digits
                // * 4 - 1.
                this.CalcEndNoOutPort();

            this.TransitePage(Properties.Resources.DigitOutPortIdentifier);
        }
    }

    /// <summary>
    /// ④-1「デジタル出力域左端」ボタン押下イベント実装部
    /// </summary>
    private void ButtonDigitOutPortCommand()
    {
        //[出力域左端]のLostFocusを実行する.
        String strBuf = this.TextStartNoOutPortLostFocus();

        // Validation stops at the first failing check: the start is checked before the digit
        // setting, and only that first message is shown.
        if(strBuf != string.Empty)
        {
            MessageBox.Show(strBuf, Properties.Resources.CaptionErrorDialog);
            return;
        }

        //[デジタル出力域左端]のLostFocusを実行する.
        strBuf = this.TextDigitOutPortLostFocus();

        if(strBuf != string.Empty)
        {
            MessageBox.Show(strBuf, Properties.Resources.CaptionErrorDialog);
            return;
        }

        // Both checks returned empty text, so the dialog requests the WindowClose navigation; the
        // values were already written to m_propertyDataManagement by the setters and buttons.
        m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
    }

    /// <summary>
    /// ⑤「レンジ出力域左端」ボタン押下イベント実装部
    /// </summary>
    private void ButtonRangeOutPortCommand()
    {
        //[出力域左端]のLostFocusを実行する.
        String strBuf = this.textBoxStartNoOutPort_LostFocus();

        // Same pattern as the digital finish, but the range page checks the start and then the
        // signal count instead of the digit setting.
        if(strBuf != string.Empty)
        {
            MessageBox.Show(strBuf, Properties.Resources.CaptionErrorDialog);
            return;
        }

        strBuf = this.textBoxUseSignal_LostFocus();

        if(strBuf != string.Empty)
        {
            MessageBox.Show(strBuf, Properties.Resources.CaptionErrorDialog);
            return;
        }

        // Reached only when both range checks return empty text.
        m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
    }

    /// <summary>
    /// ⑥「使用ノード数」ボタン押下イベント実装部
    /// </summary>
    /// <param name="value">使用ノード数</param>
    private void ButtonNoInAxisCommand(String value)
    {
        //プロパティ設定値管理情報の入力軸使用ノード数に設定
        m_propertyDataManagement.InNoAxis = value;

        // The input-axis node count always leads to the NoPosition finish page.
        this.TransitePage(Properties.Resources.NoPositionIdentifier);
    }

    /// <summary>
    /// ⑦「入出力フラグ割当無し」ボタン押下イベント実装部
    /// </summary>
    private void ButtonNoPositionCommand()
    {
        // The NoPosition page finishes with a single check; a non-empty message is shown and the
        // dialog stays open.
        String strBuf = this.textBoxNoPosition_LostFocus();

        if(strBuf != string.Empty)
        {
            MessageBox.Show(strBuf, Properties.Resources.CaptionErrorDialog);
            return;
        }

        m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
    }

    #endregion

    #endregion

    /// <summary>
    /// プロパティダイアログのページデータを生成する.
    /// </summary>
    private void GeneratePageList()
    {
        //入出力フラグ割当なしビット数の最大値と最小値を取得する
        Double max = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Properties.Resources.NoPositionIdentifier)).First().PropertyMaxValue;
        // Reads the NoPosition limits from the first property entry whose identifier matches
        // NoPositionIdentifier; First throws InvalidOperationException when none matches. Only the
        // NoPosition page gets these limits, and the other pages pass 0, 0.
        Double min = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Properties.Resources.NoPositionIdentifier)).First().PropertyMinValue;

        // Keys are resource strings, so each identifier must be distinct or Dictionary.Add throws
        // ArgumentException; the constructor and the button handlers look pages up by these keys.
        m_pageData = new Dictionary<String, PageData>();

        //①使用ノード数-ファンクションブロック出力軸情報
        m_pageData.Add(Properties.Resources.NoAxisIdentifier003,
            new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/NoOutAxis.xaml", UriKind.Relative),
                Properties.Resources.NoInAxisExplanation_OUTP,
                Properties.Resources.ButtonNext,
                0, 0
            ));

        //②出力データ取得方法
        m_pageData.Add(Properties.Resources.DestOutDataIdentifier,
            new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/DestOutData.xaml", UriKind.Relative),
                Properties.Resources.DestOutDataExplanation_OUTP,
                Properties.Resources.ButtonNext,
                0, 0
            ));

        //③出力タイプ
        m_pageData.Add(Properties.Resources.TypeOutDataIdentifier,
            new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeOutData.xaml", UriKind.Relative),
                Properties.Resources.TypeOutDataExplanation_OUTP,
                Properties.Resources.ButtonNext,
                0, 0
            ));

        //④―１ デジタル出力域左端
        m_pageData.Add(Properties.Resources.DigitOutPortIdentifier,
            new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/DigitOutPort.xaml", UriKind.Relative),
                Properties.Resources.DigitOutPortExplanation_Common,
                Properties.Resources.ButtonFinish,
                0, 0
            ));

        //⑤—２ レンジ出力域左端
        m_pageData.Add(Properties.Resources.RangeOutPortIdentifier,
            new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/RangeOutPort.xaml", UriKind.Relative),
                Properties.Resources.UseSignalExplanation_OUTP,
                Properties.Resources.ButtonFinish,
                0, 0
            ));

        //⑥「入力軸使用ノード数」使用のノード数設定
        m_pageData.Add(Properties.Resources.NoAxisIdentifier002,
            new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/NoInAxis.xaml", UriKind.Relative),
                Properties.Resources.NoOutAxisExplanation_OUTP,
                Properties.Resources.ButtonNext,
                0, 0
            ));

        //⑦「入出力フラグ割当なしビット数」
        m_pageData.Add(Properties.Resources.NoPositionIdentifier,
            new PageData(
                new System.Uri("PropertyDialog;component/PropertyDialog/View/Page/NoPosition.xaml",UriKind.Relative),
                Properties.Resources.NoPositionExplanation_OUTP,
                Properties.Resources.ButtonFinish,
                min, max
            ));
    }

    #region LOSTFOCUS時判定処理

    /// <summary>
    /// [出力域左端]LostFocus時の判定処理
    /// </summary>
    private String textBoxStartNoOutPort_LostFocus()
    {
        //入力判定結果警告メッセージ格納域を宣言
        String alertMessage = String.Empty;

        //判定処理を実装する（OUTPの判定結果を返却する）
        return this.m_propertyDataManagement.CheckStartOutPortFlag(null);
    }

    /// <summary>
    /// [デジタル出力域左端]LostFocus時の判定処理
    /// </summary>
    private String textBoxDigitOutPort_LostFocus()
    {
        //入力判定結果警告メッセージ格納域を宣言
        String alertMessage = String.Empty;

        //判定処理を実装する（OUTPの判定結果を返却する）
        return this.m_propertyDataManagement.CheckDigitOutPort(null);
    }

    /// <summary>
    /// [使用信号数]LostFocus時の判定処理
    /// </summary>
    private String textBoxUseSignal_LostFocus()
    {
        //入力判定結果警告メッセージ格納域を宣言
        String alertMessage = String.Empty;

        //判定処理を実装する（OUTPの判定結果を返却する）
        return m_propertyDataManagement.CheckUseSignal(null);
    }

    /// <summary>
    /// [入出力フラグ割当なしビット数]LostFocus時の判定処理
    /// </summary>
    private String textBoxNoPosition_LostFocus()
    {
        //入力判定結果警告メッセージ格納域を宣言
        String alertMessage = String.Empty;

        //判定処理を実装する（OUTPの判定結果を返却する）
        return this.m_propertyDataManagement.CheckNoPosition(null);
    }

    /// <summary>
    /// レンジ出力域右端から使用信号数を計算する処理
    /// </summary>
    /// <param name="endRangeOutPort">レンジ出力域右端</param>
    private void EndRangeOutPortToUseSignal(String endRangeOutPort)
    {
        //出力タイプがレンジ出力の場合
        if(Convert.ToInt32(this.m_propertyDataManagement.TypeOutData).Equals(0))
        {
            //レンジ出力域左端が入力されていない場合.
            if(string.IsNullOrEmpty(this.m_propertyDataManagement.NoStartOutPort))
            {
                //使用信号数を空にする
                this.m_propertyDataManagement.UseSignal = string.Empty;
            }
            else
            {
                //レンジ出力域右端が入力されていない場合.
                if(string.IsNullOrEmpty(endRangeOutPort))
                {
                    //使用信号数が空の場合
                    if(string.IsNullOrEmpty(this.m_propertyDataManagement.UseSignal))
                    {
                        //1を設定する
                        this.m_propertyDataManagement.UseSignal = "1";
                    }
                }
                else
                {
                    //使用信号数を算出する
                    Int32 num = Convert.ToInt32(endRangeOutPort) - Convert.ToInt32(this.m_propertyDataManagement.NoStartOutPort) + 1;

                    // num = right edge - start + 1, counting both ends, so start 5 and edge 12
                    // give 8; an edge left of the start gives 0 or less, and the count is clamped
                    // to 1. Outside this branch, an empty start clears UseSignal, an empty edge
                    // only fills an empty UseSignal with 1, and nothing changes unless TypeOutData
                    // is 0.
                    if(num > 0)
                    {
                        //使用信号数を反映する。
                        this.m_propertyDataManagement.UseSignal = Convert.ToString(num);
                    }
                    else
                    {
                         //使用信号数を反映する。
                        this.m_propertyDataManagement.UseSignal = "1";
                    }
                }
            }
        }
    }

    /// <summary>
    /// 出力域右端の計算処理
    /// </summary>
    private void CalcEndNoOutPort()
    {
        //レンジ出力域左端が入力されていない場合.
        if(string.IsNullOrEmpty(this.m_propertyDataManagement.NoStartOutPort))
        {
            //m_endRangeOutPortに格納する.
            Int32 num = 0;
            // With no start, the range edge shows 0 and the method returns before touching
            // EndDigitOutPort or the field-bus state, so the previous span stays in the allocation
            // object.
            SetProperty<String>(ref m_endRangeOutPort, Convert.ToString(num), "EndRangeOutPort");

            return;
        }

        //出力タイプがレンジ出力の場合
        if(Convert.ToInt32(this.m_propertyDataManagement.TypeOutData).Equals(0))
        {
            // TypeOutData 0 is range output; Convert.ToInt32 also gives 0 for a null string, so a
            // null type takes this branch.
            Int32 num = 0;

            //レンジ出力域にした場合
            if(!string.IsNullOrEmpty(this.m_propertyDataManagement.UseSignal))
            {
                //NoStartOutPortにUseSingleを加算し, 「-1」したら、EndRangeOutPortに補正する.
                //5ビット目始まりで使用信号数が2つだったら、レンジ出力域右端は6ビット目となるため、-1を施す.
                num = Convert.ToInt32(this.m_propertyDataManagement.NoStartOutPort) + Convert.ToInt32(this.m_propertyDataManagement.UseSignal) - 1;
            }
            else
            {
                // Without a signal count, the range is one signal wide: the edge equals the start.
                num = Convert.ToInt32(this.m_propertyDataManagement.NoStartOutPort);
            }

            //m_endRangeOutPortに格納する.
            SetProperty<String>(ref m_endRangeOutPort, Convert.ToString(num), "EndRangeOutPort");

            // Passes the span as strings, the start and the computed range edge, to the flag
            // allocation.
            m_stateOutPortAllocation.UpDateStateFieldBus(this.m_propertyDataManagement.NoStartOutPort, this.m_endRangeOutPort);
            return;
        }
        else
        {
            //デジタル出力域右端 = 出力域左端 + (桁数 × 4ビット) - 1
            Int32 num = Convert.ToInt32(this.m_propertyDataManagement.NoStartOutPort) + Convert.ToInt32(m_digitOutPortList[Convert.ToInt32(this.m_propertyDataManagement.DigitOutPort)]) * 4 - 1;

            //endDigitOutPortに格納する.
            SetProperty<String>(ref m_endDigitOutPort, Convert.ToString(num), "EndDigitOutPort");

            // Example: start 8 and a list entry of 3 digits give 8 + 3 * 4 - 1 = 19, since each
            // digit covers 4 bits; the digital span from start to edge goes to the flag
            // allocation.
            m_stateOutPortAllocation.UpDateStateFieldBus(this.m_propertyDataManagement.NoStartOutPort, this.m_endDigitOutPort);
            return;
        }

    }
    #endregion
}
}
