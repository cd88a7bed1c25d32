/*
 * Holds one row of the input port grid: sixteen consecutive ports starting at PortNumber. Each
 * column keeps a status snapshot assigned by the list builder, and its image property maps that
 * status to a relative image path. Replacing a status raises a change notice for that image. The
 * help properties instead ask the model for the port's current status on every read and build
 * tooltip text. For ports assigned a function, that text combines the function setting, the port's
 * symbol name and the chosen option from resource strings. PortNumber must be set before any help
 * property is read.
 */
using System.Collections.Generic;
using IoOutputSetting.Models;
using IoOutputSetting.Common.Enum;
using IoOutputSetting.Common;
using IoOutputSetting.Properties;

namespace IoOutputSetting.ViewModels
{
  /// <summary>
  /// 入力ポート一覧の1行分(16ポート)のデータ
  /// </summary>
  public class InputListItemsClass : BindableBase
  {
    #region "Field"
    /// <summary>
    /// Status snapshot per column: column N holds the status of port PortNumber + N - 1. Each
    /// starts at default(PortStatus) until the list builder assigns it.
    /// </summary>
    private PortStatus _selectedColumn1PortStatus;
    private PortStatus _selectedColumn2PortStatus;
    private PortStatus _selectedColumn3PortStatus;
    private PortStatus _selectedColumn4PortStatus;
    private PortStatus _selectedColumn5PortStatus;
    private PortStatus _selectedColumn6PortStatus;
    private PortStatus _selectedColumn7PortStatus;
    private PortStatus _selectedColumn8PortStatus;
    private PortStatus _selectedColumn9PortStatus;
    private PortStatus _selectedColumn10PortStatus;
    private PortStatus _selectedColumn11PortStatus;
    private PortStatus _selectedColumn12PortStatus;
    private PortStatus _selectedColumn13PortStatus;
    private PortStatus _selectedColumn14PortStatus;
    private PortStatus _selectedColumn15PortStatus;
    private PortStatus _selectedColumn16PortStatus;
    #endregion

    #region "Property"
    /// <summary>
    /// モデルクラス
    /// </summary>
    private MainModelClass MainModel { get; set; }

    /// <summary>
    /// 行の先頭ポート番号
    /// </summary>
    public int PortNumber { get; set; }
    #endregion

    #region "Constracta"
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="model">モデルクラス</param>
    public InputListItemsClass(MainModelClass model)
    {
      // The same model instance is shared with the owning list and every other row. All help text
      // is read through it, so it has to be present before a help property is read.
      this.MainModel = model;
    }
    #endregion

    #region "イメージファイル"
    /// <summary>
    /// ポートステータスに対応するイメージファイルを取得する
    /// </summary>
    /// <param name="status">ポートステータス</param>
    /// <returns>イメージファイルのパス</returns>
    private string GetImageFile(PortStatus status)
    {
      string imageFile;
      // Each status picks one image path relative to the view. Any status not listed in the named
      // cases falls back to the out-of-range image, the same one used for OutOfRange.
      switch (status)
      {
        case PortStatus.OutOfRange:
          imageFile = "../Image/OutOfRangeImageFile.jpg";
          break;
        case PortStatus.DuplicateSetting:
          imageFile = "../Image/DuplicateImageFile.jpg";
          break;
        case PortStatus.Reserved:
          imageFile = "../Image/ReservedImageFile.jpg";
          break;
        case PortStatus.FieldBus:
          imageFile = "../Image/FieldBusImageFile.jpg";
          break;
        case PortStatus.NonFieldBus:
          imageFile = "../Image/NonFieldBusImageFile.jpg";
          break;
        case PortStatus.Function:
          imageFile = "../Image/InOutFunctionImageFile.jpg";
          break;
        default:
          imageFile = "../Image/OutOfRangeImageFile.jpg";
          break;
      }
      // The path goes to the view unchanged; a new PortStatus value needs its own case above or it
      // will show the out-of-range image.
      return imageFile;
    }

