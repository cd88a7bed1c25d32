/*
 * Runs a four-page wizard that configures an output block. The first page records an axis choice
 * and the second picks the output data type; a type of 0 leads to the range-output page and any
 * other value leads to the digital-output page. Every entered value lives in the
 * OUTDPropertyDataManagement instance. The view model only derives the last output number from
 * those values and passes the start and end numbers to the StateInOutFlagAllocation object, which
 * supplies the field bus states and network interface choices. The finish commands run the data
 * management checks and close the window only when each check returns an empty message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Common.SelFunctionBlock;

using Prism.Commands;
using Prism.Regions;

namespace Fenrorex.Sel.Property.ViewModel
{
  internal class OUTDViewModel : BaseViewModel
  {
    #region メンバ

    /// <summary>
    /// Built for output flags from the shared DataManagement. CalcEndNoOutPort feeds it the current
    /// start and end numbers, and the field bus and network interface properties below read
    /// straight from it.
    /// </summary>
    private Fenrorex.Sel.Property.SubDialog.StateInOutFlagAllocation m_stateOutPortAllocation = null;


    ///<summary>デジタル出力ポート数のリスト</summary>
    private ReadOnlyCollection<string> m_digitOutPortList = null;


    /// <summary>
    /// Holds the start, type, count, signal and axis values the pages edit. The getters read from
    /// it, so the view model keeps no copy of them.
    /// </summary>
    private OUTDPropertyDataManagement m_propertyDataManagement = null;

    /// <summary>"軸無し"ボタン用コマンド</summary>
    private DelegateCommand<string> m_btNoAxisCommand = null;
    /// <summary>"出力データ種別"ボタン用コマンド</summary>
    private DelegateCommand<string> m_btTypeOutDataCommand = null;
    /// <summary>"デジタル出力ポート"ボタン用コマンド</summary>
    private DelegateCommand m_btDigitOutPortCommand = null;
    /// <summary>"レンジ出力ポート"ボタン用コマンド</summary>
    private DelegateCommand m_btRangeOutPortCommand = null;
    /// <summary>"戻る"ボタン用コマンド</summary>
    private DelegateCommand m_btBackCommand = null;
    /// <summary>"閉じる"ボタン用コマンド</summary>
    private DelegateCommand m_btCloseCommand = null;

    /// <summary>
    /// Last range output number as text. Only CalcEndNoOutPort writes it, through SetProperty, and
    /// it sets "0" when no start number is entered, whatever the output type.
    /// </summary>
    private string m_endRangeOutPort;
    /// <summary>
    /// Last digital output number as text. It stays null until CalcEndNoOutPort runs its digital
    /// branch with a start number present.
    /// </summary>
    private string m_endDigitOutPort;

    #endregion


    #region 出力データ設定ビューモデルの初期化

    /// <summary>
    /// 出力データ設定ビューモデルの初期化
    /// </summary>
    /// <param name="outdDataManagement">出力データ設定のプロパティデータ管理</param>
    /// <param name="dataManagement">FB共通データ管理</param>
    public OUTDViewModel(OUTDPropertyDataManagement outdDataManagement, DataManagement dataManagement, NavigationService navigationService) : 
                          base(navigationService, Resources.OUTDTitle)
    {
      // 初期化
      m_stateOutPortAllocation = new Fenrorex.Sel.Property.SubDialog.StateInOutFlagAllocation(dataManagement, Fenrorex.Sel.Property.SubDialog.StateInOutFlagAllocation.TypeIoFlag.Out);

      // Must be assigned before CalcEndNoOutPort at the end of the constructor, which reads the
      // start, type, signal and port values from it.
      m_propertyDataManagement = outdDataManagement;

      // Fills the inherited page table before the lookup below. Without it, the
      // NoAxisIdentifier001 key would be missing and the lookup would throw.
      GeneratePageList();
      // Viewのソースを最初の[軸無し]に変更
      this.m_navigationService.Source = m_pageData[Resources.NoAxisIdentifier001].PageUri;

      // Commandの初期化
      m_btNoAxisCommand = new DelegateCommand<string>(ButtonNoAxisCommand); 
      m_btTypeOutDataCommand = new DelegateCommand<string>(ButtonTypeOutDataCommand);
      m_btDigitOutPortCommand = new DelegateCommand(ButtonDigitOutPortCommand);
      m_btRangeOutPortCommand = new DelegateCommand(ButtonRangeOutPortCommand);
      m_btBackCommand = new DelegateCommand(ButtonBackCommand);
      // The Back and Close handlers are not declared in this class, so they come from
      // BaseViewModel.
      m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
      
      // データの初期化
      // デジタルポートリスト取得
      Collection<string> tmpData = new Collection<string>(); 
      // The list is copied once here, so later changes to the data management's list do not reach
      // DigitOutPortList.
      foreach(var data in outdDataManagement.DigitOutPortList)
      {
        tmpData.Add(data);
      }
      m_digitOutPortList = new ReadOnlyCollection<string>(tmpData);

      // Runs last because it needs the allocation object, the data management and the copied port
      // list. It sets the end number and field bus state that the first pages start from.
      CalcEndNoOutPort();
    }

    #endregion
    #region 出力データ設定ビューモデルのプロパティ

    /// <summary>
    /// 先頭Noの出力ポート
    /// </summary>
    public string StartOutPort
    {
      get
      {
        return m_propertyDataManagement.NoStartOutPort;
      }
      // Order matters here. UseSignal is first rebuilt from the end number still on screen, and
      // then the end is recomputed from the new start and that count, so the end stays put while
      // the count moves. With end 13, a new start of 11 gives UseSignal 13-11+1=3 and end
      // 11+3-1=13. A new start of 15 gives -1, which is clamped to 1, so the end becomes 15.
      set
      {
        // プロパティデータ管理へ値を設定
        m_propertyDataManagement.NoStartOutPort = TrimInputIntData(value);
        // 最終Noの再計算
        EndRangeOutPortToUseSignal(EndRangeOutPort);
        CalcEndNoOutPort();
        // Raised after the recalculation so the view reads the value back as stored in the data
        // management.
        base.RaisePropertyChanged("StartOutPort");
      }
    }
    /// <summary>
    /// デジタル出力ポート数
    /// </summary>
    public string DigitOutPort
    {
      get
      {
        return m_propertyDataManagement.DigitOutPort;
      }
      // The value is an index into DigitOutPortList, not a count. CalcEndNoOutPort looks up the
      // entry there, and in digital mode only the digital end number changes.
      set
      {
        // プロパティデータ管理へ値を設定
        m_propertyDataManagement.DigitOutPort = value;
        // 最終Noの再計算
        CalcEndNoOutPort();
      }
    }
    /// <summary>
    /// 末尾Noの出力ポート
    /// </summary>
    public string EndRangeOutPort
    {
      // Returns the computed field. The setter never stores its argument.
      get
      {
        string retValue = Convert.ToString(m_endRangeOutPort);
        return retValue; 
      }
      // An edited end number is turned into a signal count and the end is recomputed from it. With
      // start 10, typing 7 gives 7-10+1=-2, which is clamped to UseSignal 1, so the end shows 10
      // again.
      set
      {
        EndRangeOutPortToUseSignal(value);
        CalcEndNoOutPort();
      }
    }
    /// <summary>
    /// 末尾Noの出力ポート
    /// </summary>
    public string EndDigitOutPort
    {
      // Read-only. Only the digital branch of CalcEndNoOutPort changes it.
      get
      {
        return m_endDigitOutPort;
      }
    }
    /// <summary>
    /// デジタル出力ポート数のリスト
    /// </summary>
    public ReadOnlyCollection<string> DigitOutPortList
    {
      get
      {
        return m_digitOutPortList;
      }
    }
    /// <summary>
    /// フィールドバスの状態リスト
    /// </summary>
    public ObservableCollection<Fenrorex.Sel.Property.SubDialog.StateFieldBus> StateFieldBus
    {
      // This and the two members below forward to the allocation object and hold no state of their
      // own.
      get { return m_stateOutPortAllocation.StateFieldBus; }
    }

    public ReadOnlyObservableCollection<string> NameNetWorkIf
    {
      get { return m_stateOutPortAllocation.NameNetWorkIf; }
    }

    public int SelectNetWorkIf
    {
      get { return m_stateOutPortAllocation.SelectNetWorkIf;  }
      // The setter does not store the index. It asks the allocation object to switch field bus
      // data, and the getter reads the index back from there.
      set { m_stateOutPortAllocation.ChangeUseFieldBusData(value); }
    }

    internal override BasePropertyDataManagement PropertyDataManagement
    {
      // Exposes the OUTD data management to BaseViewModel under its base type.
      get { return m_propertyDataManagement; }
    }

    /// <summary>"先頭Noの出力"ビューのLostFocus時に実行される処理を返す</summary>
    public XamlNummericEditorLostFocus TextStartNoOutPortLostFocus
    {
      get
      {
        // A new delegate is created on each read. Calling it returns an error message, and an
        // empty string means the start number passed.
        return new XamlNummericEditorLostFocus(textBoxStartNoOutPort_LostFocus);
      }
    }

    /// <summary>"レンジ出力ポート"ビューのLostFocus時に実行される処理を返す</summary>
    public XamlNummericEditorLostFocus TextUseSignalLostFocus
    {
      get
      {
        return new XamlNummericEditorLostFocus(textBoxUseSignal_LostFocus);
      }
    }
    
    /// <summary>"デジタル出力信号数"ビューのLostFocus時に実行される処理を返す</summary>
    internal XamlNummericEditorLostFocus TextDigitOutPortLostFocus
    {
      get
      {
        // Used only by the digital finish command in this class, which calls the delegate
        // directly.
        return new XamlNummericEditorLostFocus(textBoxDigitOutPort_LostFocus);
      }
    }
    #endregion
    #region Commandのプロパティ

    /// <summary>"軸無し"ボタン用コマンド</summary>
    public DelegateCommand<string> BtNoAxisCommand
    {
      get
      {
        return m_btNoAxisCommand;
      }
    }

    /// <summary>"出力データ種別"ボタン用コマンド</summary>
    public DelegateCommand<string> BtTypeOutDataCommand
    {
      get
      {
        return m_btTypeOutDataCommand;
      }
    }

    /// <summary>"デジタル出力信号数"ボタン用コマンドのプロパティ</summary>
    public DelegateCommand BtDigitOutPortCommand
    {
      get
      {
        return m_btDigitOutPortCommand;
      }
    }

    /// <summary>"レンジ出力ポート"ボタン用コマンドのプロパティ</summary>
    public DelegateCommand BtRangeOutPortCommand
    {
      get
      {
        return m_btRangeOutPortCommand;
      }
    }

    /// <summary>"戻る"ボタン用コマンドのプロパティ</summary>
    public DelegateCommand BtBackCommand
    {
      get
      {
        return m_btBackCommand;
      }
    }

    /// <summary>"閉じる"ボタン用コマンドのプロパティ</summary>
    public DelegateCommand BtCloseCommand
    {
      get
      {
        return m_btCloseCommand;
      }
    }

    #endregion
    #region イベントの実装
    /// <summary>
    /// 軸無し [ボタンが押された時に呼ばれるイベント]
    /// </summary>
    private void ButtonNoAxisCommand(string value)
    {
      // The axis value is stored as given, and the wizard always moves on to the output data type
      // page.
      m_propertyDataManagement.NoAxis = value;
      // 出力データ設定の[出力データ種別]へ移動
      base.TransitePage(Properties.Resources.TypeOutDataIdentifier);
    }

    /// <summary>
    /// 出力データ種別 [ボタンが押された時に呼ばれるイベント]
    /// </summary>
    private void ButtonTypeOutDataCommand(string value)
    {
      // プロパティデータ管理へ値を設定
      m_propertyDataManagement.TypeOutData = value;

      // レンジ出力
      if (Convert.ToInt32(value).Equals(0))
      {
        // 最終Noの再計算
        EndRangeOutPortToUseSignal(EndRangeOutPort);
        // Before the range page opens, UseSignal is rebuilt from the end number last shown so the
        // two agree. The digital branch skips this step, since EndRangeOutPortToUseSignal returns
        // early for any type other than 0. A null value converts to 0 and takes this range branch.
        CalcEndNoOutPort();
        // ViewへUriを渡す
        base.TransitePage(Resources.RangeOutPortIdentifier);
      }
      else
      {
        // 最終Noの再計算
        CalcEndNoOutPort();
        // ViewへUriを渡す
        base.TransitePage(Resources.DigitOutPortIdentifier);
      }
    }

    /// <summary>
    /// デジタル出力ポート [ボタンが押された時に呼ばれるイベント]
    /// </summary>
    private void ButtonDigitOutPortCommand()
    {
      // Checks the start number first and then the port count, showing only the first non-empty
      // message. The window closes through the navigation service only when both checks return
      // empty.
      string retMsg = this.TextStartNoOutPortLostFocus();
      if (retMsg != string.Empty)
      {
        MessageBox.Show(retMsg, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
      }
      else
      {
        retMsg = this.TextDigitOutPortLostFocus();
        if (retMsg != string.Empty)
        {
          MessageBox.Show(retMsg, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
        }
        else
        {
          // 正しい値の場合ウインドウを閉じる
          m_navigationService.Navigate(Fenrorex.Sel.Property.Behavior.WindowCloseBehavior.WindowClose, true);
        }
      }
    }

    /// <summary>
    /// レンジ出力ポート [ボタンが押された時に呼ばれるイベント]
    /// </summary>
    private void ButtonRangeOutPortCommand()
    {
      // Same order as the digital finish, but the second check is on the signal count. The private
      // methods are called directly rather than through the delegate properties.
      string retMsg = this.textBoxStartNoOutPort_LostFocus();
      if (retMsg != string.Empty)
      {
        MessageBox.Show(retMsg, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
      }
      else
      {
        retMsg = this.textBoxUseSignal_LostFocus();
        if (retMsg != string.Empty)
        {
          MessageBox.Show(retMsg, Fenrorex.Sel.Property.Properties.Resources.CaptionErrorDialog);
        }
        else
        {
          // 正しい値の場合ウインドウを閉じる
          m_navigationService.Navigate(Fenrorex.Sel.Property.Behavior.WindowCloseBehavior.WindowClose, true);
        }
      }
    }

    #endregion イベントの実装
    #region 出力ポート設定画面ビューモデルのメソッド

    /// <summary>
    /// 遷移先ページ設定
    /// </summary>
    private void GeneratePageList()
    {
      // Builds four pages keyed by resource identifiers. Dictionary.Add throws on a repeated key,
      // so the identifiers must differ. The axis and type pages show a Next button and the two
      // output pages show a Finish button.
      m_pageData = new Dictionary<string, PageData>();
      m_pageData.Add(Resources.NoAxisIdentifier001
                  , new PageData(
                    new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/NoAxis.xaml", UriKind.Relative)
                    , Resources.NoAxisExplanation_OUTD
                    , Resources.ButtonNext
                    , 0, 0
                  ));
      m_pageData.Add(Resources.TypeOutDataIdentifier
                  , new PageData(
                    new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/TypeOutData.xaml", UriKind.Relative)
                    , Resources.TypeOutDataExplanation_OUTD
                    , Resources.ButtonNext
                    , 0, 0
                  ));

      m_pageData.Add(Resources.DigitOutPortIdentifier
                  , new PageData(
                    new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/DigitOutPort.xaml", UriKind.Relative)
                    , Resources.DigitOutPortExplanation_Common
                    , Resources.ButtonFinish
                    , 0, 0
                  ));
      m_pageData.Add(Resources.RangeOutPortIdentifier
                  , new PageData(
                    new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/RangeOutPort.xaml", UriKind.Relative)
                    , Resources.UseSignalExplanation_OUTD
                    , Resources.ButtonFinish
                    , 0, 0
                  ));
    }

    /// <summary>
    /// "先頭Noの出力ポート"ビューのLostFocus時に呼ばれるメソッド
    /// </summary>
    private string textBoxStartNoOutPort_LostFocus()
    {
      string retMsg = string.Empty;

      // The check receives null. An empty return means the start number is valid.
      retMsg = m_propertyDataManagement.CheckStartOutPortFlag(null);

      return retMsg;
    }
    #region DigitOutPortのViewModel処理用Subメソッド

    /// <summary>"デジタル出力数"ビューのLostFocus時に呼ばれるメソッド</summary>
    private string textBoxDigitOutPort_LostFocus()
    {
      string retMsg = string.Empty;
      // An empty return means the selected port count is valid.
      retMsg = m_propertyDataManagement.CheckDigitOutPort(null);
      return retMsg;
    }
    #endregion DigitOutPortのViewModel処理用Subメソッド
    
    /// <summary>"レンジ出力ポート"ビューのLostFocus時に呼ばれるメソッド</summary>
    private string textBoxUseSignal_LostFocus()
    {
      string retMsg = string.Empty;
      // An empty return means the signal count is valid.
      retMsg = m_propertyDataManagement.CheckUseSignal(null);
      return retMsg;
    }


    #endregion 出力ポート設定画面ビューモデルのメソッド
    #region 末尾Noの処理

    /// <summary>
    /// 末尾Noの出力ポートから使用信号数を再計算する処理
    /// </summary>
    private void EndRangeOutPortToUseSignal(string endRangeOutPort)
    {
      //レンジ出力であるかをチェックする
      if (!Convert.ToInt32(m_propertyDataManagement.TypeOutData).Equals(0))
      {
        // Only range output (type 0) derives a count; other types return here and leave UseSignal
        // unchanged. For range output the count is end minus start plus one, so end 13 with start
        // 10 gives 4. Any result of 0 or less becomes "1".
        return;
      }
      //先頭出力ポートが空文字ならば、使用信号数の値に空文字を設定し処理を抜ける
      if (string.IsNullOrEmpty(m_propertyDataManagement.NoStartOutPort))
      {
        // With no start number the count is cleared too, so CalcEndNoOutPort later sees an empty
        // start and writes 0.
        m_propertyDataManagement.UseSignal = string.Empty;
        return;
      }
      //末尾Noの値がないのであれば
      if (string.IsNullOrEmpty(endRangeOutPort))
      {
        //使用信号の値が空文字ならば、使用信号の値に１を設定する　※既に使用信号に値が入っている場合は何もしない
        if (string.IsNullOrEmpty(m_propertyDataManagement.UseSignal))
        {
          // A missing end number keeps any count already entered and only fills in "1" when none
          // exists.
          m_propertyDataManagement.UseSignal = "1";
        }
        return;
      }
      //両方に値が設定されていれば引き算をする
      int endRangeOutPortToUseSignal = Convert.ToInt32(endRangeOutPort) - Convert.ToInt32(m_propertyDataManagement.NoStartOutPort) + 1;
      //計算結果の値が０より大きいかどうか
      if (endRangeOutPortToUseSignal > 0)
      {
        //計算結果を使用信号へ入れる
        m_propertyDataManagement.UseSignal = Convert.ToString(endRangeOutPortToUseSignal);
      }
      else
      {
        //１を使用信号の値へ入れる
        m_propertyDataManagement.UseSignal = "1";
      }
    }

    /// <summary>
    /// 先頭No、デジタルポート数から最終Noを計算
    /// </summary>
    private void CalcEndNoOutPort()
    {
      int value;

      // 先頭Noが入力されているか
      if (string.IsNullOrEmpty(m_propertyDataManagement.NoStartOutPort))
      {
        // Without a start number, the range end shows 0 even in digital mode. The digital end and
        // the field bus allocation keep their previous values.
        value = 0;
        SetProperty(ref m_endRangeOutPort, Convert.ToString(value), "EndRangeOutPort");
        return;
      }

      // 選択されているのがレンジ出力
      if (Convert.ToInt32(m_propertyDataManagement.TypeOutData).Equals(0))
      {
        // The range end is start plus count minus one, so start 10 with UseSignal 4 gives 13. An
        // empty count makes the end equal to the start.
        if (!string.IsNullOrEmpty(m_propertyDataManagement.UseSignal))
        {
          value = Convert.ToInt32(m_propertyDataManagement.NoStartOutPort) + Convert.ToInt32(m_propertyDataManagement.UseSignal) - 1;
        }
        else
        {
          value = Convert.ToInt32(m_propertyDataManagement.NoStartOutPort);
        }
        // 最終Noを設定
        SetProperty(ref m_endRangeOutPort, Convert.ToString(value), "EndRangeOutPort");
        // 出力状態の割り当てUpDate
        this.m_stateOutPortAllocation.UpDateStateFieldBus(m_propertyDataManagement.NoStartOutPort, m_endRangeOutPort);
      }
      else
      {
        // DigitOutPort selects a list entry, and that entry is multiplied by four. With start 10
        // and an entry of "3", the end is 10+3*4-1=21. A non-numeric entry makes Convert throw
        // FormatException, and an index outside the list makes the indexer throw.
        value = Convert.ToInt32(m_propertyDataManagement.NoStartOutPort)
              + Convert.ToInt32(m_digitOutPortList[Convert.ToInt32(m_propertyDataManagement.DigitOutPort)]) * 4 - 1;
        // 最終Noを設定
        SetProperty(ref m_endDigitOutPort, Convert.ToString(value), "EndDigitOutPort");
        // 出力状態の割り当てUpDate
        this.m_stateOutPortAllocation.UpDateStateFieldBus(m_propertyDataManagement.NoStartOutPort, m_endDigitOutPort);
      }
    }
    #endregion 末尾Noの処理
  }
}
