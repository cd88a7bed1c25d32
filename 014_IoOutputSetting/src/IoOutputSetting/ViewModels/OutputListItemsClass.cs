/*
 * Each instance supplies one row of sixteen output-port cells to a data-bound view: an image path
 * and a tooltip text for each column. Image cells depend only on a PortStatus that outside code
 * writes into the row, and each write raises a change notification for the matching image
 * property. Tooltip cells are built again on every read: the column's port number (PortNumber plus
 * the column offset) is sent to the shared MainModelClass for its status. That status then goes to
 * a monitor or an input/output-function builder, which reads the port's setting back from the
 * model and joins localized resource strings. PortNumber and the model must both be in place
 * before any tooltip is read.
 */
using System.Collections.Generic;
using IoOutputSetting.Common.Enum;
using IoOutputSetting.Models;
using IoOutputSetting.Properties;

namespace IoOutputSetting.ViewModels
{
    /// <summary>
    /// OnPropertyChanged is not declared here, so it comes from BindableBase. It is the only way
    /// this row tells the view that a cell changed.
    /// </summary>
    public class OutputListItemsClass : BindableBase
    {
        /// <summary>
        /// This is the model handed in at construction, used by every tooltip getter for port
        /// status, list ids, settings and port symbols. The image properties never touch it. If it
        /// is null, only tooltip reads fail, with a NullReferenceException on first use.
        /// </summary>
        private MainModelClass MainModel { get; set; }

        /// <summary>
        /// The row keeps the model reference it is given and does nothing else. PortNumber is left
        /// at 0 until the caller assigns it, so tooltips read before that query ports 0 to 15.
        /// </summary>
        public OutputListItemsClass(MainModelClass model)
        {
            // The row stores the reference as given, so every row built from one model reads the
            // same live data.
            MainModel = model;
        }

        /// <summary>
        /// This is the port shown in column 1; column n shows PortNumber + n - 1. For example, with
        /// PortNumber 32, Column16Help asks about port 47. The setter raises no notification, so a
        /// binding to a tooltip does not refresh on its own after this changes.
        /// </summary>
        public int PortNumber { get; set; }

        /// <summary>
        /// Turns a PortStatus into a relative path under "../Image/". Every listed status has its
        /// own file, and the nine monitor statuses map one to one onto MonitorImageFile1 to
        /// MonitorImageFile9.
        /// </summary>
        private string GetImageFile(PortStatus status)
        {
            string contentImageFile;
            // Each case assigns the variable and breaks, and the default covers everything else,
            // so the return always has a non-null path.
            switch (status)
            {
                case PortStatus.OutOfRange:         // OutOfRange
                    contentImageFile = "../Image/OutOfRangeImageFile.jpg";
                    break;
                case PortStatus.DuplicateSetting:   // Duplicate
                    contentImageFile = "../Image/DuplicateImageFile.jpg";
                    break;
                case PortStatus.Reserved:           // Reserved
                    contentImageFile = "../Image/ReservedImageFile.jpg";
                    break;
                case PortStatus.FieldBus:           // FieldBus
                    contentImageFile = "../Image/FieldBusImageFile.jpg";
                    break;
                case PortStatus.NonFieldBus:        // NonFieldBus
                    contentImageFile = "../Image/NonFieldBusImageFile.jpg";
                    break;
                case PortStatus.Function:           // Function
                    // The Function status uses a file whose name differs from its case label,
                    // InOutFunctionImageFile, so a rename of the image assets must keep this path
                    // in step.
                    contentImageFile = "../Image/InOutFunctionImageFile.jpg";
                    break;
                case PortStatus.Monitor1:           // Monitor1
                    contentImageFile = "../Image/MonitorImageFile1.jpg";
                    break;
                case PortStatus.Monitor2:           // Monitor2
                    contentImageFile = "../Image/MonitorImageFile2.jpg";
                    break;
                case PortStatus.Monitor3:           // Monitor3
                    contentImageFile = "../Image/MonitorImageFile3.jpg";
                    break;
                case PortStatus.Monitor4:           // Monitor4
                    contentImageFile = "../Image/MonitorImageFile4.jpg";
                    break;
                case PortStatus.Monitor5:           // Monitor5
                    contentImageFile = "../Image/MonitorImageFile5.jpg";
                    break;
                case PortStatus.Monitor6:           // Monitor6
                    contentImageFile = "../Image/MonitorImageFile6.jpg";
                    break;
                case PortStatus.Monitor7:           // Monitor7
                    contentImageFile = "../Image/MonitorImageFile7.jpg";
                    break;
                case PortStatus.Monitor8:           // Monitor8
                    contentImageFile = "../Image/MonitorImageFile8.jpg";
                    break;
                case PortStatus.Monitor9:           // Monitor9
                    contentImageFile = "../Image/MonitorImageFile9.jpg";
                    break;
                // Any value not listed, such as an integer cast into PortStatus, gets the same
                // image as OutOfRange, so the view cannot tell an unknown status from an
                // out-of-range one.
                default:
                    contentImageFile = "../Image/OutOfRangeImageFile.jpg";
                    break;
            }
            // The path is recomputed on every call; nothing is cached, so a changed status always
            // shows on the next read.
            return contentImageFile;
        }

