/*
 * Runs a step-by-step wizard that sets the INPS input properties, showing one XAML page at a time
 * through the shared navigation service. The constructor builds the page table once. Each button
 * command then validates or stores its field in m_propertyDataManagement and calls TransitePage
 * with the next page key. The pages run in this order: input type, then either range or bit
 * selection, data type, origin position and axis number, after which the dialog is closed.
 * EndRangeInPortToUseSignal and CalcEndNoInPort keep the start, end and bit-count values
 * consistent. Each recalculation made with a non-empty start pushes the resulting start/end span
 * into m_stateInPortAllocation, so the field-bus allocation view follows the edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.SubDialog;
using Prism.Commands;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// INPS装置パラメータ設定画面ViewModel
    /// </summary>
    internal class INPSViewModel : BaseViewModel
    {
        #region フィールド
        /// <summary>
        /// データ管理
        /// </summary>
        private INPSPropertyDataManagement m_propertyDataManagement = null;

        /// <summary>
        /// INPSの割り付け画面の制御クラス
        /// </summary>
        private StateInOutFlagAllocation m_stateInPortAllocation = null;

        /// <summary>
        /// 入力型選択
        /// </summary>
        private ReadOnlyCollection<string> m_digitInPortList = null;

        /// <summary>
        /// 入力データタイプ設定用コマンド
        /// </summary>
        private DelegateCommand<string> m_btTypeInDataCommand = null;

        /// <summary>
        /// ビット選択設定ボタン押下コマンド
        /// </summary>
        private DelegateCommand m_btDigitInPortCommand = null;

        /// <summary>
        /// 範囲選択設定ボタン押下コマンド
        /// </summary>
        private DelegateCommand m_btRangeInPortCommand = null;

        /// <summary>
        /// 入力データタイプ設定ボタン押下コマンド
        /// </summary>
        private DelegateCommand<string> m_btDecimalInPortCommand = null;

        /// <summary>
        /// 原点位置設定設定ボタン押下コマンド
        /// </summary>
        private DelegateCommand m_btNoPositionCommand = null;

        /// <summary>
        /// 軸番号設定設定ボタン押下コマンド
        /// </summary>
        private DelegateCommand<string> m_btNoInAxisCommand = null;

        /// <summary>
        /// 戻る設定ボタン押下コマンド
        /// </summary>
        private DelegateCommand m_btBackCommand = null;

        /// <summary>
        /// ウィンドウクローズ設定ボタン押下コマンド
        /// </summary>
        private DelegateCommand m_btCloseCommand = null;

        /// <summary>
        /// 受信レンジ終了
        /// </summary>
        private string m_endRangeInPort;

        /// <summary>
        ///最終ビット
        /// </summary>
        private string m_endDigitInPort;
        #endregion

        #region コンストラクタ・デストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inpsDataManagement">データ管理クラス</param>
        /// <param name="dataManagement">RDSアドレス用データマネージャ</param>
        /// <param name="navigationService">NavigationService</param>
        public INPSViewModel(INPSPropertyDataManagement inpsDataManagement, DataManagement dataManagement, NavigationService navigationService)
            : base(navigationService, Properties.Resources.INPSTitle)
        {
            //INPS割り付け用
            m_stateInPortAllocation = new StateInOutFlagAllocation(dataManagement, StateInOutFlagAllocation.TypeIoFlag.In);

            // The data manager must be assigned before GeneratePageList, which reads the
            // origin-position limits from it. The page table must exist before the first page's
            // URI is handed to the navigation service as its starting Source.
            m_propertyDataManagement = inpsDataManagement;
            GeneratePageList();
            m_navigationService.Source = m_pageData[Properties.Resources.TypeInDataIdentifier].PageUri;

            m_btTypeInDataCommand = new DelegateCommand<string>(this.ButtonTypeInDataCommand);
            m_btDigitInPortCommand = new DelegateCommand(this.ButtonDigitInPortCommand);
            m_btRangeInPortCommand = new DelegateCommand(this.ButtonRangeInPortCommand);
            m_btDecimalInPortCommand = new DelegateCommand<string>(this.ButtonDecimalInPortCommand);
            m_btNoPositionCommand = new DelegateCommand(this.ButtonNoPositionCommand);
            m_btNoInAxisCommand = new DelegateCommand<string>(this.ButtonNoInAxisCommand);
            m_btBackCommand = new DelegateCommand(this.ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(this.ButtonCloseCommand);

            // Copies the manager's bit-selection entries into a read-only list. This must happen
            // before CalcEndNoInPort, because its bit-selection branch indexes into this list.
            var temporaryDigitInPort = new Collection<string>();
            foreach (var value in inpsDataManagement.DigitInPortList) temporaryDigitInPort.Add(value);
            m_digitInPortList = new ReadOnlyCollection<string>(temporaryDigitInPort);

            // Derives the initial end value from whatever the manager holds at construction, so
            // the end field and the allocation view start out in step with the stored data.
            CalcEndNoInPort();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 受信レンジ開始
        /// </summary>
        public string StartInPort
        {
            get { return m_propertyDataManagement.StartInPort; }
            set
            {
                // Order matters here. UseSignal is first recomputed from the end value still
                // shown, combined with the new start. Only then is the end rebuilt as start +
                // UseSignal - 1, so in range mode the end stays put while the count changes.
                // Example: with end 23, a new start of 20 gives UseSignal 4 and end 23 again. A
                // new start of 30 gives 23 - 30 + 1 = -6, which is clamped to 1, so the end moves
                // to 30.
                m_propertyDataManagement.StartInPort = TrimInputIntData(value);
                EndRangeInPortToUseSignal(this.EndRangeInPort);
                CalcEndNoInPort();
                this.RaisePropertyChanged("StartInPort");
            }
        }

        /// <summary>
        /// Bit選択
        /// </summary>
        public string DigitInPort
        {
            get { return m_propertyDataManagement.DigitInPort; }
            // Stores an index into DigitInPortList, not a bit count. CalcEndNoInPort then derives
            // the last bit from the entry at that index.
            set { m_propertyDataManagement.DigitInPort = value; CalcEndNoInPort(); }
        }

        /// <summary>
        /// 受信ビットの範囲終了
        /// </summary>
        public string EndRangeInPort
        {
            get { return Convert.ToString(m_endRangeInPort); }
            // A typed end is not stored directly. It is first turned into UseSignal, and the end
            // is then rebuilt as start + UseSignal - 1. An end below the start therefore snaps
            // back to the start: start 16 with a typed end of 10 gives UseSignal 1 and end 16.
            set { EndRangeInPortToUseSignal(value); CalcEndNoInPort(); }
        }

        /// <summary>
        /// 最終ビット
        /// </summary>
        public string EndDigitInPort
        {
            // Read-only; only CalcEndNoInPort sets it, and only in bit-selection mode.
            get { return m_endDigitInPort; }
        }

        /// <summary>
        /// 原点位置
        /// </summary>
        public string NoPosition
        {
            get { return m_propertyDataManagement.NoPosition; }
            // The text passes through TrimInputIntData before it is stored. The check against the
            // page limits happens later in ButtonNoPositionCommand, not here.
            set { m_propertyDataManagement.NoPosition = TrimInputIntData(value); this.RaisePropertyChanged("NoPosition"); }
        }

        /// <summary>
        /// 入力型選択
        /// </summary>
        public ReadOnlyCollection<string> DigitInPortList { get { return m_digitInPortList; } }

        /// <summary>
        /// 状態入力のFieldBus
        /// </summary>
        public ObservableCollection<StateFieldBus> StateFieldBus
        {
            get
            {
                // This is the allocation helper's own collection, and it is the same helper that
                // CalcEndNoInPort feeds start/end spans through UpDateStateFieldBus.
                return m_stateInPortAllocation.StateFieldBus;
            }
        }
        /// <summary>
        /// 状態入力のFieldBusの選択リスト
        /// </summary>
        public ReadOnlyObservableCollection<string> NameNetWorkIf
        {
            get
            {
                return m_stateInPortAllocation.NameNetWorkIf;
            }
        }

        /// <summary>
        /// 状態入力のFieldBusの選択項目
        /// </summary>
        public int SelectNetWorkIf
        {
            get
            {
                return m_stateInPortAllocation.SelectNetWorkIf;
            }
            set
            {
                // Choosing a network interface is delegated to ChangeUseFieldBusData. The getter
                // reads back whatever index the helper holds afterwards.
                m_stateInPortAllocation.ChangeUseFieldBusData(value);
            }
        }
        #endregion

        #region メンバー
        /// <summary>
        /// プロパティ編集中のデータ管理
        /// </summary>
        /// <remarks>子クラスで取得する場合はオーバーライドする想定</remarks>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get { return m_propertyDataManagement; }
        }

        /// <summary>
        /// テキストボックスの強制更新
        /// </summary>
        internal XamlNummericEditorLostFocus TextNoPositionLostFocus
        {
            get
            {
                // Each access wraps a validation method in a new XamlNummericEditorLostFocus
                // delegate. Invoking the delegate returns an error message, where string.Empty
                // means the value passed. The button commands invoke these delegates directly to
                // validate before leaving a page.
                return new XamlNummericEditorLostFocus(this.textBoxNoPosition_LostFocus);
            }
        }

        /// <summary>
        /// 受信レンジ終了
        /// </summary>
        internal XamlNummericEditorLostFocus TextEndInPortLostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(this.textBoxEndInPort_LostFocus);
            }
        }

        /// <summary>
        /// 受信ビットのビット選択
        /// </summary>
        internal XamlNummericEditorLostFocus TextDigitInPortLostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(this.textBoxDigitInPort_LostFocus);
            }
        }

        /// <summary>
        /// 受信レンジ開始
        /// </summary>
        internal XamlNummericEditorLostFocus TextStartInPortLostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(this.textBoxStartInPort_LostFocus);
            }
        }

        /// <summary>
        /// 入力型入力設定ボタン押下コマンド
        /// </summary>
        public DelegateCommand<string> BtTypeInDataCommand
        {
            get { return m_btTypeInDataCommand; }
        }

        /// <summary>
        /// ビット選択設定ボタン押下コマンド
        /// </summary>
        public DelegateCommand BtDigitInPortCommand
        {
            get { return m_btDigitInPortCommand; }
        }

        /// <summary>
        /// 範囲選択設定ボタン押下コマンド
        /// </summary>
        public DelegateCommand BtRangeInPortCommand
        {
            get { return m_btRangeInPortCommand; }
        }

        /// <summary>
        /// 入力データタイプ設定ボタン押下コマンド
        /// </summary>
        public DelegateCommand<string> BtDecimalInPortCommand
        {
            get { return m_btDecimalInPortCommand; }
        }

        /// <summary>
        /// 原点位置設定ボタン押下コマンド
        /// </summary>
        public DelegateCommand BtNoPositionCommand
        {
            get { return m_btNoPositionCommand; }
        }

        /// <summary>
        /// 軸番号設定設定ボタン押下コマンド
        /// </summary>
        public DelegateCommand<string> BtNoInAxisCommand
        {
            get { return m_btNoInAxisCommand; }
        }

        /// <summary>
        /// 戻る設定ボタン押下コマンド
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get { return m_btBackCommand; }
        }

        /// <summary>
        /// ウィンドウクローズ設定ボタン押下コマンド
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get { return m_btCloseCommand; }
        }

        #region 画面遷移
        /// <summary>
        /// 入力型設定ボタンのコマンド
        /// </summary>
        /// <param name="value">入力型識別子</param>
        private void ButtonTypeInDataCommand(string value)
        {
            // The type is stored first because EndRangeInPortToUseSignal and CalcEndNoInPort both
            // branch on TypeInData: "0" selects range mode and any other number selects
            // bit-selection mode. If value does not parse as an integer, Convert.ToInt32 throws
            // after the type has already been stored, and no page change happens.
            m_propertyDataManagement.TypeInData = value;
            //範囲選択の場合
            if (Convert.ToInt32(value).Equals(0) == true)
            {
                // Re-derives UseSignal from the current end, because EndRangeInPortToUseSignal
                // does nothing while a non-range type is stored, so the count may be out of date.
                this.EndRangeInPortToUseSignal(this.EndRangeInPort);
                CalcEndNoInPort();
                this.TransitePage(Properties.Resources.RangeInPortIdentifier);
            }
            else
            {
                // In bit-selection mode only the last bit is recomputed; UseSignal is left as it
                // was.
                CalcEndNoInPort();
                this.TransitePage(Properties.Resources.DigitInPortIdentifier);
            }
        }

        /// <summary>
        /// ビット選択設定の押下コマンド
        /// </summary>
        private void ButtonDigitInPortCommand()
        {
            // The start is checked before the bit selection. The first non-empty message is shown
            // and the page stays put, so the later checks do not run.
            string errorMessage = this.TextStartInPortLostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Properties.Resources.CaptionErrorDialog);
                return;
            }

            errorMessage = this.TextDigitInPortLostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Properties.Resources.CaptionErrorDialog);
                return;
            }
            // Bit selection and range selection both lead to the same data-type page.
            this.TransitePage(Properties.Resources.DecimalInPortIdentifier);
        }

        /// <summary>
        /// 範囲選択設定の押下コマンド
        /// </summary>
        private void ButtonRangeInPortCommand()
        {
            string errorMessage = this.TextStartInPortLostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Properties.Resources.CaptionErrorDialog);
                return;
            }

            // The end field is validated through CheckUseSignal, because the end value itself is
            // only derived from the start and UseSignal.
            errorMessage = this.TextEndInPortLostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Properties.Resources.CaptionErrorDialog);
                return;
            }

            this.TransitePage(Properties.Resources.DecimalInPortIdentifier);
        }

        /// <summary>
        /// BCD/BINデータタイプ設定の押下コマンド
        /// </summary>
        /// <param name="value">データタイプ識別子</param>
        private void ButtonDecimalInPortCommand(string value)
        {
            // The data-type choice is stored without any check, and the wizard moves on to the
            // origin-position page.
            m_propertyDataManagement.DecimalInPort = value;
            this.TransitePage(Properties.Resources.NoPositionIdentifier);
        }

        /// <summary>
        /// 原点位置設定の押下コマンド
        /// </summary>
        private void ButtonNoPositionCommand()
        {
            // Checks the origin position; on an error the message is shown and the wizard stays on
            // this page.
            string errorMessage = this.TextNoPositionLostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Properties.Resources.CaptionErrorDialog);
                return;
            }

            this.TransitePage(Properties.Resources.InNoAxisIdentifier);
        }

        /// <summary>
        /// 軸番号設定ボタンのコマンド
        /// </summary>
        /// <param name="value">軸番号識別子</param>
        private void ButtonNoInAxisCommand(string value)
        {
            // This is the last step. The axis identifier is stored without a check, and instead of
            // another page key the navigation service receives WindowCloseBehavior.WindowClose.
            m_propertyDataManagement.InNoAxis = value;//軸番号保存

            //ダイアログを閉じる
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// ページリストの作成
        /// </summary>
        private void GeneratePageList()
        {
            // The origin-position limits come from the first property entry whose identifier
            // string equals NoPositionIdentifier. First throws InvalidOperationException if the
            // manager has no such entry, and the list is fetched once per limit.
            double noPositionMin = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Properties.Resources.NoPositionIdentifier)).First().PropertyMinValue;
            double noPositionMax = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Properties.Resources.NoPositionIdentifier)).First().PropertyMaxValue;

            // Maps each page identifier to its URI, explanation text, button label and min/max
            // limits. Only the origin-position page carries real limits; the others pass 0, 0.
            // Dictionary.Add throws if two resource identifiers are equal. Only the axis-number
            // page gets the Finish label.
            m_pageData = new Dictionary<string, PageData>();
            m_pageData.Add(Properties.Resources.TypeInDataIdentifier
                , new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeInData.xaml", UriKind.Relative)
                , Properties.Resources.TypeInDataExplanation_INPS, Properties.Resources.ButtonNext, 0, 0));
            m_pageData.Add(Properties.Resources.DigitInPortIdentifier
                , new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DigitInPort.xaml", UriKind.Relative)
                , Properties.Resources.DigitInPortExplanation_Common, Properties.Resources.ButtonNext, 0, 0));
            m_pageData.Add(Properties.Resources.RangeInPortIdentifier
                , new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/RangeInPort.xaml", UriKind.Relative)
                , Properties.Resources.RangeInPortExplanation_Common, Properties.Resources.ButtonNext, 0, 0));
            m_pageData.Add(Properties.Resources.DecimalInPortIdentifier
                , new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DecimalInPort_INPS.xaml", UriKind.Relative)
                , Properties.Resources.DecimalInPortExplanation_Common, Properties.Resources.ButtonNext, 0, 0));
            m_pageData.Add(Properties.Resources.NoPositionIdentifier
                , new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoPosition.xaml", UriKind.Relative)
                , Properties.Resources.NoPositionExplanation_INPS, Properties.Resources.ButtonNext, noPositionMin, noPositionMax));
            m_pageData.Add(Properties.Resources.InNoAxisIdentifier
                , new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoInAxis.xaml", UriKind.Relative)
                , Properties.Resources.InNoAxisExplanation_INPS, Properties.Resources.ButtonFinish, 0, 0));
        }

        #endregion

        #endregion

        #region 関数
        /// <summary>
        /// 受信レンジ終了のLostFocusイベント
        /// </summary>
        private string textBoxEndInPort_LostFocus()
        {
            var errorMessage = string.Empty;
            // Each of these LostFocus methods passes null to the manager's check method and
            // returns that method's message unchanged.
            return m_propertyDataManagement.CheckUseSignal(null);
        }

        /// <summary>
        /// 受信ビット入力のビット選択のLostFocusイベント
        /// </summary>
        private string textBoxDigitInPort_LostFocus()
        {
            var errorMessage = string.Empty;
            return m_propertyDataManagement.CheckDigitInPort(null);
        }

        /// <summary>
        /// 原点位置のLostFocusイベント
        /// </summary>
        private string textBoxNoPosition_LostFocus()
        {
            var errorMessage = string.Empty;
            return m_propertyDataManagement.CheckNoPosition(null);
        }

        /// <summary>
        /// 受信レンジ開始のLostFocusイベント
        /// </summary>
        private string textBoxStartInPort_LostFocus()
        {
            var errorMessage = string.Empty;
            return m_propertyDataManagement.CheckStartInPort(null);
        }

        /// <summary>
        /// 受信レンジ終了のデータ使用入力範囲の算出
        /// </summary>
        private void EndRangeInPortToUseSignal(string endRangeInPort)
        {
            // Only range mode (TypeInData 0) ties UseSignal to the end value. In bit-selection
            // mode UseSignal is left untouched.
            if (!Convert.ToInt32(m_propertyDataManagement.TypeInData).Equals(0))
                return;

            // Without a start no count can be derived, so UseSignal is cleared.
            if (string.IsNullOrEmpty(m_propertyDataManagement.StartInPort))
            {
                m_propertyDataManagement.UseSignal = string.Empty;
                return;
            }

            // An empty end keeps an existing count and defaults a missing one to 1, which means a
            // one-bit range beginning at the start.
            if (string.IsNullOrEmpty(endRangeInPort))
            {
                if (string.IsNullOrEmpty(m_propertyDataManagement.UseSignal))
                    m_propertyDataManagement.UseSignal = "1";
                return;
            }

            // Counts inclusively: start 16 and end 23 give 23 - 16 + 1 = 8. An end at or below
            // start - 1 gives zero or less, which is clamped to 1. Non-numeric text makes
            // Convert.ToInt32 throw FormatException.
            int useSignal = Convert.ToInt32(endRangeInPort) - Convert.ToInt32(m_propertyDataManagement.StartInPort) + 1;
            if (useSignal > 0) m_propertyDataManagement.UseSignal = Convert.ToString(useSignal);
            else m_propertyDataManagement.UseSignal = "1";
        }

        /// <summary>
        /// 受信レンジ終了、ビット入力の最終ビットを再計算
        /// </summary>
        private void CalcEndNoInPort()
        {
            // With no start, the range end shows 0 and nothing is pushed to the allocation helper.
            // EndDigitInPort keeps its last value.
            if (string.IsNullOrEmpty(m_propertyDataManagement.StartInPort))
            {
                SetProperty(ref m_endRangeInPort, Convert.ToString(0), "EndRangeInPort"); return;
            }

            // Range mode computes end = start + UseSignal - 1, so start 16 with UseSignal 8 gives
            // 23. Without a count the end equals the start. The end is written through SetProperty
            // so the view is told when it changes.
            if (Convert.ToInt32(m_propertyDataManagement.TypeInData).Equals(0))
            {
                //データ数最大-1
                if (!string.IsNullOrEmpty(m_propertyDataManagement.UseSignal))
                    SetProperty(ref m_endRangeInPort, Convert.ToString(Convert.ToInt32(m_propertyDataManagement.StartInPort) + Convert.ToInt32(m_propertyDataManagement.UseSignal) - 1), "EndRangeInPort");
                else
                    SetProperty(ref m_endRangeInPort, Convert.ToString(Convert.ToInt32(m_propertyDataManagement.StartInPort)), "EndRangeInPort");
                // Hands the new start/end span to the allocation helper so the field-bus view
                // matches the range.
                m_stateInPortAllocation.UpDateStateFieldBus(m_propertyDataManagement.StartInPort, m_endRangeInPort);
            }
            else
            {
                //データ数-1
                SetProperty(ref m_endDigitInPort, Convert.ToString(Convert.ToInt32(m_propertyDataManagement.StartInPort) + Convert.ToInt32(m_digitInPortList[Convert.ToInt32(m_propertyDataManagement.DigitInPort)]) * 4 - 1), "EndDigitInPort");
                // The last bit was just computed as start + entry * 4 - 1, where DigitInPort
                // indexes DigitInPortList. For example, start 0 with entry "2" gives 0 + 2 * 4 - 1
                // = 7. An index outside the list throws ArgumentOutOfRangeException. The resulting
                // span then goes to the allocation helper, as in range mode.
                m_stateInPortAllocation.UpDateStateFieldBus(m_propertyDataManagement.StartInPort, m_endDigitInPort);
            }
        }
        #endregion
    }
}
