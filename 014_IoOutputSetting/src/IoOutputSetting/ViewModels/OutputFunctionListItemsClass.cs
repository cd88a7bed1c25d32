/*
 * Holds the state of one output-function row and writes user edits of the function choice, port
 * and pack flag into the output function setting registered under ListId. Unlike the monitor rows
 * these setters never register a setting; each edit reads the setting for ListId, changes one
 * field, writes it back and requests a refresh of the output function screen. While
 * MainModel.InputDisable is true the setters only store and notify. For rows whose FunctionNumber
 * matches one of sixteen listed resource labels, choosing index 0 disables the row and clears its
 * pack flag and port.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IoOutputSetting.Models;

namespace IoOutputSetting.ViewModels
{
    public class OutputFunctionListItemsClass : BindableBase
    {
        /// <summary>
        /// Source of the output function settings and of the InputDisable flag.
        /// </summary>
        private MainModelClass MainModel { get; set; }
        /// <summary>
        /// Row label text, compared against resource strings in SelectedFunction to find the rows
        /// that can be switched off.
        /// </summary>
        private string _functionNumber;
        private int _selectedFunctionIndex;
        private string _portNumber = "";
        private int _listId = -1;
        private bool _selectedPack;
        /// <summary>
        /// Rows start enabled; SelectedFunction disables some of them.
        /// </summary>
        private bool _isEnabled = true;
        private System.Windows.Visibility _visibilityPack;
        private bool _isReadOnly;
        private bool _errorEffect;
        private object _foreground = Brushes.Black;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">メインモデル</param>
        public OutputFunctionListItemsClass(MainModelClass model)
        {
            /* メインモデルのインスタンスを取得 */
            MainModel = model;
        }

        /// <summary>
        /// 出力番号を設定する
        /// </summary>
        public string FunctionNumber
        {
            get
            {
                return _functionNumber;
            }
            set
            {
                // The label is display text only; setting it writes nothing to the model.
                _functionNumber = value;
                OnPropertyChanged("FunctionNumber");
            }
        }

        /// <summary>
        /// 選択番号のItemsを設定する
        /// </summary>
        public List<ItemsComboBoxClass> FunctionItems { get; set; }

        /// <summary>
        /// 選択されたコンボボックスのインデックスを返す
        /// </summary>
        public int SelectedFunction
        {
            get
            {
                return _selectedFunctionIndex;
            }
            set
            {
                // During a reload the index is only stored and notified.
                if (MainModel.InputDisable == true)
                {
                    _selectedFunctionIndex = value;
                    OnPropertyChanged("SelectedFunction");
                    return;
                }

                /* 登録データを更新する */
                OutputFunctionSetting dataSetting = new OutputFunctionSetting();

                // If no setting is registered for ListId, the edit is dropped without storing the
                // new index.
                if (MainModel.GetOutputFunctionSetting(ListId, ref dataSetting) == false)
                {
                    return;
                }
                dataSetting.FunctionSelect = value;
                MainModel.SetOutputFunctionSetting(ListId, dataSetting);

                // The setting is saved in both cases, but the screen refresh is requested only
                // when the index actually changes.
                if (_selectedFunctionIndex != value)
                {
                    MainModel.InputOutputFunctionSetting();
                }
                _selectedFunctionIndex = value;
                OnPropertyChanged("SelectedFunction");

                /* 「汎用出力」「汎用出力(出力選択付き)」「外部プログラムブレーキ」
                   出力用の場合は、番号が「-」の場合はポート番号、
                   「範囲一括設定」項目を変更不可に設定する */
                if ((_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_300) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_301) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_302) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_303) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_304) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_305) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_306) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_307) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_308) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_309) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_310) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_311) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_312) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_313) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_314) ||
                    (_functionNumber == Properties.Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_315))
                {
                    // Index 0 disables the row, then clears pack and port through their setters,
                    // which also update the model since InputDisable is false here; a non-empty
                    // port is sent as -1 through ChangeOutputFunctionPortNumber.
                    if (_selectedFunctionIndex == 0)
                    {
                        IsEnabled = false;
                        SelectedPack = false;
                        PortNumber = "";
                    }
                    else
                    {
                        // Any other index re-enables the row; pack and port keep their values.
                        IsEnabled = true;
                    }
                }
            }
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
                // During a reload the text is stored without the equality check below.
                if (MainModel.InputDisable == true)
                {
                    _portNumber = value;
                    OnPropertyChanged("PortNumber");
                    OnPropertyChanged("BackGroundColor");
                    return;
                }

                /* 変更がない場合は何もしない */
                if (_portNumber == value)
                {
                    return;
                }
                _portNumber = value;
                OnPropertyChanged("PortNumber");
                OnPropertyChanged("BackGroundColor");

                int value_int = 0;
                if (_portNumber != "")
                {
                    // Port text must parse as an Int32 or Convert.ToInt32 throws; empty text is
                    // sent as -1, meaning no port.
                    value_int = System.Convert.ToInt32(_portNumber);
                }
                else
                {
                    value_int = -1;
                }

                /* 出力ポート番号を変更する */
                MainModel.ChangeOutputFunctionPortNumber(ListId, value_int);

                /* ソース出力設定画面を更新する */
                MainModel.InputOutputFunctionSetting();
            }
        }

        /// <summary>
        /// 範囲一括設定チェックボックスの状態を設定する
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
                    // During a reload the value is only stored; the read-only state is not
                    // touched.
                    _selectedPack = value;
                    OnPropertyChanged("SelectedPack");
                    return;
                }

                /* 登録データを更新する */
                OutputFunctionSetting dataSetting = new OutputFunctionSetting();

                // The flag is saved to the model before the early return, so a repeated true still
                // writes.
                if (MainModel.GetOutputFunctionSetting(ListId, ref dataSetting) == true)
                {
                    dataSetting.Pack = value;
                    MainModel.SetOutputFunctionSetting(ListId, dataSetting);
                }

                /* 「範囲一括設定」ボタンの場合以下の処理を行う必要がない */
                if ((_selectedPack == true) && (value == true))
                {
                    // A repeated true skips the read-only update and the fill request.
                    return;
                }

                _selectedPack = value;
                OnPropertyChanged("SelectedPack");

                /* 範囲一括設定ボタンが選択されていない場合は、
                   入力枠を数値入力許可に変更する */
                if (_selectedPack == false)
                {
                    // Turning pack off only unlocks the port box and requests no refresh.
                    IsReadOnly = false;
                }
                else
                {
                    IsReadOnly = true;

                    /* ポート番号未入力でなければポート番号を取得する */
                    if (_portNumber != "")
                    {
                        // Non-empty port text must parse as an Int32 here, or Convert.ToInt32
                        // throws before the fill is requested.
                        System.Convert.ToInt32(_portNumber);
                    }

                    /* ソース出力設定画面を更新する */
                    MainModel.EnableOutputFunctionFillSetting(ListId);
                    MainModel.InputOutputFunctionSetting();
                }
            }
        }

        /// <summary>
        /// 範囲一括設定チェックボックス表示を設定する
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
        /// 出力機能項目入力Listの各アイテムの描画の有効・無効を設定を行う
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
                // Locked boxes use DarkGray text, editable ones Black.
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
                // BackGroundColor depends on this flag, so it is notified too.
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
    }
}
