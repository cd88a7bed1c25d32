/*
 * Builds and keeps up to date the rows of the output function table. There are 32 rows: the first
 * 16 are function numbers 300 to 315 in area 1, and the next 16 are the same numbers in area 2.
 * The constructor adds each row to Data and registers a default setting for it with MainModel,
 * then keeps the id the model returns on that row. Because of this, the position of each row and
 * the order of registration must match. UpdateOutputFunctionList later reloads every row from
 * MainModel by its position. MainModel raises two events that are handled here: both refresh the
 * shared OutputPortList, and a port number change also reloads this table.
 */
using IoOutputSetting.Models;
using IoOutputSetting.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Enum = IoOutputSetting.Common.Enum;

namespace IoOutputSetting.ViewModels
{
    /// <summary>
    /// 出力機能設定リスト ViewModel
    /// </summary>
    public class OutputFunctionListClass : BindableBase
    {
        #region プロパティ

        /// <summary>
        /// Shared model that stores the settings. The same instance is passed to every row item's
        /// constructor, so the rows and this list see the same state. Its two events drive the
        /// callbacks at the end of this class.
        /// </summary>
        private MainModelClass MainModel { get; set; }

        /// <summary>
        /// Port list view model that is shared with this list. The only thing this class does with
        /// it is call UpdateOutputPortList from the two event handlers.
        /// </summary>
        private OutputPortListClass OutputPortList { get; set; }

        /// <summary>
        /// Rows bound to the view, in a fixed order: positions 0 to 15 are area 1 for 300 to 315,
        /// and positions 16 to 31 are area 2. These positions are used as hardcoded list indices by
        /// the Set methods and as model indices by UpdateOutputFunctionList. Inserting, removing or
        /// reordering rows would make both of them point at the wrong row.
        /// </summary>
        public ObservableCollection<OutputFunctionListItemsClass> Data { get; set; }
            = new ObservableCollection<OutputFunctionListItemsClass>();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// The handlers are attached before SetOutputFunction runs. This means they are already in
        /// place for any event the model raises while the rows are being registered, and at that
        /// point Data may be only partly filled.
        /// </summary>
        public OutputFunctionListClass(MainModelClass model, OutputPortListClass view)
        {
            MainModel = model;
            // Only the reference is kept. This list calls UpdateOutputPortList on it and never
            // replaces it.
            OutputPortList = view;

            // 出力関数設定変更時、イベント登録
            MainModel.EventHandlerInputOutputFunctionSetting += new EventHandler(CallbackInputOutputFunctionSetting);

            // 出力ポート番号変更時、イベント登録
            MainModel.EventHandlerOutputPortNumberChanged += new EventHandler(CallbackInputPortNumber);

            // Adds all 32 rows and registers each one with MainModel. It does not call
            // UpdateOutputFunctionList, so each row shows its initializer values until the first
            // update runs.
            SetOutputFunction();
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 出力機能設定リスト ビューモデル・設定取得処理
        /// </summary>
        private void SetOutputFunction()
        {
            // 出力機能 機能番号300
            SetOutputFunction300();
            // 出力機能 機能番号301
            SetOutputFunction301();
            // 出力機能 機能番号302
            SetOutputFunction302();
            // 出力機能 機能番号303
            SetOutputFunction303();
            // 出力機能 機能番号304
            SetOutputFunction304();
            // 出力機能 機能番号305
            SetOutputFunction305();
            // 出力機能 機能番号306
            SetOutputFunction306();
            // 出力機能 機能番号307
            SetOutputFunction307();
            // 出力機能 機能番号308
            SetOutputFunction308();
            // 出力機能 機能番号309
            SetOutputFunction309();
            // 出力機能 機能番号310
            SetOutputFunction310();
            // 出力機能 機能番号311
            SetOutputFunction311();
            // 出力機能 機能番号312
            SetOutputFunction312();
            // 出力機能 機能番号313
            SetOutputFunction313();
            // 出力機能 機能番号314
            SetOutputFunction314();
            // 出力機能 機能番号315
            SetOutputFunction315();
            // 出力機能 機能番号300_2
            SetOutputFunction300_2();
            // 出力機能 機能番号301_2
            SetOutputFunction301_2();
            // 出力機能 機能番号302_2
            SetOutputFunction302_2();
            // 出力機能 機能番号303_2
            SetOutputFunction303_2();
            // 出力機能 機能番号304_2
            SetOutputFunction304_2();
            // 出力機能 機能番号305_2
            SetOutputFunction305_2();
            // 出力機能 機能番号306_2
            SetOutputFunction306_2();
            // 出力機能 機能番号307_2
            SetOutputFunction307_2();
            // 出力機能 機能番号308_2
            SetOutputFunction308_2();
            // 出力機能 機能番号309_2
            SetOutputFunction309_2();
            // 出力機能 機能番号310_2
            SetOutputFunction310_2();
            // 出力機能 機能番号311_2
            SetOutputFunction311_2();
            // 出力機能 機能番号312_2
            SetOutputFunction312_2();
            // 出力機能 機能番号313_2
            SetOutputFunction313_2();
            // 出力機能 機能番号314_2
            SetOutputFunction314_2();
            // 出力機能 機能番号315_2
            SetOutputFunction315_2();
        }

        /// <summary>
        /// 出力機能設定リスト ビューモデル・出力機能登録処理
        /// </summary>
        /// <param name="listIndex">出力機能リスト インデックス</param>
        /// <param name="functionIndex">出力機能 機能番号</param>
        private void AddOutputFunctionDataForModel(int listIndex, Enum.OutputFunction functionIndex)
        {
            // Every row starts from the same default setting: the function number cast from the
            // enum value, selection 0, port -1 and pack off.
            OutputFunctionSetting param = default(OutputFunctionSetting);
            param.FunctionNumber = (int)functionIndex;
            param.FunctionSelect = 0;
            // -1 means no port is assigned. UpdateOutputFunctionList shows any negative port as an
            // empty cell, so a freshly registered row has a blank port.
            param.PortNumber = -1;
            param.Pack = false;

            // This only rejects an index greater than Data.Count. Every caller adds its row before
            // calling here, so listIndex equals Data.Count - 1. For example, SetOutputFunction302
            // runs after two rows exist, adds the third row (Count becomes 3) and passes 2.
            if (Data.Count < listIndex)
            {
                // 異常
                throw new Exception("Invalid index value");
            }

            // The id returned by the model is stored on the row. UpdateOutputFunctionList later
            // replaces it with the ListId from the model's stored setting, or with -1 if the
            // lookup fails.
            Data[listIndex].ListId = MainModel.AddOutputFunctionSetting(param);
        }

        #region 出力機能設定リスト表示内容

        /// <summary>
        /// 出力機能 機能番号300
        /// </summary>
        private void SetOutputFunction300()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            // The area 1 list always starts with the general entry. Function 300 then adds eight
            // items, for nine entries in total, which is the longest list in this table.
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_2 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_3 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_4 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_5 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_6 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_7 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_8 });