        #region 出力情報表示関連
        //--------------------------------------------------
        // 出力情報表示関連
        //--------------------------------------------------

        #region Column1 Image File

        private PortStatus _selectedColumn1PortStatus;

        /// <summary>
        /// Despite its name, this holds a PortStatus, not a file. Outside code writes the status
        /// here, and Column1ImageFile derives the path from it. The setter never checks for an
        /// equal value, so writing the same status again still raises a notification.
        /// </summary>
        public PortStatus SelectedColumn1ImageFile
        {
            // This returns the stored status untouched; before the first write it holds the enum's
            // default value, which GetImageFile then maps like any other status.
            get { return _selectedColumn1PortStatus; }
            set
            {
                // The field must be written before the notification below, since the view reads
                // Column1ImageFile during that notification and must already see the new status.
                _selectedColumn1PortStatus = value;
                // Only the derived image property is announced, not this property itself, so a
                // binding placed directly on SelectedColumn1ImageFile would not refresh.
                OnPropertyChanged(nameof(Column1ImageFile));
            }
        }

        /// <summary>
        /// This read-only property has no backing field; it is re-evaluated whenever the view
        /// reacts to the notification raised by the matching setter.
        /// </summary>
        public string Column1ImageFile
        {
            // The path comes from the stored status, not from MainModel, so the image can show a
            // different status from the tooltip, which asks the model live.
            get { return GetImageFile(SelectedColumn1ImageFile); }
        }
        #endregion

        #region Column2 Image File

        /// <summary>
        /// This holds the status for column 2; the view never sees it directly, only through the
        /// path derived from it.
        /// </summary>
        private PortStatus _selectedColumn2PortStatus;

