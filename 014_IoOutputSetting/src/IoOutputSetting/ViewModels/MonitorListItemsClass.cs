/*
 * Holds the state of one monitor source-output row and turns each user edit into calls on the main
 * model. The axis, function, port and pack setters first register a new monitor setting through
 * AddMonitorDataSetting when the row has no ListId, then read the setting for ListId, change it
 * and write it back, followed by a screen refresh, a size change or a fill setting request.
 * Registration only happens once both an axis and a function are chosen, with axis index 0 filled
 * in automatically for functions 20 and above. While MainModel.InputDisable is true the setters
 * mostly just store and notify, which lets the list reload rows without writing back. The display
 * properties for heights, colours and read-only state are derived from ComboBoxVisible, IsReadOnly
 * and ErrorEffect.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using IoOutputSetting.Models;
using IoOutputSetting.Properties;

namespace IoOutputSetting.ViewModels
{
    /// <summary>
    /// モニタソース出力のValueViewのアイテム
    /// </summary>
    public class MonitorListItemsClass : BindableBase
    {
        /// <summary>
        /// Row height strings for the view: exactly one of the axis combobox and the text box gets
        /// 22, the other 0.
        /// </summary>
        private const string _visibleHeight = "22";
        private const string _hiddenHeight = "0";
        /// <summary>
        /// _selectedPack mirrors the pack checkbox; it is copied into new registrations and decides
        /// whether axis and function edits request a fill setting.
        /// </summary>
        private bool _selectedPack;
        private System.Windows.Visibility _visibilityPack;
        private bool _isEnabled;
        private bool _isReadOnly;
        private bool _errorEffect;
        private ICommand _monitorDataDeleteCommand;
        private MainModelClass MainModel { get; set; }
        /// <summary>
        /// Index fields start at -1, meaning nothing selected; _listId -1 means no monitor setting
        /// is registered for this row yet.
        /// </summary>
        private int _selectedAxisIndex = -1;
        private int _selectedFunctionIndex = -1;
        private bool _comboBoxVisible = true;
        private string _portNumber = "";
        private int _selectedTypeIndex = -1;
        /// <summary>
        /// _dataSize holds the word-size resource string from GetDataSizeString and is compared
        /// against it to detect a size change; it is empty while no function is chosen.
        /// </summary>
        private string _dataSize = "";
        private int _listId = -1;
        private object _foreground = Brushes.Black;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">メインモデル</param>
        /// <param name="grpNum">軸グループ</param>
        /// <param name="axisNum">軸</param>
        public MonitorListItemsClass(MainModelClass model, int grpNum, int axisNum)
        {
            this.MainModel = model;
            this.AxisGroupNum = grpNum;
            this.AxisNum = axisNum;
        }

        /// <summary>
        /// 軸グループNoを設定する
        /// </summary>
        private int AxisGroupNum { get; set; }

        /// <summary>
        /// 軸Noを設定する
        /// </summary>
        private int AxisNum { get; set; }

        /// <summary>
        /// 画像パスを設定する
        /// </summary>
        public string ImageFile { get; set; }

        /// <summary>
        /// 軸のItemsを設定する
        /// </summary>
        public List<ItemsComboBoxClass> AxisItems { get; set; }

        /// <summary>
        /// 軸を設定する
        /// </summary>
        public int SelectedAxis
        {
            get
            {
                return _selectedAxisIndex;
            }
            set
            {
                // The new index is stored and notified before any check, so the view shows it even
                // when nothing is written to the model.
                _selectedAxisIndex = value;
                OnPropertyChanged("SelectedAxis");

                // During a reload the list sets the axis from the model; returning here keeps that
                // value from being written back.
                if (MainModel.InputDisable == true)
                {
                    return;
                }

                /* 登録IDがない場合は新規登録する */
                if (ListId < 0)
                {
                    // Registration also needs a function, so on a fresh row picking an axis alone
                    // registers nothing; the later function choice registers with this axis.
                    AddMonitorDataSetting();
                }

                /* 新規登録された場合は、コンボボックスの選択値を変更するため、
                   下記処理で再度新しい値で処理する */

                /* ComboBox項目未選択（"-"）の場合は処理しない */
                if (value < 0)
                {
                    return;
                }

                /* 選択された軸を軸グループNo、軸Noに変換する */
                int retAxisGrpNum = 0;
                int retAxisNum = 0;
                // The combobox index is the axis index in the order AxisList was built; a failed
                // lookup leaves the model unchanged.
                if (MainModel.AxisGroupData.GetAxisDataFromIndex(_selectedAxisIndex,
                                                                out retAxisGrpNum,
                                                                out retAxisNum) == false)
                {
                    return;
                }

                /* 登録データを更新する */
                MonitorDataSetting monitorData = new MonitorDataSetting();
                // Saving needs the registered setting for ListId; if that lookup fails nothing is
                // changed.
                if (MainModel.GetMonitorDataSetting(ListId,ref monitorData) == false)
                {
                    return;
                }
                monitorData.AxisGroupNumber = retAxisGrpNum;
                monitorData.AxisNumber = retAxisNum;
                // Only group and axis are changed; the other fields are written back as they were
                // read.
                MainModel.SetMonitorDataSetting(ListId,monitorData);

                /* ソース出力設定画面を更新する */
                MainModel.InputMonitorSetting();

                /* 範囲一括設定を実行する */
                if (_selectedPack == true)
                {
                    // With pack on, the fill setting is requested again for this entry after the
                    // change.
                    MainModel.EnableMonitorDataFillSetting(ListId);
                }
            }
        }

        /// <summary>
        /// 出力番号のItemsを設定する
        /// </summary>
        public List<ItemsComboBoxClass> FunctionItems { get; set; }

        /// <summary>
        /// 出力番号を設定する
        /// </summary>
        public int SelectedFunction
        {
            get
            {
                return _selectedFunctionIndex;
            }
            set
            {
                // Unlike SelectedAxis, registration below runs even while InputDisable is true;
                // during a reload the list assigns ListId first, so an id is already present.
                _selectedFunctionIndex = value;
                OnPropertyChanged("SelectedFunction");

                /* 登録IDがない場合は新規登録する */
                if (ListId < 0)
                {
                    AddMonitorDataSetting();
                }

                /* 新規登録された場合は、コンボボックスの選択値を変更するため、
                   下記処理で再度新しい値で処理する */

                /* ComboBox項目未選択（"-"）の場合は処理しない */
                if (value < 0)
                {
                    // Clearing the function also clears the size text.
                    DataSize = "";
                    return ;
                }

                /* コンボボックスの表示・非表示を設定する */
                if (value < 20)
                {
                    // Functions 0 to 19 use the axis combobox; 20 and above swap it for the text
                    // box through ComboBoxHeight and TextBoxHeight.
                    ComboBoxVisible = true;
                }
                else
                {
                    ComboBoxVisible = false;
                }

                /* 選択された値を出力信号番号に変換する
                   出力番号と出力信号番号は一致する */

                /* 登録データを更新する */
                MonitorDataSetting monitorData = new MonitorDataSetting();
                // Nothing beyond the combobox visibility changes unless a setting is registered
                // for ListId.
                if (MainModel.GetMonitorDataSetting(ListId, ref monitorData) == false)
                {
                    return;
                }
                /* コンボボックス値セット中はサイズ表示のみ更新する */
                if (MainModel.InputDisable == true)
                {
                    // During a reload only the size text is refreshed; since DataSize then
                    // matches, a later edit to a function of the same size takes the else branch
                    // below.
                    DataSize = GetDataSizeString(_selectedFunctionIndex);
                    return;
                }

                monitorData.FunctionNumber = _selectedFunctionIndex;

                /* 出力番号が変更された場合はサイズを再設定する */
                if (DataSize != GetDataSizeString(_selectedFunctionIndex))
                {
                    // The size text changes when the new function falls in another word class,
                    // e.g. index 0 (2Word) chosen after index 3 (1Word).
                    DataSize = GetDataSizeString(_selectedFunctionIndex);
                    if (DataSize == Resources.RES_STR_5WORD)
                    {
                        // Sizes are 16 per word: 5Word 80, 4Word 64, 3Word 48, 2Word 32, and any
                        // other string, including 1Word, gives 16.
                        monitorData.DataSize = 80;
                    }
                    else if (DataSize == Resources.RES_STR_4WORD)
                    {
                        monitorData.DataSize = 64;
                    }
                    else if (DataSize == Resources.RES_STR_3WORD)
                    {
                        monitorData.DataSize = 48;
                    }
                    else if (DataSize == Resources.RES_STR_2WORD)
                    {
                        monitorData.DataSize = 32;
                    }
                    else
                    {
                        monitorData.DataSize = 16;
                    }
                    // The new size and function are saved first; ChangeMonitorDataSize is then
                    // called only when a port is entered, and an empty port returns here without
                    // it.
                    MainModel.SetMonitorDataSetting(ListId,monitorData);
                    if(_portNumber != "")
                    {
                        // Non-empty port text must parse as an Int32; Convert.ToInt32 throws
                        // otherwise.
                        System.Convert.ToInt32(_portNumber);
                    }
                    else
                    {
                        return;
                    }

                    /* 出力サイズを再設定する */
                    MainModel.ChangeMonitorDataSize(ListId);
                }
                else
                {
                    // Same word size: only the function number is saved and the screen refreshed;
                    // the size-change branch above does not call InputMonitorSetting.
                    MainModel.SetMonitorDataSetting(ListId, monitorData);

                    /* ソース出力設定画面を更新する */
                    MainModel.InputMonitorSetting();
                }

                /* 範囲一括設定を実行する */
                if (_selectedPack == true)
                {
                    MainModel.EnableMonitorDataFillSetting(ListId);
                }
            }
        }

        /// <summary>
        /// Bound height of the axis combobox: "22" while ComboBoxVisible is true, otherwise "0".
        /// </summary>
        public string ComboBoxHeight
        {
            get
            {
                if (ComboBoxVisible == true)
                {
                    return (_visibleHeight);
                }
                else
                {
                    return (_hiddenHeight);
                }
            }
        }

        /// <summary>
        /// Complement of ComboBoxHeight, so the text box shows only for functions 20 and above.
        /// </summary>
        public string TextBoxHeight
        {
            get
            {
                if (ComboBoxVisible == true)
                {
                    return (_hiddenHeight);
                }
                else
                {
                    return (_visibleHeight);
                }
            }
        }

        /// <summary>
        /// The setter notifies only the two height properties derived from it.
        /// </summary>
        public bool ComboBoxVisible 
        {
            get
            {
                return (_comboBoxVisible);
            }
            set
            {
                _comboBoxVisible = value;
                OnPropertyChanged("ComboBoxHeight");
                OnPropertyChanged("TextBoxHeight");
            }
        }

        /// <summary>
        /// 軸, 出力番号の変更による、モニタ出力設定の登録を処理する
        /// </summary>
        private void AddMonitorDataSetting()
        {
            MonitorDataSetting monitorData = new MonitorDataSetting();

            /* 「ローカル状態」「軸状態」「エンコーダー状態」「リモートIO状態」
               「SR状態」の場合は、他のパラメータが
               登録されていたら、変更される前の軸情報を設定する */
            if ((_selectedFunctionIndex >= 20) && (SelectedAxis < 0))
            {
                // Set through the field rather than SelectedAxis, so the setter's model logic does
                // not run again; for functions 20 and above the axis combobox is hidden, so index
                // 0 is used.
                _selectedAxisIndex = 0;
                OnPropertyChanged("SelectedAxis");
            }

            /* 軸未選択（"-"）の場合は新規登録させない */
            if (SelectedAxis < 0)
            {
                // Without an axis nothing is registered and ListId stays -1.
                return;
            }

            /* 選択された軸を軸グループNo、軸Noに変換する */
            int retAxisGrpNum = 0;
            int retAdressNum = 0;
            if (MainModel.AxisGroupData.GetAxisDataFromIndex(SelectedAxis,
                                                            out retAxisGrpNum,
                                                            out retAdressNum) == false)
            {
                return;
            }
            monitorData.AxisGroupNumber = retAxisGrpNum;
            monitorData.AxisNumber = retAdressNum;

            /* 出力番号未選択（"-"）の場合は新規登録させない */
            if (_selectedFunctionIndex < 0)
            {
                DataSize = "";
                return ;
            }

            /* 出力番号を出力信号番号に変換する　
               出力番号と出力信号番号は一致する */
            monitorData.FunctionNumber = _selectedFunctionIndex;

            /* ポート番号を取得すを設定する */
            if (_portNumber != "")
            {
                // Port text must parse as an Int32; empty text is registered as -1, meaning no
                // port.
                monitorData.PortNumber = System.Convert.ToInt32(_portNumber);
            }
            else
            {
                monitorData.PortNumber = -1;
            }

            /* 範囲一括設定を設定する */
            monitorData.Pack = _selectedPack;

            /* 出力番号変更のサイズ変更の実行の必要性がある場合、
               変更された値を設定する */
            DataSize = GetDataSizeString(_selectedFunctionIndex);

            /* 対応するモータ出力サイズを取得す設定する */
            if (DataSize == Resources.RES_STR_5WORD)
            {
                // Same 16-per-word mapping as in SelectedFunction, e.g. function 20 with
                // PowerSupplyUnits 4 gives 4Word and 64.
                monitorData.DataSize = 80;
            }
            else if (DataSize == Resources.RES_STR_4WORD)
            {
                monitorData.DataSize = 64;
            }
            else if (DataSize == Resources.RES_STR_3WORD)
            {
                monitorData.DataSize = 48;
            }
            else if (DataSize == Resources.RES_STR_2WORD)
            {
                monitorData.DataSize = 32;
            }
            else
            {
                monitorData.DataSize = 16;
            }

            /* 登録する際に登録リストIDを取得する */
            ListId = MainModel.AddMonitorDataSetting(monitorData);
        }

        /// <summary>
        /// ポート番号を設定する
        /// </summary>
        public string PortNumber
        {
            get
            {
                return _portNumber;
            }
            set
            {
                /* 変更がない場合は何もしない */
                if (_portNumber == value)
                {
                    // An unchanged value returns before notifying or touching the model, during
                    // reloads as well.
                    return;
                }
                _portNumber = value;
                OnPropertyChanged("PortNumber");
                OnPropertyChanged("BackGroundColor");

                /* コンボボックス値セット中は処理しない */
                if (MainModel.InputDisable == true)
                {
                    return;
                }

                /* 登録IDがない場合は新規登録する */
                if (ListId < 0)
                {
                    // On a fresh row the port typed so far is included in the new registration,
                    // then sent again below.
                    AddMonitorDataSetting();
                }

                /* 新規登録された場合は、コンボボックスの設定値を変更するため、
                   下記処理で再度新しい値で処理する */
                int value_int = 0;

                if (_portNumber != "")
                {
                    // Empty text maps to -1, which UpdateMonitorDataList shows as an empty box;
                    // other text must parse as an Int32 or Convert.ToInt32 throws.
                    value_int = System.Convert.ToInt32(_portNumber);
                }
                else
                {
                    value_int = -1;
                }

                /* 出力ポート番号を変更する */
                MainModel.ChangeMonitorDataPortNumber(ListId, value_int);

                /* ソース出力設定画面を更新する */
                MainModel.InputMonitorSetting();
            }
        }

        /// <summary>
        /// 出力方式を設定する
        /// </summary>
        public List<ItemsComboBoxClass> TypeItems { get; set; }

        /// <summary>
        /// 出力方式を設定する
        /// </summary>
        public int SelectedType
        {
            get
            {
                return _selectedTypeIndex;
            }
            set
            {
                // The type is not written to the model; only a screen refresh is requested, and
                // the single TypeItems entry leaves 0 as the only valid index.
                _selectedTypeIndex = value;
                OnPropertyChanged("SelectedType");

                /* コンボボックス値セット中は処理しない */
                if (MainModel.InputDisable == true)
                {
                    return;
                }

                MainModel.InputMonitorSetting();
            }
        }

        /// <summary>
        /// 範囲一括設定を設定する
        /// </summary>
        public bool SelectedPack
        {
            get
            {
                return _selectedPack;
            }
            set
            {
                /* コンボボックス選択時は値を設定する */
                if (MainModel.InputDisable == true)
                {
                    // During a reload the value is only stored; UpdateMonitorDataList sets
                    // IsReadOnly separately.
                    _selectedPack = value;
                    OnPropertyChanged("SelectedPack");
                    return;
                }

                /* 登録IDがない場合は新規登録する */
                if (ListId < 0)
                {
                    AddMonitorDataSetting();
                }

                /* 新規登録された場合はIDが変更されているため下記処理で値を設定する */
                MonitorDataSetting monitorData = new MonitorDataSetting();

                // The pack flag is saved before the early return below, so the model is written
                // even when the local value is already true.
                if (MainModel.GetMonitorDataSetting(ListId, ref monitorData) == true)
                {
                    monitorData.Pack = value;
                    MainModel.SetMonitorDataSetting(ListId, monitorData);
                }

                /* 「範囲一括設定」ボタンの場合以下の処理を行う必要がない */
                if ((_selectedPack == true) && (value == true))
                {
                    // Setting true when it is already true returns here without repeating the
                    // read-only update or the fill request.
                    return;
                }

                _selectedPack = value;
                OnPropertyChanged("SelectedPack");

                /* 範囲一括設定ボタンが選択されていない場合は、
                   入力枠を数値入力許可に変更する */
                if (_selectedPack == false)
                {
                    // Turning pack off only unlocks the port box; no screen refresh is requested
                    // on this path.
                    IsReadOnly = false;
                }
                else
                {
                    // Pack on locks the port box, then requests the fill setting for this entry
                    // before refreshing the screen.
                    IsReadOnly = true;

                    /* ソース出力設定画面を更新する */
                    MainModel.EnableMonitorDataFillSetting(ListId);
                    MainModel.InputMonitorSetting();
                }
            }
        }

        /// <summary>
        /// Packの表示を設定する
        /// </summary>
        public System.Windows.Visibility VisibilityPack
        {
            get
            {
                return _visibilityPack;
            }
            set
            {
                _visibilityPack = value;
                OnPropertyChanged("VisibilityPack");
            }
        }

        /// <summary>
        /// データサイズを設定する
        /// </summary>
        public string DataSize
        {
            get
            {
                return _dataSize;
            }
            set
            {
                _dataSize = value;
                OnPropertyChanged("DataSize");
            }
        }

        /// <summary>
        /// 登録リストIDを取得する
        /// </summary>
        public int ListId
        {
            get
            {
                return _listId;
            }
            set
            {
                _listId = value;
                OnPropertyChanged("ListId");
            }
        }

        /// <summary>
        /// Valueリスト選択可否を設定または取得する
        /// true: 有効　false：無効
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// 入力枠イネーブル/ディセーブルを設定を行う
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }

            set
            {

                // Read-only also greys the text: DarkGray when locked, Black otherwise.
                _isReadOnly = value;

                if (_isReadOnly == true)
                {
                    Foreground = Brushes.DarkGray;
                }
                else
                {
                    Foreground = Brushes.Black;
                }

                OnPropertyChanged("IsReadOnly");
            }
        }

        /// <summary>
        /// 入力枠の文字色を設定
        /// </summary>
        public object Foreground
        {
            get
            {
                return _foreground;
            }

            set
            {
                _foreground = value;
                OnPropertyChanged("Foreground");
            }
        }

        /// <summary>
        /// エラー枠を有効にするを設定を行う
        /// </summary>
        public bool ErrorEffect
        {
            get
            {
                return _errorEffect;
            }

            set
            {
                // BackGroundColor is derived from this flag, so both are notified.
                _errorEffect = value;
                OnPropertyChanged("ErrorEffect");
                OnPropertyChanged("BackGroundColor");
            }
        }

        /// <summary>
        /// ValueListのもっとも外側のBorderのBackGroundの
        /// 色を設定する(read only 用)
        /// </summary>
        public object BackGroundColor
        {
            get
            {
                // White normally, Gold when ErrorEffect is set.
                if (ErrorEffect == false)
                {
                    return Brushes.White;
                }
                else
                {
                    return Brushes.Gold;
                }
            }
        }

        /// <summary>
        /// データサイズを文字列で返す
        /// </summary>
        /// <param name="index">データサイズに対するインデックス</param>
        /// <returns>データサイズ = 文字列（1Word, 2Word, 3Word, 4Word, 5Word）</returns>
        private string GetDataSizeString(int index)
        {
            /* 初期値はWord */
            string str = Resources.RES_STR_1WORD;

            // Maps a function index to a word-size resource string; indices not listed, including
            // -1, keep the 1Word default.
            switch (index)
            {
                case 0:  //位置指令値（フィードバック）
                case 1:  //速度指令値（フィードバック）
                case 2:  //位置偏差
                case 11: //位置フィードバック
                case 13: //位置偏差積算カウンタ
                case 18: //物理カウンタ
                    str = Resources.RES_STR_2WORD;
                    break;
                case 20: //ローカル状態
                case 21: //軸状態
                case 22: //エンコーダ状態
                case 23: //リモートIO状態
                case 24: //SR状態
                case 25: //SF状態
                case 26: //SF表示状態
                    // Functions 20 to 26 take one word per power supply unit for 2 to 5 units; any
                    // other count, e.g. 1, leaves 1Word.
                    switch (MainModel.PowerSupplyUnits)
                    {
                        case 2:
                            str = Resources.RES_STR_2WORD;
                            break;
                        case 3:
                            str = Resources.RES_STR_3WORD;
                            break;
                        case 4:
                            str = Resources.RES_STR_4WORD;
                            break;
                        case 5:
                            str = Resources.RES_STR_5WORD;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return str;
        }

        /// <summary>
        /// "MonitorDataDeleteCommand"イベント
        /// 【実行処理】
        /// 削除ボタンを押すと登録データを削除する
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void MonitorDataDeleteCommandExecute(object parameter)
        {
            // ListId is passed as it is, -1 when the row has no registered setting.
            MainModel.DeleteMonitorSetting(ListId);
        }

        /// <summary>
        /// "MonitorDataDeleteCommand"イベント
        /// 【実行可否】
        /// 常に実行可能
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>実行可否</returns>
        private bool MonitorDataDeleteCommandCanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// 登録データを削除する
        /// "Delete"ボタンが実行される
        /// </summary>
        public ICommand MonitorDataDeleteCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                if (_monitorDataDeleteCommand == null)
                {
                    _monitorDataDeleteCommand = new DelegateCommand
                    {
                        ExecuteHandler = MonitorDataDeleteCommandExecute,
                        CanExecuteHandler = MonitorDataDeleteCommandCanExecute,
                    };
                }
                return _monitorDataDeleteCommand;
            }
        }

    }
}