    /// <summary>
    /// The setter raises a change notice for the matching image property, not for this property. A
    /// bound image therefore refreshes, while a binding to the status itself gets no notice.
    /// </summary>
    public PortStatus SelectedColumn1ImageFile
    {
      get { return _selectedColumn1PortStatus; }
      set
      {
        _selectedColumn1PortStatus = value;
        OnPropertyChanged("Column1ImageFile");
      }
    }

    /// <summary>
    /// Computed on every read from the stored status; for example, a column holding FieldBus yields
    /// the field-bus image path.
    /// </summary>
    public string Column1ImageFile
    {
      get { return GetImageFile(SelectedColumn1ImageFile); }
    }

    /// <summary>
    /// Columns 2 to 16 repeat the column 1 pattern. Each setter must name its own ColumnNImageFile,
    /// otherwise a different cell would refresh.
    /// </summary>
    public PortStatus SelectedColumn2ImageFile
    {
      get { return _selectedColumn2PortStatus; }
      set
      {
        _selectedColumn2PortStatus = value;
        OnPropertyChanged("Column2ImageFile");
      }
    }

    public string Column2ImageFile
    {
      get { return GetImageFile(SelectedColumn2ImageFile); }
    }

    public PortStatus SelectedColumn3ImageFile
    {
      get { return _selectedColumn3PortStatus; }
      set
      {
        _selectedColumn3PortStatus = value;
        OnPropertyChanged("Column3ImageFile");
      }
    }

    public string Column3ImageFile
    {
      get { return GetImageFile(SelectedColumn3ImageFile); }
    }

    public PortStatus SelectedColumn4ImageFile
    {
      get { return _selectedColumn4PortStatus; }
      set
      {
        _selectedColumn4PortStatus = value;
        OnPropertyChanged("Column4ImageFile");
      }
    }

    public string Column4ImageFile
    {
      get { return GetImageFile(SelectedColumn4ImageFile); }
    }

    public PortStatus SelectedColumn5ImageFile
    {
      get { return _selectedColumn5PortStatus; }
      set
      {
        _selectedColumn5PortStatus = value;
        OnPropertyChanged("Column5ImageFile");
      }
    }

    public string Column5ImageFile
    {
      get { return GetImageFile(SelectedColumn5ImageFile); }
    }

    public PortStatus SelectedColumn6ImageFile
    {
      get { return _selectedColumn6PortStatus; }
      set
      {
        _selectedColumn6PortStatus = value;
        OnPropertyChanged("Column6ImageFile");
      }
    }

    public string Column6ImageFile
    {
      get { return GetImageFile(SelectedColumn6ImageFile); }
    }

    public PortStatus SelectedColumn7ImageFile
    {
      get { return _selectedColumn7PortStatus; }
      set
      {
        _selectedColumn7PortStatus = value;
        OnPropertyChanged("Column7ImageFile");
      }
    }

    public string Column7ImageFile
    {
      get { return GetImageFile(SelectedColumn7ImageFile); }
    }

    public PortStatus SelectedColumn8ImageFile
    {
      get { return _selectedColumn8PortStatus; }
      set
      {
        _selectedColumn8PortStatus = value;
        OnPropertyChanged("Column8ImageFile");
      }
    }

    public string Column8ImageFile
    {
      get { return GetImageFile(SelectedColumn8ImageFile); }
    }

    public PortStatus SelectedColumn9ImageFile
    {
      get { return _selectedColumn9PortStatus; }
      set
      {
        _selectedColumn9PortStatus = value;
        OnPropertyChanged("Column9ImageFile");
      }
    }

    public string Column9ImageFile
    {
      get { return GetImageFile(SelectedColumn9ImageFile); }
    }

    public PortStatus SelectedColumn10ImageFile
    {
      get { return _selectedColumn10PortStatus; }
      set
      {
        _selectedColumn10PortStatus = value;
        OnPropertyChanged("Column10ImageFile");
      }
    }