        /// <summary>
        /// Writing here re-announces Column2ImageFile with no equality check, the same pattern as
        /// column 1.
        /// </summary>
        public PortStatus SelectedColumn2ImageFile
        {
            get { return _selectedColumn2PortStatus; }
            set
            {
                // The field is set first so the read triggered by the notification returns the new
                // path.
                _selectedColumn2PortStatus = value;
                OnPropertyChanged(nameof(Column2ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 2, derived on each read from the stored status.
        /// </summary>
        public string Column2ImageFile
        {
            get { return GetImageFile(SelectedColumn2ImageFile); }
        }
        #endregion

        #region Column3 Image File

        /// <summary>
        /// This holds the status for column 3, initially the enum default.
        /// </summary>
        private PortStatus _selectedColumn3PortStatus;

        /// <summary>
        /// Writing here always raises a notification for Column3ImageFile, even for an unchanged
        /// value.
        /// </summary>
        public PortStatus SelectedColumn3ImageFile
        {
            get { return _selectedColumn3PortStatus; }
            set
            {
                _selectedColumn3PortStatus = value;
                OnPropertyChanged(nameof(Column3ImageFile));
            }
        }

        /// <summary>
        /// This path comes from the local status only; PortNumber plays no part in any image
        /// property.
        /// </summary>
        public string Column3ImageFile
        {
            get { return GetImageFile(SelectedColumn3ImageFile); }
        }
        #endregion

        #region Column4 Image File

        /// <summary>
        /// This holds the status for column 4.
        /// </summary>
        private PortStatus _selectedColumn4PortStatus;

        /// <summary>
        /// Column 4 follows the same write-then-notify order as the other columns.
        /// </summary>
        public PortStatus SelectedColumn4ImageFile
        {
            get { return _selectedColumn4PortStatus; }
            set
            {
                _selectedColumn4PortStatus = value;
                OnPropertyChanged(nameof(Column4ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 4, via GetImageFile, so unknown statuses fall back
        /// to the out-of-range image.
        /// </summary>
        public string Column4ImageFile
        {
            get { return GetImageFile(SelectedColumn4ImageFile); }
        }
        #endregion

        #region Column5 Image File

        /// <summary>
        /// This holds the status for column 5.
        /// </summary>
        private PortStatus _selectedColumn5PortStatus;

        /// <summary>
        /// The setter for column 5 notifies only Column5ImageFile.
        /// </summary>
        public PortStatus SelectedColumn5ImageFile
        {
            get { return _selectedColumn5PortStatus; }
            set
            {
                _selectedColumn5PortStatus = value;
                OnPropertyChanged(nameof(Column5ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 5.
        /// </summary>
        public string Column5ImageFile
        {
            get { return GetImageFile(SelectedColumn5ImageFile); }
        }
        #endregion

        #region Column6 Image File

        /// <summary>
        /// This holds the status for column 6.
        /// </summary>
        private PortStatus _selectedColumn6PortStatus;

        /// <summary>
        /// The setter for column 6 notifies only Column6ImageFile.
        /// </summary>
        public PortStatus SelectedColumn6ImageFile
        {
            get { return _selectedColumn6PortStatus; }
            set
            {
                _selectedColumn6PortStatus = value;
                OnPropertyChanged(nameof(Column6ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 6.
        /// </summary>
        public string Column6ImageFile
        {
            get { return GetImageFile(SelectedColumn6ImageFile); }
        }
        #endregion

        #region Column7 Image File

        /// <summary>
        /// This holds the status for column 7.
        /// </summary>
        private PortStatus _selectedColumn7PortStatus;

        /// <summary>
        /// The setter for column 7 notifies only Column7ImageFile.
        /// </summary>
        public PortStatus SelectedColumn7ImageFile
        {
            get { return _selectedColumn7PortStatus; }
            set
            {
                _selectedColumn7PortStatus = value;
                OnPropertyChanged(nameof(Column7ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 7.
        /// </summary>
        public string Column7ImageFile
        {
            get { return GetImageFile(SelectedColumn7ImageFile); }
        }
        #endregion

        #region Column8 Image File

        /// <summary>
        /// This holds the status for column 8.
        /// </summary>
        private PortStatus _selectedColumn8PortStatus;

        /// <summary>
        /// The setter for column 8 notifies only Column8ImageFile.
        /// </summary>
        public PortStatus SelectedColumn8ImageFile
        {
            get { return _selectedColumn8PortStatus; }
            set
            {
                _selectedColumn8PortStatus = value;
                OnPropertyChanged(nameof(Column8ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 8.
        /// </summary>
        public string Column8ImageFile
        {
            get { return GetImageFile(SelectedColumn8ImageFile); }
        }
        #endregion

        #region Column9 Image File

        /// <summary>
        /// This holds the status for column 9.
        /// </summary>
        private PortStatus _selectedColumn9PortStatus;

        /// <summary>
        /// The setter for column 9 notifies only Column9ImageFile.
        /// </summary>
        public PortStatus SelectedColumn9ImageFile
        {
            get { return _selectedColumn9PortStatus; }
            set
            {
                _selectedColumn9PortStatus = value;
                OnPropertyChanged(nameof(Column9ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 9.
        /// </summary>
        public string Column9ImageFile
        {
            get { return GetImageFile(SelectedColumn9ImageFile); }
        }
        #endregion


        #region Column10 Image File

        /// <summary>
        /// This holds the status for column 10.
        /// </summary>
        private PortStatus _selectedColumn10PortStatus;

        /// <summary>
        /// The setter for column 10 notifies only Column10ImageFile.
        /// </summary>
        public PortStatus SelectedColumn10ImageFile
        {
            get { return _selectedColumn10PortStatus; }
            set
            {
                _selectedColumn10PortStatus = value;
                OnPropertyChanged(nameof(Column10ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 10.
        /// </summary>
        public string Column10ImageFile
        {
            get { return GetImageFile(SelectedColumn10ImageFile); }
        }
        #endregion

        #region Column11 Image File

        /// <summary>
        /// This holds the status for column 11.
        /// </summary>
        private PortStatus _selectedColumn11PortStatus;

        /// <summary>
        /// The setter for column 11 notifies only Column11ImageFile.
        /// </summary>
        public PortStatus SelectedColumn11ImageFile
        {
            get { return _selectedColumn11PortStatus; }
            set
            {
                _selectedColumn11PortStatus = value;
                OnPropertyChanged(nameof(Column11ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 11.
        /// </summary>
        public string Column11ImageFile
        {
            get { return GetImageFile(SelectedColumn11ImageFile); }
        }
        #endregion

        #region Column12 Image File

        /// <summary>
        /// This holds the status for column 12.
        /// </summary>
        private PortStatus _selectedColumn12PortStatus;

        /// <summary>
        /// The setter for column 12 notifies only Column12ImageFile.
        /// </summary>
        public PortStatus SelectedColumn12ImageFile
        {
            get { return _selectedColumn12PortStatus; }
            set
            {
                _selectedColumn12PortStatus = value;
                OnPropertyChanged(nameof(Column12ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 12.
        /// </summary>
        public string Column12ImageFile
        {
            get { return GetImageFile(SelectedColumn12ImageFile); }
        }
        #endregion

        #region Column13 Image File

        /// <summary>
        /// This holds the status for column 13.
        /// </summary>
        private PortStatus _selectedColumn13PortStatus;

        /// <summary>
        /// The setter for column 13 notifies only Column13ImageFile.
        /// </summary>
        public PortStatus SelectedColumn13ImageFile
        {
            get { return _selectedColumn13PortStatus; }
            set
            {
                _selectedColumn13PortStatus = value;
                OnPropertyChanged(nameof(Column13ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 13.
        /// </summary>
        public string Column13ImageFile
        {
            get { return GetImageFile(SelectedColumn13ImageFile); }
        }
        #endregion

        #region Column14 Image File

        /// <summary>
        /// This holds the status for column 14.
        /// </summary>
        private PortStatus _selectedColumn14PortStatus;

        /// <summary>
        /// The setter for column 14 notifies only Column14ImageFile.
        /// </summary>
        public PortStatus SelectedColumn14ImageFile
        {
            get { return _selectedColumn14PortStatus; }
            set
            {
                _selectedColumn14PortStatus = value;
                OnPropertyChanged(nameof(Column14ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 14.
        /// </summary>
        public string Column14ImageFile
        {
            get { return GetImageFile(SelectedColumn14ImageFile); }
        }
        #endregion

        #region Column15 Image File

        /// <summary>
        /// This holds the status for column 15.
        /// </summary>
        private PortStatus _selectedColumn15PortStatus;

        /// <summary>
        /// The setter for column 15 notifies only Column15ImageFile.
        /// </summary>
        public PortStatus SelectedColumn15ImageFile
        {
            get { return _selectedColumn15PortStatus; }
            set
            {
                _selectedColumn15PortStatus = value;
                OnPropertyChanged(nameof(Column15ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 15.
        /// </summary>
        public string Column15ImageFile
        {
            get { return GetImageFile(SelectedColumn15ImageFile); }
        }
        #endregion

        #region Column16 Image File

        /// <summary>
        /// This holds the status for column 16, the last cell of the row.
        /// </summary>
        private PortStatus _selectedColumn16PortStatus;

        /// <summary>
        /// The setter for column 16 notifies only Column16ImageFile. There is no tooltip
        /// notification anywhere in the row, so tooltips rely on being read again by the view.
        /// </summary>
        public PortStatus SelectedColumn16ImageFile
        {
            get { return _selectedColumn16PortStatus; }
            set
            {
                _selectedColumn16PortStatus = value;
                OnPropertyChanged(nameof(Column16ImageFile));
            }
        }

        /// <summary>
        /// This gives the image path for column 16.
        /// </summary>
        public string Column16ImageFile
        {
            get { return GetImageFile(SelectedColumn16ImageFile); }
        }
        #endregion

        #endregion

        #region ヘルプメッセージ設定

        //--------------------------------------------------
        // ツールチップ（ヘルプメッセージ設定）
        //--------------------------------------------------
        private string GetHelpMessage(PortStatus status, int portNumber)
        {
            // Starting from an empty string means any status not listed below, including an
            // unknown cast value, yields an empty tooltip rather than null.
            string helpMessage = "";
            // Five statuses map straight to one fixed resource string each and never look at
            // portNumber. Only Function and the monitor statuses call back into the model with the
            // port number.
            switch (status)
            {
                case PortStatus.OutOfRange:         // OutOfRange
                    helpMessage = Resources.RES_STR_DESCRIPTION_1_6;
                    break;
                case PortStatus.DuplicateSetting:   // Duplicate
                    helpMessage = Resources.RES_STR_DESCRIPTION_1_4;
                    break;
                case PortStatus.Reserved:           // Reserved
                    helpMessage = Resources.RES_STR_DESCRIPTION_1_5;
                    break;
                case PortStatus.FieldBus:           // FieldBus
                    helpMessage = Resources.RES_STR_DESCRIPTION_1_2;
                    break;
                case PortStatus.NonFieldBus:        // NonFieldBus
                    helpMessage = Resources.RES_STR_DESCRIPTION_1_1;
                    break;
                case PortStatus.Function:           // Function
                    // The tooltip text for function ports depends on the stored function setting,
                    // so it is built by the separate builder below.
                    helpMessage = GetFunctionHelpMessage(portNumber);
                    break;
                case PortStatus.Monitor1:           // Monitor1
                case PortStatus.Monitor2:           // Monitor2
                case PortStatus.Monitor3:           // Monitor3
                case PortStatus.Monitor4:           // Monitor4
                case PortStatus.Monitor5:           // Monitor5
                case PortStatus.Monitor6:           // Monitor6
                case PortStatus.Monitor7:           // Monitor7
                case PortStatus.Monitor8:           // Monitor8
                case PortStatus.Monitor9:           // Monitor9
                    // All nine monitor statuses share one builder. The monitor index in the status
                    // does not reach the text; the content comes from the monitor setting the
                    // model returns for the port.
                    helpMessage = GetMonitorHelpMessage(portNumber);
                    break;
            }
            // The result can be an empty string, either from an unlisted status or from a builder
            // whose setting lookup failed.
            return helpMessage;
        }

        // モニター出力
        private string GetMonitorHelpMessage(int portNumber)
        {
            // The model gives the list ids tied to this port. The code reads element 0 with no
            // check, so it requires at least one entry; an empty list throws
            // ArgumentOutOfRangeException before any text is built.
            List<int> indexList = MainModel.GetOutputListIdFromPortNumber(portNumber);

            // This is the port number of the first list entry, the start of the block the setting
            // covers. The header line is built from it, not from portNumber, unless the power-unit
            // adjustment below moves it.
            int startPortNumber = MainModel.GetOutputPortNumberFromListId(indexList[0]);
            string helpMessage = "";
            // A new instance is created so the ref call has something to fill; its contents are
            // only used when the lookup returns true.
            MonitorDataSetting monitorData = new MonitorDataSetting();
            // When the model cannot find a monitor setting for these ids, the method skips all
            // text and returns an empty string.
            if (MainModel.GetMonitorDataSettingFromList(indexList, ref monitorData))
            {
                int axisGroupNumber = monitorData.AxisGroupNumber;
                int axisNumber = monitorData.AxisNumber;
                // The unit number starts at 1 and only grows in the power-unit branch below, so
                // for other functions the value passed to the format strings stays 1.
                int powUnitNo = 1;

                // ポート番号
                if (monitorData.FunctionNumber >= (int)OuputFunctionListType.Error)
                {
                    // Function numbers at or above Error (by the enum's numeric order) step
                    // through the block in 16-port units, and each unit counts as the next
                    // numbered unit. For example, with port 50 and a start of 16, the offset is
                    // 34, then 18 (start 32, unit 2), then 2 (start 48, unit 3), so the header
                    // shows 48 and unit 3. A port below the start gives a negative offset, so the
                    // loop never runs.
                    int tempPortNumber = portNumber - startPortNumber;
                    while (tempPortNumber >= 16)
                    {
                        tempPortNumber -= 16;
                        startPortNumber += 16;
                        powUnitNo++;
                    }
                }

                // After the loop, startPortNumber is the first port of the unit the hovered port
                // falls in, or the plain block start for non-power-unit functions.
                helpMessage = Resources.RES_STR_HELP_MSG_1 + startPortNumber.ToString();
                // ポート記号取得
                string portSymbol = MainModel.PortSymbolNameData.GetOutputPortSymbol(startPortNumber);
                // The symbol is looked up for the adjusted start port, and brackets are added only
                // when the model returns a non-empty symbol. A null symbol would pass this test
                // and add empty brackets.
                if (portSymbol != "")
                {
                    helpMessage = helpMessage + "[" + portSymbol + "]";
                }
                // This line break ends the header so each further part starts on its own tooltip
                // line.
                helpMessage += "\r\n";

                // 軸No
                if (monitorData.FunctionNumber < (int)OuputFunctionListType.Error)
                {
                    // The axis line is written only below Error, the opposite of the power-unit
                    // test above, so a message never has both an axis line and a power-unit
                    // number. It reads as the axis-number label plus the axis number, then the
                    // group label and group number in parentheses.
                    helpMessage = helpMessage + Resources.RES_STR_LISTVIEW_COL_AXIS_NO + axisNumber.ToString()
                        + "(" + Resources.RES_STR_AXIS_GROUP_NUMBER + axisGroupNumber.ToString() + ")" + "\r\n";
                }

                // 機能番号
                switch (monitorData.FunctionNumber)
                {
                    // Each function number appends one resource string. Values matched by no case
                    // add nothing, leaving only the header and, below Error, the axis line.
                    case (int)OuputFunctionListType.Emg:                             // 非常停止
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_01;
                        break;
                    case (int)OuputFunctionListType.OnServoComplete:                 // サーボオン完了
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_02;
                        break;
                    case (int)OuputFunctionListType.ServoReady:                      // Servo Ready
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_03;
                        break;
                    case (int)OuputFunctionListType.PosiComplete:                    // 位置決め完了
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_04;
                        break;
                    case (int)OuputFunctionListType.Warning:                         // 警告
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_05;
                        break;
                    case (int)OuputFunctionListType.AlarmReadData:                   // アラーム読出しデータ
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_06;
                        break;
                    case (int)OuputFunctionListType.Zphase:                          // Zフェーズ検出
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_07;
                        break;
                    case (int)OuputFunctionListType.ServoSystemAlarm:                // サーボシステムアラーム
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_08;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit0:           // 設定データ信号(bit0)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_09;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit1:           // 設定データ信号(bit1)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_10;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit2:           // 設定データ信号(bit2)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_11;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit3:           // 設定データ信号(bit3)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_12;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit4:           // 設定データ信号(bit4)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_13;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit5:           // 設定データ信号(bit5)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_14;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit6:           // 設定データ信号(bit6)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_15;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit7:           // 設定データ信号(bit7)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_16;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit8:           // 設定データ信号(bit8)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_17;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit9:           // 設定データ信号(bit9)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_18;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit10:          // 設定データ信号(bit10)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_19;
                        break;
                    case (int)OuputFunctionListType.SignalSettingDataBit11:          // 設定データ信号(bit11)
                        helpMessage += Resources.RES_STR_MONITOR_ITEM_20;
                        break;
                    case (int)OuputFunctionListType.Error:                           // エラー
                        // From Error on, the resources are format strings, and the computed unit
                        // number replaces their first placeholder. With the port-50 example above,
                        // the text would name unit 3.
                        helpMessage += string.Format(Resources.RES_STR_POW_UNIT_ITEM_1, powUnitNo.ToString());
                        break;
                    case (int)OuputFunctionListType.Undervoltage:                    // 低電圧
                        helpMessage += string.Format(Resources.RES_STR_POW_UNIT_ITEM_2, powUnitNo.ToString());
                        break;
                    case (int)OuputFunctionListType.UpdataCompleted:                 // アップデート完了
                        helpMessage += string.Format(Resources.RES_STR_POW_UNIT_ITEM_3, powUnitNo.ToString());
                        break;
                    case (int)OuputFunctionListType.ErrorCiode:                      // エラーコード
                        helpMessage += string.Format(Resources.RES_STR_POW_UNIT_ITEM_4, powUnitNo.ToString());
                        break;
                    case (int)OuputFunctionListType.AlarmCode:                       // アラームコード
                        helpMessage += string.Format(Resources.RES_STR_POW_UNIT_ITEM_5, powUnitNo.ToString());
                        break;
                    case (int)OuputFunctionListType.MaintenanceAlarm:                // メンテナンス警告
                        helpMessage += string.Format(Resources.RES_STR_POW_UNIT_ITEM_6, powUnitNo.ToString());
                        break;
                    case (int)OuputFunctionListType.SelfDiagnosis:                   // 自己診断出力
                        helpMessage += string.Format(Resources.RES_STR_POW_UNIT_ITEM_7, powUnitNo.ToString());
                        break;
                }
            }
            // A valid setting always gives at least the header line; otherwise the result is
            // empty.
            return helpMessage;
        }

        // 入出力機能
        private string GetFunctionHelpMessage(int portNumber)
        {
            // This follows the same lookup as the monitor builder and has the same precondition:
            // the id list must not be empty, because element 0 is read without a check.
            List<int> indexList = MainModel.GetOutputListIdFromPortNumber(portNumber);

            // Here the start port is used only for the symbol lookup; the header number comes from
            // the setting itself.
            int startPortNumber = MainModel.GetOutputPortNumberFromListId(indexList[0]);
            string helpMessage = "";
            // A new instance is created for the ref call; it is read only when the lookup
            // succeeds.
            OutputFunctionSetting outputData = new OutputFunctionSetting();
            // A failed lookup returns an empty string, with no header.
            if (MainModel.GetOutputFunctionSettingFromList(indexList, ref outputData))
            {
                // The header number is the setting's own PortNumber, so the number shown and the
                // symbol looked up from startPortNumber come from two different sources.
                helpMessage = Resources.RES_STR_HELP_MSG_2 + outputData.PortNumber.ToString();
                // ポート記号取得
                string portSymbol = MainModel.PortSymbolNameData.GetOutputPortSymbol(startPortNumber);
                if (portSymbol != "")
                {
                    helpMessage = helpMessage + "[" + portSymbol + "]";
                }
                // This break ends the port line; the function-label resource on the next line
                // begins the second line.
                helpMessage += "\r\n";

                helpMessage += Resources.RES_STR_HELP_MSG_3;
                // The existing comments map case n to function 300 + n for 0 to 15, and case n to
                // function 300 + (n - 16) in the second row for 16 to 31. For example, case 19 is
                // 303(2). Each case adds the row label and a line break, then the selected
                // function. FunctionNumber values outside 0 to 31 add nothing after the label
                // resource.
                switch (outputData.FunctionNumber)
                {
                    case 0:                                     // 機能番号 300
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_300 + "\r\n";

                        // FunctionSelect 0 means the port is a general output. Higher values pick
                        // a specific function text, and any unlisted value leaves the message
                        // ending just after the row label's line break.
                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_1;         // ブレーキ
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_2;         // ダイナミックブレーキ
                                break;
                            case 3:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_3;         // 絶対位置情報出力
                                break;
                            case 4:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_4;         // 巻数データ読出し
                                break;
                            case 5:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_5;         // ジョグ動作中
                                break;
                            case 6:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_6;         // 空転
                                break;
                            case 7:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_7;         // 駆動禁止
                                break;
                            case 8:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_8;         // 補助出力
                                break;
                        }

                        break;
                    case 1:                                     // 機能番号 301
                        // Function 301 offers three specific functions after the general choice.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_301 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_301_1;         // 内部タッチセンサ信号(TS-DO1)
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_301_2;         // 内部タッチセンサ信号(TS-DO2)
                                break;
                            case 3:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_301_3;         // 内部タッチセンサ信号(TS-DO3)
                                break;
                        }

                        break;
                    case 2:                                     // 機能番号 302
                        // Function 302 offers two specific functions after the general choice.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_302 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_302_1;         // 非対地状態検出
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_302_2;         // アンプ異常検出
                                break;
                        }

                        break;
                    case 3:                                     // 機能番号 303
                        // Function 303 offers two specific functions after the general choice.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_303 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_303_1;         // TrMode_TrOut
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_303_2;         // トリム要求
                                break;
                        }

                        break;
                    case 4:                                     // 機能番号 304
                        // Function 304 offers three specific functions after the general choice.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_304 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_304_1;         // 内部位置決め出力
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_304_2;         // ［AUXBIT]内部位置決め出力
                                break;
                            case 3:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_304_3;         // 内部Homestate出力
                                break;
                        }

                        break;
                    case 5:                                     // 機能番号 305
                        // From 305 to 312 each function offers exactly two specific functions
                        // after the general choice.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_305 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_305_1;         // 安全信号/バッテリ低下警告出力
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_305_2;         // 過熱警報出力
                                break;
                        }

                        break;
                    case 6:                                     // 機能番号 306
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_306 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_306_1;         // 基本パラメータ初期化実行中
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_306_2;         // 基本パラメータ初期化完了
                                break;
                        }

                        break;
                    case 7:                                     // 機能番号 307
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_307 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_307_1;         // マルチターンリミット故障アラーム出力
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_307_2;         // アブソリュートデータ転送完了
                                break;
                        }

                        break;
                    case 8:                                     // 機能番号 308
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_308 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_308_1;         // 小振動抑制フィルタ設定完了
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_308_2;         // 小振動抑制フィルタ設定失敗
                                break;
                        }

                        break;
                    case 9:                                     // 機能番号 309
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_309 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_309_1;         // 過回生警報
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_309_2;         // 過回生アラーム
                                break;
                        }

                        break;
                    case 10:                                    // 機能番号 310
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_310 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_310_1;         // メンテナンス警報
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_310_2;         // メンテナンス移報
                                break;
                        }

                        break;
                    case 11:                                    // 機能番号 311
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_311 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_311_1;         // Sseq指令完了
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_311_2;         // Sseq異常終了
                                break;
                        }

                        break;
                    case 12:                                    // 機能番号 312
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_312 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_312_1;         // ヒートシンク温度上昇警報
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_312_2;         // ヒートシンク温度上昇アラーム
                                break;
                        }

                        break;
                    case 13:                                    // 機能番号 313
                        // Functions 313 to 315 accept only the general choice; the explicit
                        // default makes any other FunctionSelect add no text at all.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_313 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            default:
                                break;
                        }
                        break;
                    case 14:                                    // 機能番号 314
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_314 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            default:
                                break;
                        }
                        break;
                    case 15:                                    // 機能番号 315
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_1_315 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_OUTPUT_GENERAL;            // 一般
                                break;
                            default:
                                break;
                        }
                        break;

                    case 16:                                    // 機能番号 300(2)
                        // In the second row, select 0 appends RES_STR_NO_FUNCTION instead of the
                        // general-output string used in the first row. Selects 1 and up reuse the
                        // first row's item resources for the same base function, so both rows
                        // describe a given function the same way.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_300 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;           // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_1;     // ブレーキ
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_2;     // ダイナミックブレーキ
                                break;
                            case 3:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_3;     // 絶対位置情報出力
                                break;
                            case 4:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_4;     // 巻数データ読出し
                                break;
                            case 5:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_5;     // ジョグ動作中
                                break;
                            case 6:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_6;     // 空転
                                break;
                            case 7:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_7;     // 駆動禁止
                                break;
                            case 8:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_300_8;     // 補助出力
                                break;
                        }
                        break;
                    case 17:                                    // 機能番号 301(2)
                        // This is the second row of 301; only the row label and the text for
                        // select 0 differ from case 1.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_301 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;               // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_301_1;         // 内部タッチセンサ信号(TS-DO1)
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_301_2;         // 内部タッチセンサ信号(TS-DO2)
                                break;
                            case 3:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_301_3;         // 内部タッチセンサ信号(TS-DO3)
                                break;
                        }
                        break;
                    case 18:                                    // 機能番号 302(2)
                        // This is the second row of 302, matching case 2 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_302 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;               // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_302_1;         // 非対地状態検出
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_302_2;         // アンプ異常検出
                                break;
                        }
                        break;
                    case 19:                                    // 機能番号 303(2)
                        // This is the second row of 303, matching case 3 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_303 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;               // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_303_1;         // TrMode_TrOut
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_303_2;         // トリム要求
                                break;
                        }
                        break;
                    case 20:                                    // 機能番号 304(2)
                        // This is the second row of 304, matching case 4 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_304 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;               // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_304_1;         // 内部位置決め出力
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_304_2;         // ［AUXBIT]内部位置決め出力
                                break;
                            case 3:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_304_3;         // 内部Homestate出力
                                break;
                        }
                        break;
                    case 21:                                    // 機能番号 305(2)
                        // This is the second row of 305, matching case 5 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_305 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_305_1;         // 安全信号/バッテリ低下警告出力
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_305_2;         // 過熱警報出力
                                break;
                        }
                        break;
                    case 22:                                    // 機能番号 306(2)
                        // This is the second row of 306, matching case 6 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_306 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_306_1;         // 基本パラメータ初期化実行中
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_306_2;         // 基本パラメータ初期化完了
                                break;
                        }
                        break;
                    case 23:                                    // 機能番号 307(2)
                        // This is the second row of 307, matching case 7 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_307 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_307_1;         // マルチターンリミット故障アラーム出力
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_307_2;         // アブソリュートデータ転送完了
                                break;
                        }
                        break;
                    case 24:                                    // 機能番号 308(2)
                        // This is the second row of 308, matching case 8 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_308 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_308_1;         // 小振動抑制フィルタ設定完了
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_308_2;         // 小振動抑制フィルタ設定失敗
                                break;
                        }
                        break;
                    case 25:                                    // 機能番号 309(2)
                        // This is the second row of 309, matching case 9 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_309 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_309_1;         // 過回生警報
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_309_2;         // 過回生アラーム
                                break;
                        }
                        break;
                    case 26:                                    // 機能番号 310(2)
                        // This is the second row of 310, matching case 10 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_310 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_310_1;         // メンテナンス警報
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_310_2;         // メンテナンス移報
                                break;
                        }
                        break;
                    case 27:                                    // 機能番号 311(2)
                        // This is the second row of 311, matching case 11 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_311 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_311_1;         // Sseq指令完了
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_311_2;         // Sseq異常終了
                                break;
                        }
                        break;
                    case 28:                                    // 機能番号 312(2)
                        // This is the second row of 312, matching case 12 apart from the label and
                        // the select-0 text.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_312 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            case 1:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_312_1;         // ヒートシンク温度上昇警報
                                break;
                            case 2:
                                helpMessage += Resources.RES_STR_OUTPUT_ITEM_312_2;         // ヒートシンク温度上昇アラーム
                                break;
                        }
                        break;
                    case 29:                                    // 機能番号 313(2)
                        // The second rows of 313 to 315 accept only select 0, which gives the
                        // no-function text; any other select adds nothing after the row label.
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_313 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            default:
                                break;
                        }
                        break;
                    case 30:                                    // 機能番号 314(2)
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_314 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            default:
                                break;
                        }
                        break;
                    case 31:                                    // 機能番号 315(2)
                        helpMessage = helpMessage + Resources.RES_STR_OUTPUT_LISTVIEW_ROW_2_315 + "\r\n";

                        switch (outputData.FunctionSelect)
                        {
                            case 0:
                                helpMessage += Resources.RES_STR_NO_FUNCTION;              // 機能?
                                break;
                            default:
                                break;
                        }
                        break;
                }
            }
            // The result holds at least the port line and the function-label line when the setting
            // was found, and is empty otherwise.
            return helpMessage;
        }

        #region Column1 ToolTip

        public string Column1Help
        {
            get
            {
                // Column 1 uses PortNumber unchanged. The status is asked of the model on every
                // read, not taken from SelectedColumn1ImageFile, so a tooltip reflects the model's
                // current state even if the image has not been updated.
                int tempNumber = PortNumber;
                // Status and message use the same port number, so the builders look up settings
                // for exactly the port whose status chose them.
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column2 ToolTip

        public string Column2Help
        {
            get
            {
                // Column 2 uses an offset of 1, so with PortNumber 32 it describes port 33.
                int tempNumber = PortNumber + 1;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column3 ToolTip

        public string Column3Help
        {
            get
            {
                // Column 3 uses an offset of 2; each getter builds a fresh string, so rapid
                // tooltip reads repeat the model lookups.
                int tempNumber = PortNumber + 2;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column4 ToolTip

        public string Column4Help
        {
            get
            {
                // Column 4 uses an offset of 3.
                int tempNumber = PortNumber + 3;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column5 ToolTip

        public string Column5Help
        {
            get
            {
                // Column 5 uses an offset of 4.
                int tempNumber = PortNumber + 4;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column6 ToolTip

        public string Column6Help
        {
            get
            {
                // Column 6 uses an offset of 5.
                int tempNumber = PortNumber + 5;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column7 ToolTip

        public string Column7Help
        {
            get
            {
                // Column 7 uses an offset of 6.
                int tempNumber = PortNumber + 6;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column8 ToolTip

        public string Column8Help
        {
            get
            {
                // Column 8 uses an offset of 7; the offset is always the column number minus one.
                int tempNumber = PortNumber + 7;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column9 ToolTip

        public string Column9Help
        {
            get
            {
                // Column 9 uses an offset of 8.
                int tempNumber = PortNumber + 8;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column10 ToolTip

        public string Column10Help
        {
            get
            {
                // Column 10 uses an offset of 9.
                int tempNumber = PortNumber + 9;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column11 ToolTip

        public string Column11Help
        {
            get
            {
                // Column 11 uses an offset of 10.
                int tempNumber = PortNumber + 10;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column12 ToolTip

        public string Column12Help
        {
            get
            {
                // Column 12 uses an offset of 11.
                int tempNumber = PortNumber + 11;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column13 ToolTip

        public string Column13Help
        {
            get
            {
                // Column 13 uses an offset of 12.
                int tempNumber = PortNumber + 12;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column14 ToolTip

        public string Column14Help
        {
            get
            {
                // Column 14 uses an offset of 13.
                int tempNumber = PortNumber + 13;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column15 ToolTip

        public string Column15Help
        {
            get
            {
                // Column 15 uses an offset of 14.
                int tempNumber = PortNumber + 14;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #region Column16 ToolTip

        public string Column16Help
        {
            get
            {
                // Column 16 uses an offset of 15, the last port of the row. With PortNumber 0, it
                // asks about port 15, so successive rows are expected to start 16 ports apart.
                int tempNumber = PortNumber + 15;
                PortStatus status = MainModel.GetOutputPortStatus(tempNumber);
                return GetHelpMessage(status, tempNumber);
            }
        }
        #endregion

        #endregion
    }
}
