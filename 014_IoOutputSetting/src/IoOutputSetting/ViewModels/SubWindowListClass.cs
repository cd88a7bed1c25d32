/*
 * Builds the monitor list of a sub-window from the parent window's monitor settings and refreshes
 * each row's value text from the controller. SetMonitorData turns up to nine configured settings
 * into list items, expanding a power-supply setting into one item per unit. It must run before
 * UpdateListData, which walks the resulting Data on a worker task. Each item carries its own radix
 * choice list, and the chosen index decides how the raw 16- or 32-bit reading is formatted into
 * PortStatus. The SelectedSymbol flag only passes its new value on to subscribers through two
 * events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using IoOutputSetting.Common;
using IoOutputSetting.Models;

namespace IoOutputSetting.ViewModels
{
    /// <summary>
    /// One row of the sub-window list. Each setter except the one for MonitorRadixItems raises a
    /// change notification under the property's name, so bound cells refresh.
    /// </summary>
    public class SubWindowListItemsClass : BindableBase
    {
        MainModelClass MainModel;

        public SubWindowListItemsClass(MainModelClass model)
        {
            MainModel = model;
        }

        private string _portNumber;
        public string PortNumber
        {
            get { return _portNumber; }
            set { _portNumber = value; OnPropertyChanged("PortNumber"); }
        }
        private string _symbol;
        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; OnPropertyChanged("Symbol"); }
        }
        private string _monitorFunction;
        public string MonitorFunction
        {
            get { return _monitorFunction; }
            set { _monitorFunction = value; OnPropertyChanged("MonitorFunction"); }
        }
        private string _axisNumber;
        public string AxisNumber
        {
            get { return _axisNumber; }
            set { _axisNumber = value; OnPropertyChanged("AxisNumber"); }
        }
        private string _monitorType;
        public string MonitorType
        {
            get { return _monitorType; }
            set { _monitorType = value; OnPropertyChanged("MonitorType"); }
        }
        private string _dataSize;
        /// <summary>
        /// Holds one of the two word-size resource strings. UpdateListData compares it with
        /// RES_STR_2WORD to choose a 32-bit or 16-bit read.
        /// </summary>
        public string DataSize
        {
            get { return _dataSize; }
            set { _dataSize = value; OnPropertyChanged("DataSize"); }
        }
        /// <summary>
        /// Radix choices for this row. Rows produced from a single power-supply setting share the
        /// same list instance.
        /// </summary>
        public List<ItemsComboBoxClass> MonitorRadixItems { get; set; }
        private int _selectedMonitorRadixIndex;
        /// <summary>
        /// Index into MonitorRadixItems. UpdateListData casts it straight to SubWindowRadix, so the
        /// item at position n is formatted by the enum member whose value is n.
        /// </summary>
        public int SelectedMonitorRadix
        {
            get { return _selectedMonitorRadixIndex; }
            set { _selectedMonitorRadixIndex = value; OnPropertyChanged("SelectedMonitorRadix"); }
        }

        private string _portStatus;
        /// <summary>
        /// Formatted reading written by UpdateListData. It stays empty until a refresh succeeds for
        /// this row.
        /// </summary>
        public string PortStatus
        {
            get { return _portStatus; }
            set { _portStatus = value; OnPropertyChanged("PortStatus"); }
        }
    }

    public class SubWindowListClass : BindableBase
    {
        private MainModelClass MainModel { get; set; }
        /// <summary>
        /// Parent window's monitor settings. SetMonitorData reads its first nine Data rows by
        /// index, so it must hold at least nine.
        /// </summary>
        private MonitorListClass MonitorList { get; set; }
        public ObservableCollection<SubWindowListItemsClass> Data { get; set; } = new ObservableCollection<SubWindowListItemsClass>();

        private bool _selectedSymbol;
        /// <summary>
        /// Starts as the invariant culture and is replaced in the constructor. Its Name decides
        /// whether decimal readings get digit grouping.
        /// </summary>
        private CultureInfo CultureData { get; set; } = new CultureInfo("");

        public SubWindowListClass(MainModelClass model, MonitorListClass list)
        {
            MainModel = model;
            MonitorList = list;

            // The UI culture is captured here, once. Later changes to the thread's UI culture do
            // not affect formatting.
            CultureData = Thread.CurrentThread.CurrentUICulture;
        }
        /// <summary>
        /// Every assignment fires the enable or disable event, even when the value has not changed.
        /// The event fires before the field is stored, so handlers still see the old value through
        /// the getter.
        /// </summary>
        public bool SelectedSymbol
        {
            get { return _selectedSymbol; }
            set
            {
                if (value == true)
                {
                    if (Callback_SetSymbolColumEnable != null)
                    {
                        Callback_SetSymbolColumEnable(this, EventArgs.Empty);
                    }
                }
                else
                {
                    if(Callback_SetSymbolColumDisable != null)
                    {
                        Callback_SetSymbolColumDisable(this, EventArgs.Empty);
                    }
                }
                _selectedSymbol = value; OnPropertyChanged("SelectedSymbol");
            }
        }

        /// <summary>
        /// シンボル名を含むチェックボックスを非表示する
        /// </summary>
        public event EventHandler Callback_SetSymbolColumDisable;
        /// <summary>
        /// シンボル名を含むチェックボックスを表示する
        /// </summary>
        public event EventHandler Callback_SetSymbolColumEnable;

        /// <summary>
        /// 親ウィンドウのモニター設定項目からポート番号、
        /// 機能、コントロール軸番号をセットする
        /// </summary>
        public void SetMonitorData()
        {
            // Rebuilds the list from scratch. Settings are taken in order and the first incomplete
            // one ends the list, so later settings are ignored even when they are filled in.
            Data.Clear();
            for (int i = 0; i < 9; i++)
            {
                string port = MonitorList.Data[i].PortNumber;
                string symbol = "";
                string function = "";
                // An empty port means the setting is unused. Any other text must parse as an
                // integer or int.Parse throws.
                if (port != "")
                {
                    symbol = MainModel.PortSymbolNameData.GetOutputPortSymbol(int.Parse(port));
                }
                // A negative index means no function was chosen. It leaves function empty, which
                // stops the loop below.
                if (MonitorList.Data[i].SelectedFunction >= 0)
                {
                    function = MonitorList.Data[i].FunctionItems[MonitorList.Data[i].SelectedFunction].Value;
                }
                string axis = "";
                // Functions at or above PowerSupplyUnitAll in the enum are the power-supply ones.
                // They get a common-axis label instead of a chosen axis, so their axis selection
                // is ignored.
                if (MonitorList.Data[i].SelectedFunction >= (int)Common.Enum.MonitorFunction.PowerSupplyUnitAll)
                {
                    axis = Properties.Resources.RES_STR_AXIS_COMMON;
                }
                else if (MonitorList.Data[i].SelectedAxis >= 0)
                {
                    axis = MonitorList.Data[i].AxisItems[MonitorList.Data[i].SelectedAxis].Value;
                }
                // Derived from the function index alone. It decides both the radix choices offered
                // and the read width used later.
                string DataSize = GetDataSizeString(MonitorList.Data[i].SelectedFunction);

                if (port == "" || function == "" || axis == "" || DataSize == "")
                {
                    // Rows are not skipped: one gap truncates the rest of the list.
                    break;	// 設定データが無くなったので抜ける
                }

                // モニタ番号リスト作成
                List<ItemsComboBoxClass> MonitorRadixItems = new List<ItemsComboBoxClass>();
                // Two-word rows get items 0 and 1, other rows get items 2 and 3, then items 4 to 6
                // are appended. Every row therefore has five choices, and index 0 is always the
                // first of the size-specific pair.
                if (DataSize == Properties.Resources.RES_STR_2WORD)
                {
                    MonitorRadixItems.Add(new ItemsComboBoxClass() { Value = Properties.Resources.RES_STR_MONWIN_ITEM_0 });
                    MonitorRadixItems.Add(new ItemsComboBoxClass() { Value = Properties.Resources.RES_STR_MONWIN_ITEM_1 });
                }
                else
                {
                    MonitorRadixItems.Add(new ItemsComboBoxClass() { Value = Properties.Resources.RES_STR_MONWIN_ITEM_2 });
                    MonitorRadixItems.Add(new ItemsComboBoxClass() { Value = Properties.Resources.RES_STR_MONWIN_ITEM_3 });
                }
                MonitorRadixItems.Add(new ItemsComboBoxClass() { Value = Properties.Resources.RES_STR_MONWIN_ITEM_4 });
                MonitorRadixItems.Add(new ItemsComboBoxClass() { Value = Properties.Resources.RES_STR_MONWIN_ITEM_5 });
                MonitorRadixItems.Add(new ItemsComboBoxClass() { Value = Properties.Resources.RES_STR_MONWIN_ITEM_6 });

                if (MonitorList.Data[i].SelectedFunction >= (int)Common.Enum.MonitorFunction.PowerSupplyUnitAll)
                {
                    // For power-supply functions, the label is swapped for a format string whose
                    // placeholder receives the unit number below.
                    switch (MonitorList.Data[i].SelectedFunction)
                    {
                        case (int)Common.Enum.MonitorFunction.PowerSupplyUnitAll:
                            function = Properties.Resources.RES_STR_POW_UNIT_ITEM_1;
                            break;
                        case (int)Common.Enum.MonitorFunction.PowerSupplyUnit1:
                            function = Properties.Resources.RES_STR_POW_UNIT_ITEM_2;
                            break;
                        case (int)Common.Enum.MonitorFunction.PowerSupplyUnit2:
                            function = Properties.Resources.RES_STR_POW_UNIT_ITEM_3;
                            break;
                        case (int)Common.Enum.MonitorFunction.PowerSupplyUnit3:
                            function = Properties.Resources.RES_STR_POW_UNIT_ITEM_4;
                            break;
                        case (int)Common.Enum.MonitorFunction.PowerSupplyUnit4:
                            function = Properties.Resources.RES_STR_POW_UNIT_ITEM_5;
                            break;
                        case (int)Common.Enum.MonitorFunction.PowerSupplyUnit5:
                            function = Properties.Resources.RES_STR_POW_UNIT_ITEM_6;
                            break;
                        case (int)Common.Enum.MonitorFunction.PowerSupplyUnit6:
                            function = Properties.Resources.RES_STR_POW_UNIT_ITEM_7;
                            break;
                    }
                    // 台数を取得
                    int units = this.MainModel.PowerSupplyUnits;
                    // ポート番号
                    int i_port = int.Parse(port);
                    // 電源ユニット台数を展開する
                    for (int unit = 1; unit < units + 1; unit++)
                    {
                        // シンボル名を取り直す
                        symbol = MainModel.PortSymbolNameData.GetOutputPortSymbol(i_port);

                        // For example, port "500" with PowerSupplyUnits = 3 yields rows for ports
                        // 500, 516 and 532, labelled with units 1, 2 and 3. With zero units, the
                        // setting adds no row at all. The symbol is looked up again for each
                        // stepped port.
                        Data.Add(new SubWindowListItemsClass(MainModel)
                        {
                            PortNumber = i_port.ToString(),
                            Symbol = symbol,
                            MonitorFunction = string.Format(function, unit.ToString()),
                            AxisNumber = axis,
                            DataSize = DataSize,
                            MonitorRadixItems = MonitorRadixItems,
                            SelectedMonitorRadix = 0,
                            PortStatus = "",
                        });
                        // ポートは１６増やしておく
                        i_port = i_port + 16;
                    }
                }
                else
                {
                    // Ordinary functions add exactly one row, using the port text as entered.
                    Data.Add(new SubWindowListItemsClass(MainModel)
                    {
                        PortNumber = port,
                        Symbol = symbol,
                        MonitorFunction = function,
                        AxisNumber = axis,
                        DataSize = DataSize,
                        MonitorRadixItems = MonitorRadixItems,
                        SelectedMonitorRadix = 0,
                        PortStatus = "",
                    });

                }

            }

        }

        /// <summary>
        /// 得られたインデックスからモニタ機能文字列を得る
        /// </summary>
        private string GetMonitorFunctionString(int index)
        {
            // Maps a MonitorFunction index to its label. An index with no case returns the empty
            // string.
            String strData = "";
            switch (index)
            {
                case (int)Common.Enum.MonitorFunction.FeedbackPosition://フィードバック位置
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_01;
                    break;
                case (int)Common.Enum.MonitorFunction.CommandPosition://指令位置
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_02;
                    break;
                case (int)Common.Enum.MonitorFunction.PositionError://位置偏差
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_03;
                    break;
                case (int)Common.Enum.MonitorFunction.PositonDifference://ポジション差
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_04;
                    break;
                case (int)Common.Enum.MonitorFunction.MachinePosition://機械位置
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_05;
                    break;
                case (int)Common.Enum.MonitorFunction.PositionErrorAmplitude: //位置偏差振幅
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_06;
                    break;
                case (int)Common.Enum.MonitorFunction.FeedbackPosition2://フィードバック位置2
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_07;
                    break;
                case (int)Common.Enum.MonitorFunction.FollowUpLatentError://追従遅れ量
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_08;
                    break;
                case (int)Common.Enum.MonitorFunction.ExternalFeedbackPositionerror://外部フィードバック位置差
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_09;
                    break;
                case (int)Common.Enum.MonitorFunction.ForwardForce://順推力指令
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_10;
                    break;
                case (int)Common.Enum.MonitorFunction.FrictionTorque://摩擦トルク
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_11;
                    break;
                case (int)Common.Enum.MonitorFunction.MotorSpeed://モータ速度
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_12;
                    break;
                case (int)Common.Enum.MonitorFunction.FeedbackSpeed://フィードバック速度
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_13;
                    break;
                case (int)Common.Enum.MonitorFunction.SpeedCommand://速度指令
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_14;
                    break;
                case (int)Common.Enum.MonitorFunction.WideTrackingContorlSpeed://広帯域追従制御速度
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_15;
                    break;
                case (int)Common.Enum.MonitorFunction.SpeedError://速度偏差
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_16;
                    break;
                case (int)Common.Enum.MonitorFunction.SpeedErrorAmplitude://速度偏差振幅
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_17;
                    break;
                case (int)Common.Enum.MonitorFunction.FilterForwardForceCommand://フィルタ後順推力指令
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_18;
                    break;
                case (int)Common.Enum.MonitorFunction.ReverseforceCommand://逆推力指令
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_19;
                    break;
                case (int)Common.Enum.MonitorFunction.CurrentCommand:
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_20;
                    break;
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnitAll://電源ユニット全体電力
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_21;
                    break;
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit1://電源ユニット1
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_22;
                    break;
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit2://電源ユニット2
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_23;
                    break;
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit3://電源ユニット3
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_24;
                    break;
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit4://電源ユニット4
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_25;
                    break;
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit5://電源ユニット5
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_26;
                    break;
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit6://電源ユニット6
                    strData = Properties.Resources.RES_STR_MONITOR_ITEM_27;
                    break;
            }
            return strData;
        }

        /// <summary>
        /// 得られたインデックスからデータサイズ文字列を得る
        /// </summary>
        private string GetDataSizeString(int index)
        {
            // Starts as one word. Only the six position, speed and reverse-force cases switch to
            // two words. The other listed cases fall through to default and keep one word, as does
            // any unlisted index.
            string strData = Properties.Resources.RES_STR_1WORD;
            switch (index)
            {
                case (int)Common.Enum.MonitorFunction.FeedbackPosition://フィードバック位置
                case (int)Common.Enum.MonitorFunction.CommandPosition://指令位置
                case (int)Common.Enum.MonitorFunction.PositionError://位置偏差
                case (int)Common.Enum.MonitorFunction.MotorSpeed://モータ速度
                case (int)Common.Enum.MonitorFunction.SpeedCommand://速度指令
                case (int)Common.Enum.MonitorFunction.ReverseforceCommand://逆推力指令
                    strData = Properties.Resources.RES_STR_2WORD;
                    break;
                case (int)Common.Enum.MonitorFunction.CurrentCommand:
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnitAll://電源ユニット全体電力
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit1://電源ユニット1
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit2://電源ユニット2
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit3://電源ユニット3
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit4://電源ユニット4
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit5://電源ユニット5
                case (int)Common.Enum.MonitorFunction.PowerSupplyUnit6://電源ユニット6
                default:
                    break;
            }
            return strData;
        }

        /// <summary>
        /// Runs the refresh on a thread-pool task and returns that task. Data is read and
        /// PortStatus is written from the worker thread. The result is false as soon as one read
        /// fails and true only after every row has been read.
        /// </summary>
        public Task<bool> UpdateListData()
        {
            // 非同期で実行
            var task = Task.Run(() =>
            {
                // データを読み込んで書き込む
                for (int i = 0; i < Data.Count; i++)
                {
                    string datasize = Data[i].DataSize;
                    bool Is32BitData = false;
                    int datalen = 16;
                    uint uidata = 0;
                    // Two-word rows are read as 32 bits and all other rows as 16 bits.
                    if (datasize == Properties.Resources.RES_STR_2WORD)
                    {
                        Is32BitData = true;
                        datalen = 32;
                    }
                    // The port text is parsed again for each read, so it must still be numeric
                    // when the refresh runs.
                    int data = 0;
                    // 実データを読み込む

                    if (!this.MainModel.GetMonitorDataFromController(int.Parse(Data[i].PortNumber), datalen, ref uidata)) 
                    {
                        // Aborts the whole pass. Rows earlier in the list keep their new text, and
                        // later rows keep whatever they showed before.
                        return false;
                    }

                    // Unchecked reinterpretation of the bits. A 32-bit reading of 0xFFFFFFFF
                    // becomes -1 here, and the signed and unsigned cases below each recover the
                    // form they need.
                    data = (int)uidata;
                    // 表示形式のインデックスを取得
                    Common.Enum.SubWindowRadix radix = (Common.Enum.SubWindowRadix)Data[i].SelectedMonitorRadix;
                    // Any radix value without a named case below uses the default branch.
                    string s_value = "";
                    // 表示用文字列作り
                    switch (radix)
                    {
                        case Common.Enum.SubWindowRadix.BinaryNumberLeft://(0) ２進数(0左ｼﾌﾄ)
                            // For a negative int, Convert.ToString yields all 32 bits in two's
                            // complement. PadLeft followed by Substring fixes the width, and if
                            // the text is longer than that, only its leftmost characters are kept.
                            s_value = System.Convert.ToString(data, 2);

                            if (Is32BitData)
                            {   // 32bit
                                s_value = s_value.PadLeft(32, '0');
                                s_value = s_value.Substring(0, 32);
                            }
                            else
                            {   // 16bit
                                s_value = s_value.PadLeft(16, '0');
                                s_value = s_value.Substring(0, 16); ;
                            }
                            // 反転
                            s_value = string.Concat(s_value.Reverse());
                            // スペースを埋め込む
                            for (int j = 4; j < s_value.Length; j += 5)
                            {
                                // Worked example with the 16-bit value 5: "101" pads to
                                // "0000000000000101" and reverses to "1010000000000000". Spaces
                                // inserted at 4, 9 and 14 then give "1010 0000 0000 0000". The
                                // step of 5 allows for each space already inserted.
                                s_value = s_value.Insert(j, " ");
                            }
                            break;
                        case Common.Enum.SubWindowRadix.DecimalNumber:// (1) 10進数（0左ｼﾌﾄ)
                            // Read back as unsigned, so a 32-bit reading of 0xFFFFFFFF shows as
                            // 4294967295 rather than -1.
                            uint u_data = (uint)data;
                            // Only these three UI cultures get the grouped pattern, which turns
                            // 1234567 into "1,234,567". Any other culture gets plain digits.
                            if (CultureData.Name == "ja-JP" || CultureData.Name == "en-US" || CultureData.Name == "zh-CN")
                            {
                                // カンマ区切り
                                s_value = String.Format("{0:#,0}", u_data); //0は数値。
                            }
                            else
                            {
                                // カンマ区切りなし
                                s_value = System.Convert.ToString((long)u_data, 10);
                            }
                            break;
                        case Common.Enum.SubWindowRadix.DecimalCode://(2) 10進数（ｺｰﾄﾞ)
                            // The signed view of the reading. A 32-bit 0xFFFFFFFF shows as -1.
                            if (CultureData.Name == "ja-JP" || CultureData.Name == "en-US" || CultureData.Name == "zh-CN")
                            {
                                // カンマ区切り
                                if (Is32BitData)
                                {
                                    s_value = String.Format("{0:#,0}", data);
                                }
                                else
                                {
                                    // A 16-bit reading is reinterpreted through Int16, so 65535
                                    // shows as -1 and 32768 as -32768.
                                    Int16 sdata = (Int16)data;
                                    s_value = String.Format("{0:#,0}", sdata); //0は数値。
                                }
                            }
                            else
                            {
                                // カンマ区切りなし
                                if (Is32BitData)
                                {
                                    s_value = System.Convert.ToString(data, 10);
                                }
                                else
                                {
                                    Int16 sdata = (Int16)data;
                                    s_value = System.Convert.ToString(sdata, 10);
                                }
                            }
                            break;
                        case Common.Enum.SubWindowRadix.Hexadecimal://(３) 16進数
                            // Lowercase hex digits. For 32 bits, 0x12AB gives "12ab", which pads
                            // to "000012ab" and is split as "0000 12ab". For 16 bits, 0x1F gives
                            // "001f".
                            s_value = System.Convert.ToString(data, 16);
                            if (Is32BitData)
                            {   // 32ビットデータの場合は8ケタにする
                                s_value = s_value.PadLeft(8, '0');
                                s_value = s_value.Substring(0, 8);
                                s_value = s_value.Insert(4, " ");
                            }
                            else
                            {
                                // 16ビットデータは4ケタにする
                                s_value = s_value.PadLeft(4, '0');
                                s_value = s_value.Substring(0, 4);
                            }
                            break;
                        default:
                            // Same fixed-width binary as case 0 but without the reversal. For
                            // example, 5 read as 16 bits shows "0000 0000 0000 0101".
                            s_value = System.Convert.ToString(data, 2);
                            if (Is32BitData)
                            {   // 32bit
                                s_value = s_value.PadLeft(32, '0');
                                s_value = s_value.Substring(0, 32);
                            }
                            else
                            {   // 16bit
                                s_value = s_value.PadLeft(16, '0');
                                s_value = s_value.Substring(0, 16);
                            }
                            // スペースを埋め込む
                            for (int j = 4; j < s_value.Length; j += 5)
                            {
                                s_value = s_value.Insert(j, " ");
                            }
                            break;
                    }
                    // モニタ指定ダイアログのListビューの「状態」要素にセットする                        
                    Data[i].PortStatus = s_value;
                }
                // Reached only when every row in Data was read and formatted.
                return true;
            });
            return task;
        }
    }
}