    public string Column10ImageFile
    {
      get { return GetImageFile(SelectedColumn10ImageFile); }
    }

    public PortStatus SelectedColumn11ImageFile
    {
      get { return _selectedColumn11PortStatus; }
      set
      {
        _selectedColumn11PortStatus = value;
        OnPropertyChanged("Column11ImageFile");
      }
    }

    public string Column11ImageFile
    {
      get { return GetImageFile(SelectedColumn11ImageFile); }
    }

    public PortStatus SelectedColumn12ImageFile
    {
      get { return _selectedColumn12PortStatus; }
      set
      {
        _selectedColumn12PortStatus = value;
        OnPropertyChanged("Column12ImageFile");
      }
    }

    public string Column12ImageFile
    {
      get { return GetImageFile(SelectedColumn12ImageFile); }
    }

    public PortStatus SelectedColumn13ImageFile
    {
      get { return _selectedColumn13PortStatus; }
      set
      {
        _selectedColumn13PortStatus = value;
        OnPropertyChanged("Column13ImageFile");
      }
    }

    public string Column13ImageFile
    {
      get { return GetImageFile(SelectedColumn13ImageFile); }
    }

    public PortStatus SelectedColumn14ImageFile
    {
      get { return _selectedColumn14PortStatus; }
      set
      {
        _selectedColumn14PortStatus = value;
        OnPropertyChanged("Column14ImageFile");
      }
    }

    public string Column14ImageFile
    {
      get { return GetImageFile(SelectedColumn14ImageFile); }
    }

    public PortStatus SelectedColumn15ImageFile
    {
      get { return _selectedColumn15PortStatus; }
      set
      {
        _selectedColumn15PortStatus = value;
        OnPropertyChanged("Column15ImageFile");
      }
    }

    public string Column15ImageFile
    {
      get { return GetImageFile(SelectedColumn15ImageFile); }
    }

    public PortStatus SelectedColumn16ImageFile
    {
      get { return _selectedColumn16PortStatus; }
      set
      {
        _selectedColumn16PortStatus = value;
        OnPropertyChanged("Column16ImageFile");
      }
    }

    /// <summary>
    /// Last image column of the row; in the row starting at 288 it shows port 303.
    /// </summary>
    public string Column16ImageFile
    {
      get { return GetImageFile(SelectedColumn16ImageFile); }
    }
    #endregion

    #region "ヘルプメッセージ"
    /// <summary>
    /// ポートステータスに対応するヘルプメッセージを取得する
    /// </summary>
    /// <param name="status">ポートステータス</param>
    /// <param name="portNumber">ポート番号</param>
    /// <returns>ヘルプメッセージ</returns>
    private string GetHelpMessage(PortStatus status, int portNumber)
    {
      // Starts empty, so a status with no case below yields an empty help text.
      string message = "";
      switch (status)
      {
        case PortStatus.OutOfRange:
          message = Resources.RES_STR_DESCRIPTION_1_6;
          break;
        case PortStatus.DuplicateSetting:
          message = Resources.RES_STR_DESCRIPTION_1_4;
          break;
        case PortStatus.Reserved:
          message = Resources.RES_STR_DESCRIPTION_1_5;
          break;
        case PortStatus.FieldBus:
          message = Resources.RES_STR_DESCRIPTION_1_2;
          break;
        case PortStatus.NonFieldBus:
          message = Resources.RES_STR_DESCRIPTION_1_1;
          break;
        case PortStatus.Function:
          // A function port has to describe its assigned setting, so its text is built from the
          // model rather than taken from one fixed resource.
          message = GetFunctionHelpMessage(portNumber);
          break;
      }
      return message;
    }

