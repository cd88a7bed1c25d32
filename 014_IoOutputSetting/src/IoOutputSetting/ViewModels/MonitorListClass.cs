/*
 * Builds the nine rows of the monitor source-output list and keeps them in step with the main
 * model. The constructor fills shared axis, function and type choice lists from the axis group
 * data and the power supply unit count, then adds nine rows that all reference the same three
 * lists. Model events refresh the output port list, then either reload every row from the
 * registered monitor settings (UpdateMonitorDataList) or only widen the range of editable rows.
 * During a reload MainModel.InputDisable is held true, so the row setters mostly just store and
 * notify instead of writing back to the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using IoOutputSetting.Models;
using IoOutputSetting.Properties;

namespace IoOutputSetting.ViewModels
{
    /// <summary>
    /// モニタソース出力のValue View
    /// </summary>
    public class MonitorListClass : BindableBase
    {
        /// <summary>
        /// Source of axis data, registered monitor settings and the InputDisable flag shared with
        /// every row.
        /// </summary>
        private MainModelClass MainModel { get; set; }
        /// <summary>
        /// Port list that is refreshed before every reload or editability pass triggered by a model
        /// event.
        /// </summary>
        private OutputPortListClass OutputPortList { get; set; }
        /// <summary>
        /// Valueデータ
        /// </summary>
        public ObservableCollection<MonitorListItemsClass> Data { get; set; } = new ObservableCollection<MonitorListItemsClass>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">メインモデル</param>
        /// <param name="view">出力ポート番号モデル</param>
        public MonitorListClass(MainModelClass model, OutputPortListClass view)
        {
            /* メインモデルのインスタンスを取得 */
            MainModel = model;
            OutputPortList = view;
            /* イベントハンドラの追加 */
            MainModel.EventHandlerInputMonitorSetting += CallbackInputMonitorSetting;
            // Port number changes and deletions both reload all rows from the model; a monitor
            // setting input only refreshes ports and editability.
            MainModel.EventHandlerMonitorPortNumberChanged += CallbackInputPortNumber;
            MainModel.EventHandlerDeleteMonitorSetting += CallbackDelete;

            /* 軸のItemsを生成する */
            List<ItemsComboBoxClass> AxisList = new List<ItemsComboBoxClass>();
            // retAxisGrp and retAxisNum receive the group and axis number that
            // GetAxisDataFromIndex returns for each index.
            int retAxisGrp;
            int retAxisNum;
            // viewMode stays true only if no resolvable axis among the first eight indices belongs
            // to group 2; it decides the label format of every axis entry.
            bool viewMode = true;
            // First pass scans indices 0 to 7 and stops at the first index the axis group data
            // cannot resolve, so only the leading run of resolvable axes counts.
            for (int i = 0; i < 8; i++)
            {
                if (MainModel.AxisGroupData.GetAxisDataFromIndex(i,
                                                                out retAxisGrp,
                                                                out retAxisNum) == false)
                {
                    break;
                }

                /* 補助軸が存在する場合は大列のみの表示(12～13の何れか)にする */
                if (retAxisGrp == 2)
                {
                    viewMode = false;
                }
            }
            // Second pass walks the same indices in the same order, so a combobox index equals the
            // axis index that the row setters later pass to GetAxisDataFromIndex.
            for (int i = 0; i < 8; i++)
            {
                if (MainModel.AxisGroupData.GetAxisDataFromIndex(i,
                                                                out retAxisGrp,
                                                                out retAxisNum) == false)
                {
                    break;
                }

                /* 補助軸でない場合は小列のみ表示、補助軸は大列のみ表示 */
                if (viewMode == false)
                {
                    // With a group-2 axis present, every label carries its group, e.g. axis 3 in
                    // group 1 becomes "3(" followed by the group label resource and "1)".
                    AxisList.Add(new ItemsComboBoxClass()
                    {
                        Value = (retAxisNum.ToString() + "(" +
                                  Resources.RES_STR_AXIS_GROUP_NUMBER +
                                  retAxisGrp.ToString() + ")")
                    });
                }
                else
                {
                    // Otherwise the label is the bare axis number, e.g. "3".
                    AxisList.Add(new ItemsComboBoxClass()
                    {
                        Value = (retAxisNum.ToString())
                    });
                }
            }

            /* 出力番号のItemsを生成する */
            List<ItemsComboBoxClass> FunctionList = new List<ItemsComboBoxClass>();
            // Entries 0 to 19 are always offered; a row stores the chosen index directly as its
            // function number.
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_01) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_02) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_03) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_04) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_05) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_06) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_07) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_08) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_09) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_10) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_11) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_12) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_13) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_14) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_15) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_16) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_17) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_18) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_19) });
            FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_20) });
            // Indices 20 to 26 are offered only when PowerSupplyUnits is nonzero; for these a row
            // shows a text box in place of the axis combobox and its word size depends on the unit
            // count.
            if (MainModel.PowerSupplyUnits != 0)
            {
                FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_21) });
                FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_22) });
                FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_23) });
                FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_24) });
                FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_25) });
                FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_26) });
                FunctionList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_MONITOR_ITEM_27) });
            }

            /* 出力方式のItemsを生成する */
            List<ItemsComboBoxClass> TypeList = new List<ItemsComboBoxClass>();
            // TypeList has a single entry, so the only valid type index is 0.
            TypeList.Add(new ItemsComboBoxClass() { Value = (Resources.RES_STR_BIN) });

            /* Valueのデフォルトを設定する */
            Data.Add(new MonitorListItemsClass(MainModel, 2, 8)
            {
                ImageFile = "../Image/MonitorImageFile1.jpg",
                AxisItems = AxisList,
                FunctionItems = FunctionList,
                TypeItems = TypeList,
                VisibilityPack = Visibility.Hidden,
                IsEnabled = true
            });
            // Rows 1 to 8 keep the default Visibility (Visible) for the pack checkbox and start
            // disabled until PermissionSettingMonitorDataList enables them; only row 0 hides the
            // pack checkbox and starts enabled.
            Data.Add(new MonitorListItemsClass(MainModel, 2, 8)
            {
                ImageFile = "../Image/MonitorImageFile2.jpg",
                AxisItems = AxisList,
                FunctionItems = FunctionList,
                TypeItems = TypeList
            });
            Data.Add(new MonitorListItemsClass(MainModel, 2, 8)
            {
                ImageFile = "../Image/MonitorImageFile3.jpg",
                AxisItems = AxisList,
                FunctionItems = FunctionList,
                TypeItems = TypeList
            });
            Data.Add(new MonitorListItemsClass(MainModel, 2, 8)
            {
                ImageFile = "../Image/MonitorImageFile4.jpg",
                AxisItems = AxisList,
                FunctionItems = FunctionList,
                TypeItems = TypeList
            });
            Data.Add(new MonitorListItemsClass(MainModel, 2, 8)
            {
                ImageFile = "../Image/MonitorImageFile5.jpg",
                AxisItems = AxisList,
                FunctionItems = FunctionList,
                TypeItems = TypeList
            });
            Data.Add(new MonitorListItemsClass(MainModel, 2, 8)
            {
                ImageFile = "../Image/MonitorImageFile6.jpg",
                AxisItems = AxisList,
                FunctionItems = FunctionList,
                TypeItems = TypeList
            });
            Data.Add(new MonitorListItemsClass(MainModel, 2, 8)
            {
                ImageFile = "../Image/MonitorImageFile7.jpg",
                AxisItems = AxisList,
                FunctionItems = FunctionList,
                TypeItems = TypeList
            });
            Data.Add(new MonitorListItemsClass(MainModel, 2, 8)
            {
                ImageFile = "../Image/MonitorImageFile8.jpg",
                AxisItems = AxisList,
                FunctionItems = FunctionList,
                TypeItems = TypeList
            });
            Data.Add(new MonitorListItemsClass(MainModel, 2, 8)
            {
                ImageFile = "../Image/MonitorImageFile9.jpg",
                AxisItems = AxisList,
                FunctionItems = FunctionList,
                TypeItems = TypeList
            });
        }

        /// <summary>
        /// ソース出力モニタ設定の入力時に、
        /// ローカルIOの値リストを更新する
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベントデータ</param>
        private void CallbackInputMonitorSetting(object sender, EventArgs e)
        {
            // Refreshes the port list and then widens the editable range; rows are not reloaded
            // here, so their values stay as entered.
            OutputPortList.UpdateOutputPortList();
            PermissionSettingMonitorDataList();
        }

        /// <summary>
        /// ポート番号が更新された際に、
        /// 現在の設定を取得する
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベントデータ</param>
        private void CallbackInputPortNumber(object sender, EventArgs e)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                string value = Data[i].PortNumber;
                Data[i].PortNumber = value;
            }
            OutputPortList.UpdateOutputPortList();
            // Reloads every row from the registered monitor settings, which also re-applies the
            // editable range.
            UpdateMonitorDataList();
        }

        /// <summary>
        /// ソース出力モニタ設定の削除時に、
        /// ローカルIOの値リストを更新する
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベントデータ</param>
        private void CallbackDelete(object sender, EventArgs e)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                string value = Data[i].PortNumber;
                Data[i].PortNumber = value;
            }
            OutputPortList.UpdateOutputPortList();
            // Same sequence as for a port number change: each row is refilled from whatever
            // setting the model returns for its index, and indices without a setting are cleared
            // to the empty state.
            UpdateMonitorDataList();
        }

        /// <summary>
        /// Valueデータをクリアする
        /// </summary>
        public void ClearMonitorDataList()
        {
            /* 全てのアイテムの内容をクリアする */
            for (int i = 0; i < Data.Count; i++)
            {
                // Resets every row to its unselected state: -1 for the id and the indices, empty
                // port text, pack off and no error highlight.
                Data[i].ListId = -1;
                Data[i].SelectedFunction = -1;
                Data[i].SelectedAxis = -1;
                Data[i].PortNumber = "";
                Data[i].SelectedType = -1;
                Data[i].SelectedPack = false;
                // ComboBoxVisible true brings back the axis combobox in place of the text box.
                Data[i].ComboBoxVisible = true;
                Data[i].ErrorEffect = false;
            }

            /* 全てのアイテムをディセーブルで初期化する */
            for (int i = 0; i < Data.Count; i++)
            {
                // All rows are disabled, then row 0 alone is re-enabled; Data always holds the
                // nine rows added in the constructor, so index 0 exists.
                Data[i].IsEnabled = false;
            }

            /* 1行目のみ操作可能とする*/
            Data[0].IsEnabled = true;
        }

        /// <summary>
        /// DCSに登録されているMonitorDataListを更新する
        /// </summary>
        public void UpdateMonitorDataList()
        {
            /* コンボボックス値セット中はイベント情報を処理しない */
            MainModel.InputDisable = true;

            // One settings object is reused for every row; it is passed by ref to each lookup and
            // read only when that lookup returns true.
            MonitorDataSetting monitorData = new MonitorDataSetting();

            // Row i is loaded from the model's i-th monitor setting; a false lookup means there is
            // no i-th setting and the row is cleared.
            for (int i = 0; i < Data.Count; i++)
            {
                /* 現在の設定を更新する */
                if (MainModel.GetMonitorDataSettingFromIndex(i,
                                                            ref monitorData) == true)
                {
                    /* 軸グループNo,軸No → CB用の軸Indexに変換する */
                    int retAxisGrpNum = monitorData.AxisGroupNumber;
                    int retAxisNum = monitorData.AxisNumber;
                    // Converts the stored group and axis back to a combobox index, the reverse of
                    // the GetAxisDataFromIndex mapping used to build AxisList.
                    int SelectedAxis = MainModel.AxisGroupData.GetIndex(retAxisGrpNum, retAxisNum);

                    if (i < 0)
                    {
                        continue;
                    }

                    // ListId is assigned before SelectedFunction so the SelectedFunction setter
                    // sees an id and looks up this entry instead of trying to register a new one.
                    Data[i].ListId = monitorData.ListId;
                    Data[i].SelectedFunction = monitorData.FunctionNumber;
                    Data[i].SelectedAxis = SelectedAxis;
                    // A negative stored port means no port and is shown as an empty text box.
                    if (monitorData.PortNumber < 0)
                    {
                        Data[i].PortNumber = "";
                    }
                    else
                    {
                        Data[i].PortNumber = monitorData.PortNumber.ToString();
                    }
                    /* 出力方式が未選択の場合は0とする */
                    if (Data[i].SelectedType < 0)
                    {
                        Data[i].SelectedType = 0;
                    }
                    // Under InputDisable the SelectedPack setter only stores and notifies, so
                    // loading the pack flag does not request a fill setting.
                    Data[i].SelectedPack = monitorData.Pack;
                }
                else
                {
                    Data[i].ListId = -1;
                    Data[i].SelectedFunction = -1;
                    Data[i].SelectedAxis = -1;
                    Data[i].PortNumber = "";
                    Data[i].SelectedType = -1;
                    Data[i].SelectedPack = false;
                    Data[i].ComboBoxVisible = true;
                }

                // The port box is read-only exactly when pack is on, for loaded and cleared rows
                // alike.
                if (Data[i].SelectedPack == false)
                {
                    Data[i].IsReadOnly = false;
                }
                else
                {
                    Data[i].IsReadOnly = true;
                }
            }

            /* 1行目から設定する行列の次行を編集可能とする */
            PermissionSettingMonitorDataList();

            /* コンボボックス値セット終了後はイベント情報を処理する */
            MainModel.InputDisable = false;
        }

        /// <summary>
        /// Monitorアイテムの有効/無効を切り替える
        /// 1行目から設定する行列の次行を編集可能とする
        /// </summary>
        public void PermissionSettingMonitorDataList()
        {
            // line counts how many leading rows become enabled; starting at 1 keeps row 0 editable
            // even when nothing is set.
            int line = 1;

            /* 未入力でない場合は1行目から設定する行列の次行を編集可能とする */
            for (int i = 0; i < Data.Count; i++)
            {
                // A row counts as set when it has a function, a port and either an axis or a
                // function above 19, which needs no axis choice.
                if ((Data[i].SelectedFunction > 19) ||
                     (Data[i].SelectedAxis >= 0))
                {
                    if ((Data[i].SelectedFunction >= 0) &&
                            (Data[i].PortNumber != ""))
                    {
                        // The last set row decides the range, e.g. rows 0 and 2 set give line = 4,
                        // enabling rows 0 to 3 so the row after the last set one is open for
                        // input.
                        line = i + 2;
                    }
                }
            }

            /* 表示可能行数を超えた場合は最大行までしか設定できない */
            if (line > Data.Count)
            {
                // If row 8 is set, line becomes 10 and is clamped to 9, the row count.
                line = Data.Count;
            }

            /* 1行目から設定されている行列の次行までを編集可能とする */
            for (int i = 0; i < line; i++)
            {
                // Only enables; rows at or beyond line keep whatever IsEnabled value they already
                // had.
                Data[i].IsEnabled = true;
            }
        }
    }
}
