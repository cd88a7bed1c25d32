/*
 * Turns the dialog's input-port settings into program steps and checks them. GeneratePropertyData
 * defines six items, and the order it adds them in is the identifier order that CheckError
 * expects. CheckError first checks the incoming collection against that format. It then runs the
 * per-item checks chosen by the two combo values and returns messages keyed by item index.
 * PropertyToProgram runs only once m_isCompletedSetting is set and rebuilds m_stepData as a title
 * step, an input step (IN or INB) and a move step (PVEL or VEL) using *99, the number
 * GenerateStateUseOutPortVariable records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.SelFunctionBlock;
using Fenrorex.Sel.Property.ErrorCheck;

namespace Fenrorex.Sel.Property
{
  /// <summary>
  /// INVL属性データ管理
  /// </summary>
  public sealed class INVLPropertyDataManagement : BasePropertyDataManagement
  {
    /// <summary>
    /// コンストラクタ
    /// 変換用コントローラー識別値を指定し、かつデータ項目のフォーマットのみ設定
    /// </summary>
    /// <param name="typeController"></param>
    public INVLPropertyDataManagement(byte typeController) : base(typeController)
    {
    }

    /// <summary>
    /// プログラム変換実施
    /// </summary>
    /// <returns>true:成功 false:失敗</returns>
    internal override bool PropertyToProgram()
    {
      // Stays false when settings are not complete, and m_stepData is then left untouched.
      bool retval = false;

      if (m_isCompletedSetting)
      {
        // Rebuilt on every call, so steps from an earlier conversion are dropped.
        m_stepData = new List<StepData>();

        // Input type 0 builds an IN step over a port range; any other value builds an INB step
        // from a digit choice.
        if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue).Equals(0))
        {
          m_stepData.Add(new StepData("", "", "", "IN", "", "", "", ""));

          int startIndex = m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier);
          //入力ポート選択が直接指定
          m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[startIndex].PropertyValue);
          // count only tests that the use-signal value parses; the parsed number itself is not
          // used, since the value is converted again below.
          int count;
          int useSignalIndex = m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);
          if (int.TryParse(Convert.ToString(m_propertyDataFormat[useSignalIndex].PropertyValue), out count))
          {
            // Last port = start + signals - 1; for example, start 100 with 8 signals gives
            // Operand2 "107". If the use-signal value does not parse, Operand2 keeps its empty
            // value.
            int totalCount = Convert.ToInt32(m_propertyDataFormat[startIndex].PropertyValue);
            totalCount = totalCount + Convert.ToInt32(m_propertyDataFormat[useSignalIndex].PropertyValue) - 1;
            m_stepData[0].Operand2 = Convert.ToString(totalCount);
          }
        }
        else
        {
          m_stepData.Add(new StepData("", "", "", "INB", "", "", "", ""));

          //入力ポート選択が桁指定
          m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)].PropertyValue);
          // The stored digit value is an index into the combo candidates, so Operand2 gets the
          // candidate text at that index rather than the index itself.
          int selectedIndex = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyValue);
          m_stepData[0].Operand2 = m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyCandidate[selectedIndex];
        }

        // Destination type 0 adds a PVEL step whose Operand2 is the NoPosition value; other values
        // add a VEL step carrying only *99.
        if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDestInDataIdentifier)].PropertyValue).Equals(0))
        {
          m_stepData.Add(new StepData("", "", "", "PVEL", "*99", "", "", ""));

          //位置決め機能対象外移動(端数無視)
          m_stepData[1].Operand2 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue);
        }
        else
        {
          m_stepData.Add(new StepData("", "", "", "VEL", "*99", "", "", ""));
        }

        // Inserting the title last shifts the two steps to positions 1 and 2; the indexes 0 and 1
        // used above refer to positions before this insert.
        m_stepData.Insert(0, new StepData(Resources.INVLTitle));
        retval = true;
      }
      return retval;
    }

    /// <summary>
    /// 属性入力値から変換プログラム出力可、不可を決める使用出力変数値を決定する
    /// </summary>
    /// <returns>true:成功</returns>
    internal override bool GenerateStateUseOutPortVariable()
    {
      // Only 99 is listed, the same number as the *99 operand of both move steps.
      m_noUseVariable = new List<int>();
      m_noUseVariable.Add(99);
      return true;
    }

    /// <summary>
    /// 項目間エラーチェック実施
    /// </summary>
    /// <param name="propertyData">エラーチェック対象入力値</param>
    /// <returns>エラーに属性のインデックス値</returns>
    internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
    {
      // Keys are item indexes from m_identifierIndexer and values are messages; an empty
      // dictionary means no errors were found.
      Dictionary<int, string> result = new Dictionary<int, string>();
      try
      {
        // Shape checks come first: null input, a different item count, or an identifier out of
        // order relative to m_propertyDataFormat each throw rather than return an error entry.
        if (propertyData == null)
        {
          throw new ArgumentNullException();
        }

        if (propertyData.Count != m_propertyDataFormat.Count)
        {
          throw new ArgumentException();
        }

        for (int i = 0; i < propertyData.Count; i++)
        {
          if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier)
          {
            throw new ArgumentException();
          }
        }

        //エラーチェック実施
        string line = string.Empty;
        // The start port is checked whatever the input type is.
        line = CheckStartInPort(propertyData);
        if (!line.Equals(string.Empty))
        {
          result.Add(m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier), line);
          line = string.Empty;
        }

        // The use-signal or digit check follows the same type switch as PropertyToProgram, so only
        // the items that reach the program get checked.
        if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue).Equals(0))
        {
          line = CheckUseSignal(propertyData);
          if (!line.Equals(string.Empty))
          {
            result.Add(m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier), line);
            line = string.Empty;
          }
        }
        else
        {
          line = CheckDigitInPort(propertyData);
          // A digit error is filed under the start-port key, and only while that key is still
          // free, because Dictionary.Add would throw on a second entry with the same key.
          if (!line.Equals(string.Empty) && !result.ContainsKey(m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)))
          {
            result.Add(m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier), line);
            line = string.Empty;
          }
        }

        // NoPosition only feeds the PVEL branch, so it is checked only when the destination type
        // is 0.
        if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeDestInDataIdentifier)].PropertyValue).Equals(0))
        {
          line = CheckNoPosition(propertyData);
          if (line != string.Empty)
          {
            result.Add(m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier), line);
            line = string.Empty;
          }
        }
      }
      catch
      {
        throw;
      }
      return result;
    }

    /// <summary>
    /// 入力ポート数エラーチェック
    /// </summary>
    /// <param name="propertyData">チェック項目送信データ</param>
    /// <returns>エラー文字列</returns>
    internal string CheckStartInPort(Collection<PropertyData> propertyData)
    {
      int index;
      // PreparateValidationData returns the collection to check and gives the position of the
      // named item through index.
      Collection<PropertyData> copy = PreparateValidationData(propertyData, Resources.StartInPortIdentifier, out index);
      string retval = string.Empty;

      // An empty start port produces no error here.
      if (!string.IsNullOrEmpty(Convert.ToString(copy[index].PropertyValue)))
      {
        InOutPortFlagErrorCheck validationObject = new InOutPortFlagErrorCheck(
          m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);
        // ValidateData returns an empty string when the port number passes.
        retval = validationObject.ValidateData(Convert.ToInt32(copy[index].PropertyValue));
      }

      return retval;
    }

    /// <summary>
    /// 入力ポート選択(桁指定)入力値整合性エラーチェック
    /// </summary>
    /// <param name="propertyData">チェック項目送信データ</param>
    /// <returns>エラー文字列</returns>
    internal string CheckDigitInPort(Collection<PropertyData> propertyData)
    {
      int digitInPortIndex;
      Collection<PropertyData> copy = PreparateValidationData(propertyData, Resources.DigitInPortIdentifier, out digitInPortIndex);
      string retval = string.Empty;

      InOutPortFlagErrorCheck validationObject;
      // The start-port position comes from the indexer, while the digit position comes from
      // PreparateValidationData; both are used on the same returned collection.
      int startInPortIndex = m_identifierIndexer.IndexOf(Properties.Resources.StartInPortIdentifier);

      // Without a start port the range cannot be computed, so an empty string is returned.
      if (!string.IsNullOrEmpty(Convert.ToString(copy[startInPortIndex].PropertyValue)))
      {
        validationObject = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);
        int startPort = Convert.ToInt32(copy[startInPortIndex].PropertyValue);
        // The digit count is the candidate text at the selected index, parsed to int.
        int digit = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DigitInPortIdentifier)].
                                    PropertyCandidate[Convert.ToInt32(copy[digitInPortIndex].PropertyValue)]);

        //開始値から計算
        for (int tempFlag = startPort; tempFlag < startPort + digit * 4; tempFlag++)
        {
          // Each digit spans four ports: start 10 with a candidate of 2 checks ports 10 through
          // 17. The loop stops at the first failing port and returns that port's message.
          retval = validationObject.ValidateData(tempFlag);
          if (retval != string.Empty)
          {
            break;
          }
        }
      }
      return retval;
    }

    /// <summary>
    /// 使用信号番号入力値整合性をエラーチェック
    /// </summary>
    /// <param name="propertyData">チェック項目送信データ</param>
    /// <returns>エラー文字列</returns>
    internal string CheckUseSignal(Collection<PropertyData> propertyData)
    {
      int useSignalIndex;
      Collection<PropertyData> copy = PreparateValidationData(propertyData, Resources.UseSignalIdentifier, out useSignalIndex);
      string retval = string.Empty;

      int startInPortIndex = m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier);

      // Both the start port and the signal count must be non-empty; otherwise no error is
      // reported.
      if (!string.IsNullOrEmpty(Convert.ToString(copy[startInPortIndex].PropertyValue)))
      {
        if (!string.IsNullOrEmpty(Convert.ToString(copy[useSignalIndex].PropertyValue)))
        {
          InOutPortFlagErrorCheck validationObject = new InOutPortFlagErrorCheck(
            m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);

          int start = Convert.ToInt32(copy[startInPortIndex].PropertyValue);
          int digit = Convert.ToInt32(copy[useSignalIndex].PropertyValue);

          //開始値から計算
          for (int tempFlag = start; tempFlag < start + digit; tempFlag++)
          {
            // Checks ports start through start + count - 1; for example, start 100 with 4 signals
            // checks 100 to 103, stopping at the first failure.
            retval = validationObject.ValidateData(tempFlag);
            if (retval != string.Empty)
            {
              break;
            }
          }
          // The range check runs after the port loop and overwrites any port message, so an
          // out-of-range count reports the allowed min-max instead.
          if ((Convert.ToInt32(copy[useSignalIndex].PropertyValue) < m_propertyDataFormat[useSignalIndex].PropertyMinValue) ||
               (m_propertyDataFormat[useSignalIndex].PropertyMaxValue < Convert.ToInt32(copy[useSignalIndex].PropertyValue)))
          {
            // The message is ErrorString001, a line break, then "min-max" taken from this item's
            // format.
            retval = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[useSignalIndex].PropertyMinValue + "-" + m_propertyDataFormat[useSignalIndex].PropertyMaxValue;
          }
        }
      }

      return retval;
    }


    /// <summary>
    /// 位置決め(端数処理)入力値整合性エラーチェック
    /// </summary>
    /// <param name="propertyData">チェック項目送信データ</param>
    /// <returns>エラー文字列</returns>
    internal string CheckNoPosition(Collection<PropertyData> propertyData)
    {
      int noPositionIndex;
      Collection<PropertyData> copy = PreparateValidationData(propertyData, Resources.NoPositionIdentifier, out noPositionIndex);
      string retval = string.Empty;

      if (!string.IsNullOrEmpty(Convert.ToString(copy[noPositionIndex].PropertyValue)))
      {
        // The value is compared as a double against the item's min and max; a value outside them
        // gives the same min-max message as CheckUseSignal.
        if ((Convert.ToDouble(copy[noPositionIndex].PropertyValue) < m_propertyDataFormat[noPositionIndex].PropertyMinValue) ||
             (m_propertyDataFormat[noPositionIndex].PropertyMaxValue < Convert.ToDouble(copy[noPositionIndex].PropertyValue)))
        {
          retval = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[noPositionIndex].PropertyMinValue + "-" + m_propertyDataFormat[noPositionIndex].PropertyMaxValue;
        }
      }

      return retval;
    }

    /// <summary>
    /// 取扱属性データのフォーマット生成
    /// </summary>
    protected override void GeneratePropertyData()
    {
      // The order of these Add calls fixes each item's position. CheckError requires incoming data
      // in this same identifier order, and every accessor looks up its item by identifier.
      m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeInDataIdentifier, 0, Resources.TypeInDataName, 0, 0, 0,
        new List<string>() { Resources.TypeInData001, Resources.TypeInData002 }, PropertyDataFormat.EditType.Combo, true));
      // Linked to TypeInData with value 1, matching the INB branch that uses this item; UseSignal
      // below is linked to value 0, matching the IN branch.
      m_propertyDataFormat.Add(new PropertyDataFormat(Resources.DigitInPortIdentifier, 0, Resources.DigitInPortName, 0, 0, 0,
        new List<string>() { Resources.DigitInPort001, Resources.DigitInPort002, Resources.DigitInPort003 }, PropertyDataFormat.EditType.Combo, true,
        Resources.TypeInDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 1));
      m_propertyDataFormat.Add(new PropertyDataFormat(Resources.StartInPortIdentifier, null, Resources.StartInPortName, 3999, 0, 0,
        null, PropertyDataFormat.EditType.Num, true));
      m_propertyDataFormat.Add(new PropertyDataFormat(Resources.UseSignalIdentifier, null, Resources.UseSignalName, 32, 1, 0, null,
        PropertyDataFormat.EditType.Num, true, Resources.TypeInDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true));
      m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeDestInDataIdentifier, 0, Resources.TypeDestInDataName, 0, 0, 0,
        new List<string>() { Resources.TypeDestInData001, Resources.TypeDestInData002 }, PropertyDataFormat.EditType.Combo, true));
      // Linked to TypeDestInData with value 0, the value for which PropertyToProgram emits PVEL
      // and CheckError runs CheckNoPosition.
      m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoPositionIdentifier, null, Resources.NoPositionName_INXX, 18000, 1, 0, null,
        PropertyDataFormat.EditType.Num, true, Resources.TypeDestInDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0));
    }

    /// <summary>
    /// 入力タイプオブジェクト
    /// </summary>
    internal string TypeInData
    {
      // These accessors read and write the stored values as strings, found by identifier; "0"
      // selects the IN branch.
      get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue); }
      set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue = value; }
    }

    /// <summary>
    /// 入力ポート桁数オブジェクト
    /// </summary>
    internal string DigitInPort
    {
      // Holds the selected candidate index, not the digit count; DigitInPortList gives the
      // candidate texts this index points into.
      get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyValue); }
      set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyValue = value; }
    }

    /// <summary>
    /// 入力ポート桁数一覧取得
    /// </summary>
    internal IEnumerable<string> DigitInPortList
    {
      // These are the candidates that PropertyToProgram and CheckDigitInPort index with the stored
      // DigitInPort value.
      get { return m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyCandidate; }
    }

    /// <summary>
    /// 開始入力ポート番号オブジェクト
    /// </summary>
    internal string StartInPort
    {
      // The start port feeds Operand1 of both the IN and INB steps.
      get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)].PropertyValue); }
      set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)].PropertyValue = value; }
    }

    /// <summary>
    /// 使用入力信号番号オブジェクト
    /// </summary>
    internal string UseSignal
    {
      // Used only when TypeInData is "0", where it sets the last port of the IN range.
      get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue); }
      set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue = value; }
    }

    /// <summary>
    /// 指令位置番号タイプオブジェクト
    /// </summary>
    internal string TypeDestInData
    {
      // "0" selects the PVEL step with NoPosition; any other value gives VEL.
      get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDestInDataIdentifier)].PropertyValue); }
      set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDestInDataIdentifier)].PropertyValue = value; }
    }

    /// <summary>
    /// 位置決め機能(INXXで指定した格納先以外のそれ以上下位の桁を
    /// 無視する場合の位置決め機能番号)オブジェクト
    /// </summary>
    internal string NoPosition
    {
      get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue); }
      set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue = value; }
    }
  }
}