    /// <summary>
    /// 機能割付ポートのヘルプメッセージを取得する
    /// </summary>
    /// <param name="portNumber">ポート番号</param>
    /// <returns>ヘルプメッセージ</returns>
    private string GetFunctionHelpMessage(int portNumber)
    {
      // Maps the displayed port number to the model's list ids. At least one id is expected,
      // because the first one is read without a check.
      List<int> listIds = this.MainModel.GetInputListIdFromPortNumber(portNumber);
      // The port number derived from the first list id is used only for the symbol lookup; the
      // header shows the setting's own PortNumber.
      int listPortNumber = this.MainModel.GetInputPortNumberFromListId(listIds[0]);
      string message = "";
      // Both settings start as defaults and are filled through ref only when the matching lookup
      // succeeds.
      InputFunctionSetting setting = default(InputFunctionSetting);
      InputFunctionSetting firstSetting = default(InputFunctionSetting);

      // If no setting is found for those ids, the method returns the empty message.
      if (this.MainModel.GetInputFunctionSettingFromList(listIds, ref setting))
      {
        //-------------
        // ポート番号とシンボル名
        //-------------
        message = Resources.RES_STR_HELP_MSG_2 + setting.PortNumber.ToString();
        // An empty symbol adds nothing, so the header is the label plus the number. Otherwise the
        // symbol follows in brackets; for example, port 12 with symbol S gives the label, then
        // 12[S].
        string symbol = this.MainModel.PortSymbolNameData.GetInputPortSymbol(listPortNumber);
        if (symbol != "")
        {
          message = message + "[" + symbol + "]";
        }
        // Resulting layout: port header, line break, function label plus the function's row name,
        // line break, then the chosen option text.
        message += "\r\n";
        message += Resources.RES_STR_HELP_MSG_4;

        //-------------
        // 機能名と選択内容
        //-------------
        switch (setting.FunctionNumber)
        {
          // Function numbers 0 to 15 each append their own row name. A number outside that range
          // leaves the message at the header and the function label.
          case 0:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_000 + "\r\n";
            // Each inner switch maps FunctionSelect to option text, and 0 gives the general-use
            // text in every function. A select value with no case leaves the message ending at the
            // line break after the row name.
            switch (setting.FunctionSelect)
            {
              // Function 0 offers the most options, select values 0 through 4.
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_000_1; break;
              case 2: message += Resources.RES_STR_INPUT_ITEM_000_2; break;
              case 3: message += Resources.RES_STR_INPUT_ITEM_000_3; break;
              case 4: message += Resources.RES_STR_INPUT_ITEM_000_4; break;
            }
            break;
          case 1:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_001 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_001_1; break;
            }
            break;
          case 2:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_002 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_002_1; break;
            }
            break;
          case 3:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_003 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_003_1; break;
              case 2: message += Resources.RES_STR_INPUT_ITEM_003_2; break;
            }
            break;
          case 4:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_004 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_004_1; break;
            }
            break;
          case 5:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_005 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_005_1; break;
            }
            break;
          case 6:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_006 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_006_1; break;
            }
            break;
          case 7:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_007 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0:
                message += Resources.RES_STR_INPUT_GENERAL;
                break;
              case 1:
                // The option 1 wording depends on the setting at index 0. When that setting is
                // found and its select value is above 2, the ITEM_014_1 text is used. Otherwise,
                // including when no setting exists at index 0, the ITEM_007_1 text is used.
                if (this.MainModel.GetInputFunctionSettingFromIndex(0, ref firstSetting) && firstSetting.FunctionSelect > 2)
                {
                  message += Resources.RES_STR_INPUT_ITEM_014_1;
                }
                else
                {
                  message += Resources.RES_STR_INPUT_ITEM_007_1;
                }
                break;
            }
            break;
          case 8:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_008 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_008_1; break;
            }
            break;
          case 9:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_009 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              // Functions 8 to 13 all reuse the ITEM_008_1 text for option 1.
              case 1: message += Resources.RES_STR_INPUT_ITEM_008_1; break;
            }
            break;
          case 10:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_010 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_008_1; break;
            }
            break;
          case 11:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_011 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_008_1; break;
            }
            break;
          case 12:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_012 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_008_1; break;
            }
            break;
          case 13:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_013 + "\r\n";
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_008_1; break;
              // Function 13 has a separate option 2 text, which function 14 also borrows below.
              case 2: message += Resources.RES_STR_INPUT_ITEM_013_2; break;
            }
            break;
          case 14:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_014 + "\r\n";
            // Function 14's options depend on the setting at index 0. Without that setting, only
            // the general-use text is shown, whatever the select value. If its select value is
            // above 2, the function 8 and 13 option texts are used; otherwise function 14's own
            // ITEM_014 texts are used.
            if (!this.MainModel.GetInputFunctionSettingFromIndex(0, ref firstSetting))
            {
              message += Resources.RES_STR_INPUT_GENERAL;
            }
            else if (firstSetting.FunctionSelect > 2)
            {
              switch (setting.FunctionSelect)
              {
                case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
                case 1: message += Resources.RES_STR_INPUT_ITEM_008_1; break;
                case 2: message += Resources.RES_STR_INPUT_ITEM_013_2; break;
              }
            }
            else
            {
              switch (setting.FunctionSelect)
              {
                case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
                case 1: message += Resources.RES_STR_INPUT_ITEM_014_1; break;
                case 2: message += Resources.RES_STR_INPUT_ITEM_014_2; break;
              }
            }
            break;
          case 15:
            message = message + Resources.RES_STR_INPUT_LISTVIEW_ROW_015 + "\r\n";
            // Function 15 has three options, each with its own text.
            switch (setting.FunctionSelect)
            {
              case 0: message += Resources.RES_STR_INPUT_GENERAL; break;
              case 1: message += Resources.RES_STR_INPUT_ITEM_015_1; break;
              case 2: message += Resources.RES_STR_INPUT_ITEM_015_2; break;
            }
            break;
        }
      }
      // Returns the empty string when no setting was found for the port.
      return message;
    }

    /// <summary>
    /// Unlike the image, help text does not come from the stored snapshot. Each read asks the model
    /// for the port's current status, so the text can differ from the shown image if the model
    /// changed after the row was built.
    /// </summary>
    public string Column1Help
    {
      get
      {
        // Column N reads port PortNumber + N - 1; column 1 is the row's first port.
        int port = PortNumber;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column2Help
    {
      get
      {
        int port = PortNumber + 1;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column3Help
    {
      get
      {
        int port = PortNumber + 2;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column4Help
    {
      get
      {
        int port = PortNumber + 3;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column5Help
    {
      get
      {
        // For example, in the row starting at 1000, this column reads port 1004.
        int port = PortNumber + 4;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column6Help
    {
      get
      {
        int port = PortNumber + 5;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column7Help
    {
      get
      {
        int port = PortNumber + 6;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column8Help
    {
      get
      {
        int port = PortNumber + 7;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column9Help
    {
      get
      {
        int port = PortNumber + 8;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column10Help
    {
      get
      {
        int port = PortNumber + 9;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column11Help
    {
      get
      {
        int port = PortNumber + 10;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column12Help
    {
      get
      {
        int port = PortNumber + 11;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column13Help
    {
      get
      {
        int port = PortNumber + 12;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column14Help
    {
      get
      {
        int port = PortNumber + 13;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    public string Column15Help
    {
      get
      {
        int port = PortNumber + 14;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }

    /// <summary>
    /// Last help column; in the row starting at 3992, it covers port 4007.
    /// </summary>
    public string Column16Help
    {
      get
      {
        // Offset 15 closes the block of sixteen and must match the image column of the same
        // number.
        int port = PortNumber + 15;
        PortStatus status = this.MainModel.GetInputPortStatus(port);
        return GetHelpMessage(status, port);
      }
    }
    #endregion
  }
}
