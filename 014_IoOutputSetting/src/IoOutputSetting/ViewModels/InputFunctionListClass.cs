/*
 * Builds the input-function table shown to the user and keeps it in step with MainModelClass,
 * which holds one InputFunctionSetting per row. InputFunctionListItemsClass is one row. While
 * MainModel.InputDisable is false, its SelectedFunction, PortNumber and SelectedPack setters write
 * through to the model and call InputInputFunctionSetting. With the flag set, they only store the
 * value and notify the view. InputFunctionListClass creates sixteen rows and registers a setting
 * for each. It subscribes to three model events and reloads the rows from the model under
 * InputDisable in UpdateInputFunctionList. On the combo-box event, it swaps the rows at indices 7,
 * 13 and 14 for copies with different choice lists, chosen by row 0's selection.
 */
namespace IoOutputSetting.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Common;
    using IoOutputSetting.Common.Enum;
    using IoOutputSetting.Properties;
    using Models;

    /// <summary>
    /// 入力機能リストのViewModel
    /// </summary>
    public class InputFunctionListItemsClass : BindableBase
    {
        /// <summary>
        /// ファンク番号
        /// </summary>
        private string _functionNumber;

        /// <summary>
        /// 設定選択
        /// </summary>
        private int _selectedFunctionIndex;

        /// <summary>
        /// Pack
        /// </summary>
        private bool _selectedPack;

        /// <summary>
        /// Pack機能の表示・非表示
        /// </summary>
        private Visibility _visibilityPack;

        /// <summary>
        /// 読み取り専用フラグ
        /// </summary>
        private bool _isReadOnly = false;

        /// <summary>
        /// エラー色(金色)付加フラグ
        /// </summary>
        private bool _errorEffect = false;

        #region プロパティ

        /// <summary>
        /// 機能設定を行うチェックモデル
        /// </summary>
        private MainModelClass MainModel { get; set; }

        /// <summary>
        /// ポート選択
        /// </summary>
        private string _portNumber = string.Empty;

        /// <summary>
        /// リストID
        /// </summary>
        private int _listId = -1;

        /// <summary>
        /// 選択可能かのフラグ
        /// </summary>
        private bool _isEnabled = true;

        /// <summary>
        /// 文字情報
        /// </summary>
        private object _foreground = Brushes.Black;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">機能設定を行うチェックモデル</param>
        public InputFunctionListItemsClass(MainModelClass model)
        {
            // The same model is shared by every row. The setters below use it together with ListId
            // to reach this row's setting.
            this.MainModel = model;
        }

        /// <summary>
        /// ファンク番号を取得及び設定する
        /// </summary>
        public string FunctionNumber
        {
            get
            {
                // A display label only. Setting it never reaches the model, so assigning it in an
                // object initializer causes no model call.
                return this._functionNumber;
            }

            set
            {
                this._functionNumber = value;
                this.OnPropertyChanged(nameof(this.FunctionNumber));
            }
        }

        /// <summary>
        /// 設定選択を取得及び設定する
        /// </summary>
        public List<ItemsComboBoxClass> FunctionItems { get; set; }

        /// <summary>
        /// 設定選択情報を取得及び設定する
        /// </summary>
        public int SelectedFunction
        {
            get
            {
                return this._selectedFunctionIndex;
            }

            set
            {
                // With InputDisable set, the value is coming from the model (see
                // UpdateInputFunctionList). It is stored and shown without being written back.
                if (this.MainModel.InputDisable)
                {
                    this._selectedFunctionIndex = value;
                    this.OnPropertyChanged(nameof(this.SelectedFunction));

                    return;
                }

                InputFunctionSetting functionSetting = default(InputFunctionSetting);
                // If the model has no setting for ListId, the setter returns before storing, so
                // the row keeps showing its previous selection.
                if (!this.MainModel.GetInputFunctionSetting(this.ListId, ref functionSetting))
                {
                    return;
                }

                functionSetting.FunctionSelect = value;
                // The model is written even when the value is unchanged. Only a real change,
                // checked below against the old field, triggers InputInputFunctionSetting.
                this.MainModel.SetInputFunctionSetting(this.ListId, functionSetting);

                // This compares against the old field value, so it has to run before the field is
                // overwritten below.
                if (this._selectedFunctionIndex != value)
                {
                    this.MainModel.InputInputFunctionSetting();
                }

                this._selectedFunctionIndex = value;
                this.OnPropertyChanged(nameof(this.SelectedFunction));
            }
        }

        /// <summary>
        /// ポート選択を取得及び設定する
        /// </summary>
        public string PortNumber
        {
            get
            {
                return this._portNumber;
            }

            set
            {
                // Load path: the value is stored and notified only. BackGroundColor is notified as
                // well, so the row colour refreshes together with the value.
                if (this.MainModel.InputDisable)
                {
                    this._portNumber = value;
                    this.OnPropertyChanged(nameof(this.PortNumber));
                    this.OnPropertyChanged(nameof(this.BackGroundColor));

                    return;
                }

                // Assigning the current text again returns here with no notification and no model
                // call.
                if (this._portNumber == value)
                {
                    return;
                }

                this._portNumber = value;
                this.OnPropertyChanged(nameof(this.PortNumber));
                this.OnPropertyChanged(nameof(this.BackGroundColor));

                int port = 0;
                // The text becomes a port number. An empty string means no port and maps to -1,
                // the marker that UpdateInputFunctionList turns back into an empty string. "12"
                // becomes 12. Convert.ToInt32 throws FormatException on text that is not a number.
                if (this._portNumber != string.Empty)
                {
                    port = Convert.ToInt32(this._portNumber);
                }
                else
                {
                    port = -1;
                }

                // A port change goes through its own model call rather than
                // SetInputFunctionSetting, and the general update is signalled after it.
                this.MainModel.ChangeInputFunctionPortNumber(this.ListId, port);
                this.MainModel.InputInputFunctionSetting();
            }
        }

        /// <summary>
        /// Packを取得及び設定する
        /// </summary>
        public bool SelectedPack
        {
            get
            {
                return this._selectedPack;
            }

            set
            {
                // Load path as in the other setters. IsReadOnly is not touched here, which is why
                // UpdateInputFunctionList sets it itself afterwards.
                if (this.MainModel.InputDisable)
                {
                    this._selectedPack = value;
                    this.OnPropertyChanged(nameof(this.SelectedPack));

                    return;
                }

                InputFunctionSetting functionSetting = default(InputFunctionSetting);
                // Unlike in SelectedFunction, a failed lookup does not stop this setter. The row
                // still updates its own state below.
                if (this.MainModel.GetInputFunctionSetting(this.ListId, ref functionSetting))
                {
                    functionSetting.Pack = value;
                    this.MainModel.SetInputFunctionSetting(this.ListId, functionSetting);
                }

                // Setting true on a row that is already packed returns after the model write, so
                // the fill step below runs only on a change from false to true. Setting false
                // always goes on, notifies, and clears IsReadOnly.
                if (this._selectedPack && value)
                {
                    return;
                }

                this._selectedPack = value;
                this.OnPropertyChanged(nameof(this.SelectedPack));
                if (this._selectedPack == false)
                {
                    this.IsReadOnly = false;
                }
                else
                {
                    // A packed row becomes read-only, which turns its text dark grey. The model
                    // then fills the setting through EnableInputFunctionFillSetting before the
                    // update is signalled.
                    this.IsReadOnly = true;
                    if (this._portNumber != string.Empty)
                    {
                        int d = Convert.ToInt32(this._portNumber);
                    }

                    // 選択機能の複製を行う
                    this.MainModel.EnableInputFunctionFillSetting(this.ListId);
                    this.MainModel.InputInputFunctionSetting();
                }
            }
        }

        /// <summary>
        /// Pack機能の表示・非表示を取得及び設定する
        /// </summary>
        public Visibility VisibilityPack
        {
            get
            {
                return this._visibilityPack;
            }

            set
            {
                this._visibilityPack = value;
                // Only row 0 is given Hidden in the constructor. The other rows keep
                // default(Visibility), which is Visible.
                this.OnPropertyChanged(nameof(this.VisibilityPack));
            }
        }

        /// <summary>
        /// リストIDを取得及び設定する
        /// </summary>
        public int ListId
        {
            get
            {
                // Stays at -1 until the owning list assigns the id returned by
                // AddInputFunctionSetting or copied from the model. The setters pass it to the
                // model as is.
                return this._listId;
            }

            set
            {
                this._listId = value;
                this.OnPropertyChanged(nameof(this.ListId));
            }
        }

        /// <summary>
        /// 選択可能かのフラグを取得及び設定する
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this._isEnabled;
            }

            set
            {
                this._isEnabled = value;
                this.OnPropertyChanged(nameof(this.IsEnabled));
            }
        }

        /// <summary>
        /// Read-only state decides the text brush: true gives DarkGray and false gives Black. This
        /// overwrites any Foreground assigned earlier.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this._isReadOnly;
            }
            set
            {
                this._isReadOnly = value;

                if (this._isReadOnly == true)
                {
                    this.Foreground = System.Windows.Media.Brushes.DarkGray;
                }
                else
                {
                    this.Foreground = System.Windows.Media.Brushes.Black;
                }

                this.OnPropertyChanged(nameof(this.IsReadOnly));
            }
        }

        /// <summary>
        /// 色情報のプロパティ
        /// </summary>
        public object Foreground
        {
            get
            {
                return this._foreground;
            }

            set
            {
                // Holds a brush. The IsReadOnly setter replaces it each time that property is set.
                this._foreground = value;
                this.OnPropertyChanged(nameof(this.Foreground));
            }
        }

        /// <summary>
        /// エラー色(金色)付加フラグのプロパティ
        /// </summary>
        public bool ErrorEffect
        {
            get
            {
                return this._errorEffect;
            }

            set
            {
                this._errorEffect = value;
                this.OnPropertyChanged(nameof(this.ErrorEffect));
                // BackGroundColor is computed rather than stored, so it is notified here whenever
                // the flag changes.
                this.OnPropertyChanged(nameof(this.BackGroundColor));
            }
        }

        /// <summary>
        /// 背景色のプロパティ
        /// </summary>
        public object BackGroundColor
        {
            get
            {
                // Derived only from ErrorEffect: Gold when set, White otherwise.
                if (this.ErrorEffect == false)
                {
                    return Brushes.White;
                }

                return Brushes.Gold;
            }
        }

        #endregion
    }

    /// <summary>
    /// 機能名リストのViewModel
    /// </summary>
    /// <remarks>
    /// <para>取得先:機能一覧の出力</para>
    /// </remarks>
    public class InputFunctionListClass : BindableBase
    {
        /// <summary>
        /// 入力機能のリストデータを取得する
        /// </summary>
        public ObservableCollection<InputFunctionListItemsClass> Data
        {
            get
            {
                // Returns the same ObservableCollection that CallbackSetComboBoxItems edits in
                // place, so the Insert and RemoveAt calls there raise CollectionChanged on this
                // instance.
                return this.InputFunctionListData;
            }
        }

        #region プロパティ

        /// <summary>
        /// 機能設定を行うチェックモデル
        /// </summary>
        private MainModelClass MainModel { get; set; }

        /// <summary>
        /// InputPortListを取得及び設定する
        /// </summary>
        private InputPortListClass InputPortList { get; set; }

        /// <summary>
        /// 入力機能のリストデータ
        /// </summary>
        private ObservableCollection<InputFunctionListItemsClass> InputFunctionListData = new ObservableCollection<InputFunctionListItemsClass>();

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">機能設定を行うチェックモデル</param>
        /// <param name="view">入力ポートセッティングのViewModel</param>
        public InputFunctionListClass(MainModelClass model, InputPortListClass view)
        {
            // The port list is kept so the callbacks can refresh it after model events.
            this.MainModel = model;
            this.InputPortList = view;

            // コールバック作成
            this.MainModel.EventHandlerInputInputFunctionSetting += this.CallbackInputInputFunctionSetting;
            this.MainModel.EventHandlerInputPortNumberChanged += this.CallbackInputPortNumber;
            // CallbackSetComboBoxItems depends on the rows built below. It returns early when
            // fewer than 15 rows exist.
            this.MainModel.EventHandlerSetComboBoxItems += this.CallbackSetComboBoxItems;

            // リスト作成
            // 1行目
            List<ItemsComboBoxClass> items000 = new List<ItemsComboBoxClass>();
            // Row 0 is the only row with five choices. CallbackSetComboBoxItems treats a
            // FunctionSelect above 2 in this row as the network case.
            items000.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items000.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_000_1 });
            items000.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_000_2 });
            items000.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_000_3 });
            items000.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_000_4 });
            // Rows are created with initializers that set display properties only, so no setter
            // reaches the model before ListId is known.
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_000,
                FunctionItems = items000,
                VisibilityPack = System.Windows.Visibility.Hidden
            });
            // One InputFunctionSetting is reused for all sixteen registrations: FunctionSelect 0,
            // no port (-1) and Pack off. Only FunctionNumber is changed before each
            // AddInputFunctionSetting call.
            InputFunctionSetting setting000 = new InputFunctionSetting();
            setting000.FunctionNumber = 0;
            setting000.FunctionSelect = 0;
            setting000.PortNumber = -1;
            setting000.Pack = false;
            // The id returned by the model links the row to its setting. The row setters use it
            // for every later read and write.
            this.Data[0].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 2行目
            List<ItemsComboBoxClass> items001 = new List<ItemsComboBoxClass>();
            items001.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items001.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_001_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_001,
                FunctionItems = items001
            });
            // Row n registers FunctionNumber n, so list positions and the model's function numbers
            // match from 0 to 15.
            setting000.FunctionNumber = 1;
            this.Data[1].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 3行目
            List<ItemsComboBoxClass> items002 = new List<ItemsComboBoxClass>();
            items002.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items002.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_002_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_002,
                FunctionItems = items002
            });
            setting000.FunctionNumber = 2;
            this.Data[2].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 4行目
            List<ItemsComboBoxClass> items003 = new List<ItemsComboBoxClass>();
            items003.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items003.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_003_1 });
            items003.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_003_2 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_003,
                FunctionItems = items003
            });
            setting000.FunctionNumber = 3;
            this.Data[3].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 5行目
            List<ItemsComboBoxClass> items004 = new List<ItemsComboBoxClass>();
            items004.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items004.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_004_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_004,
                FunctionItems = items004
            });
            setting000.FunctionNumber = 4;
            this.Data[4].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 6行目
            List<ItemsComboBoxClass> items005 = new List<ItemsComboBoxClass>();
            items005.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items005.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_005_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_005,
                FunctionItems = items005
            });
            setting000.FunctionNumber = 5;
            this.Data[5].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 7行目
            List<ItemsComboBoxClass> items006 = new List<ItemsComboBoxClass>();
            items006.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items006.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_006_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_006,
                FunctionItems = items006
            });
            setting000.FunctionNumber = 6;
            this.Data[6].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 8行目
            List<ItemsComboBoxClass> items007 = new List<ItemsComboBoxClass>();
            items007.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items007.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_007_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_007,
                FunctionItems = items007
            });
            setting000.FunctionNumber = 7;
            this.Data[7].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 9行目
            List<ItemsComboBoxClass> items008 = new List<ItemsComboBoxClass>();
            items008.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items008.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_008_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_008,
                FunctionItems = items008
            });
            setting000.FunctionNumber = 8;
            this.Data[8].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 10行目
            List<ItemsComboBoxClass> items009 = new List<ItemsComboBoxClass>();
            items009.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            // The rows at indices 8 to 12 share the same second choice and differ only in their
            // label.
            items009.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_008_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_009,
                FunctionItems = items009
            });
            setting000.FunctionNumber = 9;
            this.Data[9].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 11行目
            List<ItemsComboBoxClass> items010 = new List<ItemsComboBoxClass>();
            items010.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items010.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_008_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_010,
                FunctionItems = items010
            });
            setting000.FunctionNumber = 10;
            this.Data[10].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 12行目
            List<ItemsComboBoxClass> items011 = new List<ItemsComboBoxClass>();
            items011.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items011.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_008_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_011,
                FunctionItems = items011
            });
            setting000.FunctionNumber = 11;
            this.Data[11].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 13行目
            List<ItemsComboBoxClass> items012 = new List<ItemsComboBoxClass>();
            items012.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items012.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_008_1 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_012,
                FunctionItems = items012
            });
            setting000.FunctionNumber = 12;
            this.Data[12].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 14行目
            List<ItemsComboBoxClass> items013 = new List<ItemsComboBoxClass>();
            items013.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items013.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_008_1 });
            // This is the list that CallbackSetComboBoxItems restores for row 13 outside the
            // network case.
            items013.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_013_2 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_013,
                FunctionItems = items013
            });
            setting000.FunctionNumber = 13;
            this.Data[13].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 15行目
            List<ItemsComboBoxClass> items014 = new List<ItemsComboBoxClass>();
            items014.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items014.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_014_1 });
            items014.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_014_2 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_014,
                FunctionItems = items014,
            });
            setting000.FunctionNumber = 14;
            this.Data[14].ListId = this.MainModel.AddInputFunctionSetting(setting000);

            // 16行目
            List<ItemsComboBoxClass> items015 = new List<ItemsComboBoxClass>();
            items015.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
            items015.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_015_1 });
            items015.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_015_2 });
            this.Data.Add(new InputFunctionListItemsClass(this.MainModel)
            {
                FunctionNumber = Resources.RES_STR_INPUT_LISTVIEW_ROW_015,
                FunctionItems = items015
            });
            setting000.FunctionNumber = 15;
            // The collection now holds 16 rows at indices 0 to 15. CallbackSetComboBoxItems
            // addresses rows 7, 13 and 14 by these positions.
            this.Data[15].ListId = this.MainModel.AddInputFunctionSetting(setting000);
        }

        /// <summary>
        /// 入力機能リストの更新処理
        /// </summary>
        public void UpdateInputFunctionList()
        {
            // With InputDisable set, the row setters only store and notify. Loading model values
            // into the rows therefore neither writes them back nor signals updates.
            this.MainModel.InputDisable = true;

            InputFunctionSetting setting = default(InputFunctionSetting);

            for (int index = 0; index < this.Data.Count; index++)
            {
                // Rows are matched to settings by position, not by ListId. The row's ListId is
                // then refreshed from the setting found at that position.
                if (!this.MainModel.GetInputFunctionSettingFromIndex(index, ref setting))
                {
                    // With no setting at this position, the row is blanked: ListId -1, first
                    // choice, no port and Pack off.
                    this.Data[index].ListId = -1;
                    this.Data[index].SelectedFunction = 0;
                    this.Data[index].PortNumber = string.Empty;
                    this.Data[index].SelectedPack = false;
                }
                else
                {
                    // 設定されている入力機能とポート番号を取得する
                    this.Data[index].ListId = setting.ListId;
                    this.Data[index].SelectedFunction = setting.FunctionSelect;
                    // A negative port (-1 for none) is shown as an empty string, the reverse of
                    // the PortNumber setter's mapping.
                    if (setting.PortNumber < 0)
                    {
                        this.Data[index].PortNumber = string.Empty;
                    }
                    else
                    {
                        this.Data[index].PortNumber = setting.PortNumber.ToString();
                    }

                    this.Data[index].SelectedPack = setting.Pack;
                }

                // PackがオンならReadOnlyをオンにする
                if (this.Data[index].SelectedPack == false)
                {
                    // This step is needed because, while InputDisable is set, the SelectedPack
                    // setter returns before it updates IsReadOnly.
                    this.Data[index].IsReadOnly = false;
                }
                else
                {
                    this.Data[index].IsReadOnly = true;
                }
            }

            // The flag is cleared only after every row is loaded, so later edits by the user write
            // through to the model again.
            this.MainModel.InputDisable = false;
        }

        /// <summary>
        /// 入力機能設定を更新した際のコールバック
        /// </summary>
        /// <param name="sender">MainModelClass</param>
        /// <param name="e">EventArgs</param>
        private void CallbackInputInputFunctionSetting(object sender, EventArgs e)
        {
            // 入力ポートリストの更新処理を行う
            this.InputPortList.UpdateInputPortList();
        }

        /// <summary>
        /// ポート番号を変更した際のコールバック
        /// </summary>
        /// <param name="sender">MainModelClass</param>
        /// <param name="e">EventArgs</param>
        private void CallbackInputPortNumber(object sender, EventArgs e)
        {
            // エラー情報を更新する為に、一時的にPortNumber・UpdateInputPortList・UpdateInputFunctionListを実施する
            for (int index = 0; index < this.Data.Count; index++)
            {
                // 呼ぶと警告や、エラー判定が行われる
                string port = this.Data[index].PortNumber;
                // This assigns the current text again. With InputDisable set it only raises the
                // PortNumber and BackGroundColor notifications. Otherwise the setter's equality
                // check returns at once without a model call.
                this.Data[index].PortNumber = port;
            }

            // 入力ポートセッティング・入力機能セッティング
            this.InputPortList.UpdateInputPortList();
            // The port list is refreshed first, and then the function rows are reloaded from the
            // model under InputDisable.
            this.UpdateInputFunctionList();
        }

        /// <summary>
        /// ネットワーク製品を使用したときに、Solenoid制御 、または 電源制御を設定不能にする
        /// </summary>
        /// <param name="sender">MainModelClass</param>
        /// <param name="e">EventArgs</param>
        private void CallbackSetComboBoxItems(object sender, EventArgs e)
        {
            // 入力機能リストが正しくないので、後処理は行わない
            if (this.Data.Count < 15)
            {
                // Index 14 is the highest row replaced below, so at least 15 rows are required.
                return;
            }

            // 入力機能リスト(IN0)を取得する
            InputFunctionSetting func0Setting = default(InputFunctionSetting);
            // Row 0's selection decides between the network and the standard choice lists for the
            // three rows handled below. Without row 0's setting, nothing is changed.
            if (!this.MainModel.GetInputFunctionSettingFromIndex(0, ref func0Setting))
            {
                return;
            } 

            // 8を取得する
            int id = 7;

            // ネットワーク製品が"入力なし"の場合
            if (func0Setting.FunctionSelect > 2)
            {
                // コンボボックスにネットワーク専用の内容を設定する
                List<ItemsComboBoxClass> items009NetWorkEnable = new List<ItemsComboBoxClass>();
                // In the network case, row 7's second choice becomes ITEM_014_1 instead of
                // ITEM_007_1.
                items009NetWorkEnable.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
                items009NetWorkEnable.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_014_1 });

                // 入力機能リスト・機能の取得
                InputFunctionSetting setting009 = default(InputFunctionSetting);
                // The selection is taken from the model by position, so the replacement row shows
                // the stored choice rather than the old row's field.
                if (!this.MainModel.GetInputFunctionSettingFromIndex(id, ref setting009))
                {
                    return;
                }

                // 入力機能リストを更新する
                this.Data.Insert(
                        id,
                        new InputFunctionListItemsClass(this.MainModel)
                        {
                            ListId = this.Data[id].ListId,
                            FunctionNumber = this.Data[id].FunctionNumber,
                            FunctionItems = items009NetWorkEnable,
                            SelectedFunction = setting009.FunctionSelect,
                            PortNumber = this.Data[id].PortNumber,
                            SelectedPack = this.Data[id].SelectedPack,
                            ErrorEffect = this.Data[id].ErrorEffect,
                            Foreground = this.Data[id].Foreground,
                            IsEnabled = this.Data[id].IsEnabled,
                            IsReadOnly = this.Data[id].IsReadOnly,
                            VisibilityPack = this.Data[id].VisibilityPack
                        });

                // 前の情報を削除する
                this.Data.RemoveAt(id + 1);
            }
            else
            {
                // 8行目
                List<ItemsComboBoxClass> items009 = new List<ItemsComboBoxClass>();
                // Standard case for row 7: the same two choices the constructor gave it.
                items009.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
                items009.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_007_1 });

                InputFunctionSetting setting009 = default(InputFunctionSetting);
                if (!this.MainModel.GetInputFunctionSettingFromIndex(id, ref setting009))
                {
                    return;
                }

                // The initializer reads this.Data[id] before Insert runs, so it copies the old
                // row. After the insertion, that old row sits at id + 1, where RemoveAt drops it
                // and the count stays the same. The whole row is swapped because FunctionItems
                // raises no change notification, so a new list assigned to it would not be
                // announced.
                this.Data.Insert(
                        id,
                        new InputFunctionListItemsClass(this.MainModel)
                        {
                            ListId = this.Data[id].ListId,
                            FunctionNumber = this.Data[id].FunctionNumber,
                            FunctionItems = items009,
                            SelectedFunction = setting009.FunctionSelect,
                            PortNumber = this.Data[id].PortNumber,
                            SelectedPack = this.Data[id].SelectedPack,
                            ErrorEffect = this.Data[id].ErrorEffect,
                            Foreground = this.Data[id].Foreground,
                            IsEnabled = this.Data[id].IsEnabled,
                            IsReadOnly = this.Data[id].IsReadOnly,
                            VisibilityPack = this.Data[id].VisibilityPack
                        });

                // Removes the old row, which the Insert moved one place down.
                this.Data.RemoveAt(id + 1);
            }

            // 14を取得する
            id = 13;

            // ネットワーク製品が"入力なし"の場合
            if (func0Setting.FunctionSelect > 2)
            {
                // コンボボックスにネットワーク専用の内容を設定する
                List<ItemsComboBoxClass> items014NetWorkEnable = new List<ItemsComboBoxClass>();
                // In the network case, row 13 keeps only the general choice and ITEM_008_1,
                // dropping ITEM_013_2.
                items014NetWorkEnable.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
                items014NetWorkEnable.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_008_1 });

                // 入力機能リスト・機能の取得
                InputFunctionSetting setting014 = default(InputFunctionSetting);
                if (!this.MainModel.GetInputFunctionSettingFromIndex(id, ref setting014))
                {
                    return;
                }

                // ListId is assigned first so the SelectedFunction, PortNumber and SelectedPack
                // setters reach the right setting. Unless InputDisable is set, those setters write
                // to the model. For example, a copied port "3" differs from the new row's empty
                // port and runs ChangeInputFunctionPortNumber. A copied Pack of true runs the fill
                // step, because the new row starts with Pack off.
                this.Data.Insert(
                        id,
                        new InputFunctionListItemsClass(this.MainModel)
                        {
                            ListId = this.Data[id].ListId,
                            FunctionNumber = this.Data[id].FunctionNumber,
                            FunctionItems = items014NetWorkEnable,
                            SelectedFunction = setting014.FunctionSelect,
                            PortNumber = this.Data[id].PortNumber,
                            SelectedPack = this.Data[id].SelectedPack,
                            ErrorEffect = this.Data[id].ErrorEffect,
                            Foreground = this.Data[id].Foreground,
                            IsEnabled = this.Data[id].IsEnabled,
                            IsReadOnly = this.Data[id].IsReadOnly,
                            VisibilityPack = this.Data[id].VisibilityPack
                        });

                this.Data.RemoveAt(id + 1);
            }
            else
            {
                // 14行目
                List<ItemsComboBoxClass> items013 = new List<ItemsComboBoxClass>();
                // Standard list for row 13, the same as the one the constructor built.
                items013.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
                items013.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_008_1 });
                items013.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_013_2 });

                InputFunctionSetting setting013 = default(InputFunctionSetting);
                if (!this.MainModel.GetInputFunctionSettingFromIndex(id, ref setting013))
                {
                    return;
                }

                // IsReadOnly is assigned after Foreground, so its setter decides the final text
                // colour of the new row.
                this.Data.Insert(
                        id,
                        new InputFunctionListItemsClass(this.MainModel)
                        {
                            ListId = this.Data[id].ListId,
                            FunctionNumber = this.Data[id].FunctionNumber,
                            FunctionItems = items013,
                            SelectedFunction = setting013.FunctionSelect,
                            PortNumber = this.Data[id].PortNumber,
                            SelectedPack = this.Data[id].SelectedPack,
                            ErrorEffect = this.Data[id].ErrorEffect,
                            Foreground = this.Data[id].Foreground,
                            IsEnabled = this.Data[id].IsEnabled,
                            IsReadOnly = this.Data[id].IsReadOnly,
                            VisibilityPack = this.Data[id].VisibilityPack
                        });

                this.Data.RemoveAt(id + 1);
            }

            // 15を取得する
            id = 14;

            // ネットワーク製品が"入力なし"の場合
            if (func0Setting.FunctionSelect > 2)
            {
                // コンボボックスにネットワーク専用の内容を設定する
                List<ItemsComboBoxClass> items015NetWorkEnable = new List<ItemsComboBoxClass>();
                // In the network case, row 14 takes row 13's standard choices (ITEM_008_1 and
                // ITEM_013_2) in place of ITEM_014_1 and ITEM_014_2.
                items015NetWorkEnable.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
                items015NetWorkEnable.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_008_1 });
                items015NetWorkEnable.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_013_2 });

                // 入力機能リスト・機能の取得
                InputFunctionSetting setting015 = default(InputFunctionSetting);
                if (!this.MainModel.GetInputFunctionSettingFromIndex(id, ref setting015))
                {
                    return;
                }

                this.Data.Insert(
                        id,
                        new InputFunctionListItemsClass(this.MainModel)
                        {
                            ListId = this.Data[id].ListId,
                            FunctionNumber = this.Data[id].FunctionNumber,
                            FunctionItems = items015NetWorkEnable,
                            SelectedFunction = setting015.FunctionSelect,
                            PortNumber = this.Data[id].PortNumber,
                            SelectedPack = this.Data[id].SelectedPack,
                            ErrorEffect = this.Data[id].ErrorEffect,
                            Foreground = this.Data[id].Foreground,
                            IsEnabled = this.Data[id].IsEnabled,
                            IsReadOnly = this.Data[id].IsReadOnly,
                            VisibilityPack = this.Data[id].VisibilityPack
                        });

                this.Data.RemoveAt(id + 1);
            }
            else
            {
                // 15行目
                List<ItemsComboBoxClass> items014 = new List<ItemsComboBoxClass>();
                // Standard list for row 14, the same as the one the constructor built.
                items014.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_GENERAL });
                items014.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_014_1 });
                items014.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_INPUT_ITEM_014_2 });

                InputFunctionSetting setting014 = default(InputFunctionSetting);
                if (!this.MainModel.GetInputFunctionSettingFromIndex(id, ref setting014))
                {
                    return;
                }

                this.Data.Insert(
                        id,
                        new InputFunctionListItemsClass(this.MainModel)
                        {
                            ListId = this.Data[id].ListId,
                            FunctionNumber = this.Data[id].FunctionNumber,
                            FunctionItems = items014,
                            SelectedFunction = setting014.FunctionSelect,
                            PortNumber = this.Data[id].PortNumber,
                            SelectedPack = this.Data[id].SelectedPack,
                            ErrorEffect = this.Data[id].ErrorEffect,
                            Foreground = this.Data[id].Foreground,
                            IsEnabled = this.Data[id].IsEnabled,
                            IsReadOnly = this.Data[id].IsReadOnly,
                            VisibilityPack = this.Data[id].VisibilityPack
                        });

                // An early return at any of the lookups above leaves the rows already swapped in
                // place. Only the rows not yet reached keep their previous lists.
                this.Data.RemoveAt(id + 1);
            }
        }
    }
}