            // Row 300 is the only row that sets VisibilityPack, and it hides it. Every other row
            // keeps whatever default the row item has.
            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_300,
                FunctionItems = comboBoxList,
                VisibilityPack = Visibility.Hidden
            });

            // Index 0 is correct only because SetOutputFunction calls this method first, while
            // Data is still empty.
            AddOutputFunctionDataForModel(0, Enum.OutputFunction.Number300);
        }

        /// <summary>
        /// 出力機能 機能番号301
        /// </summary>
        private void SetOutputFunction301()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            // Four entries for 301: the general entry plus three items.
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_301_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_301_2 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_301_3 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_301,
                FunctionItems = comboBoxList
            });

            // Index 1 is correct only if row 0 was added just before. If the call order in
            // SetOutputFunction changes, every hardcoded index after that point must change too.
            AddOutputFunctionDataForModel(1, Enum.OutputFunction.Number301);
        }

        /// <summary>
        /// 出力機能 機能番号302
        /// </summary>
        private void SetOutputFunction302()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            // Three entries: the general entry plus two items. Functions 302, 303 and 305 to 312
            // all use this same pattern.
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_302_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_302_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_302,
                FunctionItems = comboBoxList
            });

            // Third row added, so index 2.
            AddOutputFunctionDataForModel(2, Enum.OutputFunction.Number302);
        }

        /// <summary>
        /// 出力機能 機能番号303
        /// </summary>
        private void SetOutputFunction303()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_303_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_303_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_303,
                FunctionItems = comboBoxList
            });

            AddOutputFunctionDataForModel(3, Enum.OutputFunction.Number303);
        }

        /// <summary>
        /// 出力機能 機能番号304
        /// </summary>
        private void SetOutputFunction304()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            // Function 304 has three items after the general entry, so its list has four entries,
            // the same as 301.
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_304_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_304_2 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_304_3 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_304,
                FunctionItems = comboBoxList
            });

            // Index 4 matches the fifth row added.
            AddOutputFunctionDataForModel(4, Enum.OutputFunction.Number304);
        }

        /// <summary>
        /// 出力機能 機能番号305
        /// </summary>
        private void SetOutputFunction305()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_305_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_305_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_305,
                FunctionItems = comboBoxList
            });

            // Index 5 matches the sixth row added.
            AddOutputFunctionDataForModel(5, Enum.OutputFunction.Number305);
        }

        /// <summary>
        /// 出力機能 機能番号306
        /// </summary>
        private void SetOutputFunction306()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_306_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_306_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_306,
                FunctionItems = comboBoxList
            });

            // Index 6 matches the seventh row added.
            AddOutputFunctionDataForModel(6, Enum.OutputFunction.Number306);
        }

        /// <summary>
        /// 出力機能 機能番号307
        /// </summary>
        private void SetOutputFunction307()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_307_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_307_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_307,
                FunctionItems = comboBoxList
            });

            // Index 7 matches the eighth row added.
            AddOutputFunctionDataForModel(7, Enum.OutputFunction.Number307);
        }

        /// <summary>
        /// 出力機能 機能番号308
        /// </summary>
        private void SetOutputFunction308()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_308_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_308_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_308,
                FunctionItems = comboBoxList
            });

            // Index 8 matches the ninth row added.
            AddOutputFunctionDataForModel(8, Enum.OutputFunction.Number308);
        }

        /// <summary>
        /// 出力機能 機能番号309
        /// </summary>
        private void SetOutputFunction309()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_309_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_309_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_309,
                FunctionItems = comboBoxList
            });

            // Index 9 matches the tenth row added.
            AddOutputFunctionDataForModel(9, Enum.OutputFunction.Number309);
        }

        /// <summary>
        /// 出力機能 機能番号310
        /// </summary>
        private void SetOutputFunction310()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_310_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_310_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_310,
                FunctionItems = comboBoxList
            });

            // Index 10 matches the eleventh row added.
            AddOutputFunctionDataForModel(10, Enum.OutputFunction.Number310);
        }

        /// <summary>
        /// 出力機能 機能番号311
        /// </summary>
        private void SetOutputFunction311()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_311_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_311_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_311,
                FunctionItems = comboBoxList
            });

            // Index 11 matches the twelfth row added.
            AddOutputFunctionDataForModel(11, Enum.OutputFunction.Number311);
        }

        /// <summary>
        /// 出力機能 機能番号312
        /// </summary>
        private void SetOutputFunction312()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_312_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_312_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_312,
                FunctionItems = comboBoxList
            });

            // Index 12 matches the thirteenth row added.
            AddOutputFunctionDataForModel(12, Enum.OutputFunction.Number312);
        }

        /// <summary>
        /// 出力機能 機能番号313
        /// </summary>
        private void SetOutputFunction313()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            // Function 313 offers only the general entry, so its list has one entry. Functions 314
            // and 315 are built the same way.
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_313,
                FunctionItems = comboBoxList
            });

            // Index 13 matches the fourteenth row added.
            AddOutputFunctionDataForModel(13, Enum.OutputFunction.Number313);
        }

        /// <summary>
        /// 出力機能 機能番号314
        /// </summary>
        private void SetOutputFunction314()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_314,
                FunctionItems = comboBoxList
            });

            // Index 14 matches the fifteenth row added.
            AddOutputFunctionDataForModel(14, Enum.OutputFunction.Number314);
        }

        /// <summary>
        /// 出力機能 機能番号315
        /// </summary>
        private void SetOutputFunction315()
        {
            // エリア1
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_GENERAL });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_315,
                FunctionItems = comboBoxList
            });

            // Index 15 is the last area 1 row. UpdateOutputFunctionList uses "i > 15" to tell the
            // rows that follow apart from these.
            AddOutputFunctionDataForModel(15, Enum.OutputFunction.Number315);
        }

        /// <summary>
        /// 出力機能 機能番号300 エリア2
        /// </summary>
        private void SetOutputFunction300_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            // Area 2 lists start with the no-function entry instead of the general entry. After
            // that they repeat the same items as the area 1 list for the same function number.
            // Here that gives nine entries, the same as row 300.
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_2 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_3 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_4 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_5 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_6 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_7 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_300_8 });

            // Area 2 rows are created disabled. UpdateOutputFunctionList enables a row only when
            // its selection is not 0.
            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_300,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 16 is the first area 2 row. It is valid only because all 16 area 1 rows were
            // added before this method runs.
            AddOutputFunctionDataForModel(16, Enum.OutputFunction.Number300_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号301 エリア2
        /// </summary>
        private void SetOutputFunction301_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            // Same items as area 1 row 301, with the no-function entry first.
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_301_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_301_2 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_301_3 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_301,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 17 is the second area 2 row.
            AddOutputFunctionDataForModel(17, Enum.OutputFunction.Number301_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号302 エリア2
        /// </summary>
        private void SetOutputFunction302_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_302_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_302_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_302,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 18 is the third area 2 row.
            AddOutputFunctionDataForModel(18, Enum.OutputFunction.Number302_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号303 エリア2
        /// </summary>
        private void SetOutputFunction303_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_303_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_303_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_303,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 19 is the fourth area 2 row.
            AddOutputFunctionDataForModel(19, Enum.OutputFunction.Number303_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号304 エリア2
        /// </summary>
        private void SetOutputFunction304_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            // Four entries, matching area 1 row 304.
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_304_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_304_2 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_304_3 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_304,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 20 is the fifth area 2 row.
            AddOutputFunctionDataForModel(20, Enum.OutputFunction.Number304_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号305 エリア2
        /// </summary>
        private void SetOutputFunction305_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_305_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_305_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_305,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 21 is the sixth area 2 row.
            AddOutputFunctionDataForModel(21, Enum.OutputFunction.Number305_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号306 エリア2
        /// </summary>
        private void SetOutputFunction306_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_306_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_306_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_306,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 22 is the seventh area 2 row.
            AddOutputFunctionDataForModel(22, Enum.OutputFunction.Number306_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号307 エリア2
        /// </summary>
        private void SetOutputFunction307_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_307_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_307_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_307,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 23 is the eighth area 2 row.
            AddOutputFunctionDataForModel(23, Enum.OutputFunction.Number307_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号308 エリア2
        /// </summary>
        private void SetOutputFunction308_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_308_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_308_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_308,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 24 is the ninth area 2 row.
            AddOutputFunctionDataForModel(24, Enum.OutputFunction.Number308_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号309 エリア2
        /// </summary>
        private void SetOutputFunction309_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_309_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_309_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_309,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 25 is the tenth area 2 row.
            AddOutputFunctionDataForModel(25, Enum.OutputFunction.Number309_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号310 エリア2
        /// </summary>
        private void SetOutputFunction310_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_310_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_310_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_310,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 26 is the eleventh area 2 row.
            AddOutputFunctionDataForModel(26, Enum.OutputFunction.Number310_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号311 エリア2
        /// </summary>
        private void SetOutputFunction311_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_311_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_311_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_311,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 27 is the twelfth area 2 row.
            AddOutputFunctionDataForModel(27, Enum.OutputFunction.Number311_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号312 エリア2
        /// </summary>
        private void SetOutputFunction312_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_312_1 });
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_OUTPUT_ITEM_312_2 });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_312,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 28 is the thirteenth area 2 row.
            AddOutputFunctionDataForModel(28, Enum.OutputFunction.Number312_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号313 エリア2
        /// </summary>
        private void SetOutputFunction313_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            // Only the no-function entry is offered. This matches the one-entry list of area 1 row
            // 313.
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_313,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 29 is the fourteenth area 2 row.
            AddOutputFunctionDataForModel(29, Enum.OutputFunction.Number313_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号314 エリア2
        /// </summary>
        private void SetOutputFunction314_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_314,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 30 is the fifteenth area 2 row.
            AddOutputFunctionDataForModel(30, Enum.OutputFunction.Number314_Area2);
        }

        /// <summary>
        /// 出力機能 機能番号315 エリア2
        /// </summary>
        private void SetOutputFunction315_2()
        {
            // エリア2
            List<ItemsComboBoxClass> comboBoxList = new List<ItemsComboBoxClass>();

            // Like rows 313 and 314 in area 2, this row offers only the no-function entry.
            comboBoxList.Add(new ItemsComboBoxClass { Value = Resources.RES_STR_NO_FUNCTION });

            Data.Add(new OutputFunctionListItemsClass(MainModel) {
                FunctionNumber = Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_315,
                FunctionItems = comboBoxList,
                IsEnabled = false
            });

            // Index 31 is the final row, which brings Data to 32 entries.
            AddOutputFunctionDataForModel(31, Enum.OutputFunction.Number315_Area2);
        }

        #endregion

        /// <summary>
        /// 出力機能設定リスト ビューモデル・表示更新処理
        /// </summary>
        public void UpdateOutputFunctionList()
        {
            // The flag is raised on the shared MainModel for the whole reload and lowered only
            // after every row has been written. Row items hold the same MainModel, so they can see
            // this flag while their properties are being rewritten below.
            MainModel.InputDisable = true;

            // A single struct is reused for every row and passed by ref to the lookup. Its fields
            // are read only in the success branch, so values from an earlier row are never copied
            // into a row whose lookup failed.
            OutputFunctionSetting functionSetting = default(OutputFunctionSetting);

            // Each row is matched to the model setting at the same index i. This relies on the
            // rows in Data being in the same order as their settings were registered.
            for (int i = 0; i < Data.Count; i++)
            {
                // If the model has no setting at this index, the row is reset: id -1, selection 0,
                // empty port and pack off.
                if (MainModel.GetOutputFunctionSettingFromIndex(i, ref functionSetting) == false)
                {
                    Data[i].ListId = -1;
                    Data[i].SelectedFunction = 0;
                    Data[i].PortNumber = "";
                    Data[i].SelectedPack = false;
                }
                else
                {
                    // On success, the id, selection and pack come straight from the stored
                    // setting. Only the port number is converted before it is assigned.
                    Data[i].ListId = functionSetting.ListId;
                    Data[i].SelectedFunction = functionSetting.FunctionSelect;
                    // A negative port is shown as an empty cell, and any other port is shown as
                    // its decimal text. For example, the default -1 from
                    // AddOutputFunctionDataForModel becomes "", while 5 becomes "5".
                    if (functionSetting.PortNumber < 0)
                    {
                        Data[i].PortNumber = "";
                    }
                    else
                    {
                        Data[i].PortNumber = functionSetting.PortNumber.ToString();
                    }
                    Data[i].SelectedPack = functionSetting.Pack;
                }

                // A packed row becomes read-only. IsReadOnly is derived from SelectedPack at this
                // point, which is before the area 2 block below may reset SelectedPack to false.
                if (Data[i].SelectedPack == false)
                {
                    Data[i].IsReadOnly = false;
                }
                else
                {
                    Data[i].IsReadOnly = true;
                }

                // Indices 16 to 31 are the area 2 rows. Area 1 rows 0 to 15 skip this block, so
                // their enabled state stays as it was when they were built.
                if (i > 15)
                {
                    // An area 2 row with selection 0 is disabled, and its pack and port are
                    // cleared on the row. For example, row 20 (304 in area 2) with selection 0 and
                    // port 7 ends up disabled with an empty port and pack off.
                    if (Data[i].SelectedFunction == 0)
                    {
                        Data[i].IsEnabled = false;
                        Data[i].SelectedPack = false;
                        Data[i].PortNumber = "";
                    }
                    else
                    {
                        // Any selection other than 0 re-enables the row. These rows start disabled
                        // in their Set methods, so this is the only place in this class that turns
                        // them on.
                        Data[i].IsEnabled = true;
                    }
                }
            }

            // The flag is lowered only after all 32 rows have been written.
            MainModel.InputDisable = false;
        }

        /// <summary>
        /// 出力機能設定リスト ビューモデル・出力機能設定変更時イベント処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void CallbackInputOutputFunctionSetting(object sender, EventArgs e)
        {
            // A function setting change only refreshes the port list. This table is not reloaded
            // here, unlike the port number handler below.
            OutputPortList.UpdateOutputPortList();
        }

        /// <summary>
        /// 出力機能設定リスト ビューモデル・ポート番号変更時イベント処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void CallbackInputPortNumber(object sender, EventArgs e)
        {
            // Visits every row, area 1 and area 2 alike.
            for (int i = 0; i < Data.Count; i++)
            {
                string portNumber = Data[i].PortNumber;

                // Writing the same string back runs the row's PortNumber setter again with its
                // current text. The value held in Data does not change.
                Data[i].PortNumber = portNumber;
            }

            // The port list is refreshed first. Then UpdateOutputFunctionList overwrites every row
            // from MainModel, including the port strings that were just written back.
            OutputPortList.UpdateOutputPortList();

            UpdateOutputFunctionList();
        }

        #endregion
    }
}
