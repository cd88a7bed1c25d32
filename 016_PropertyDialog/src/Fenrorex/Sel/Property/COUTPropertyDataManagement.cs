/*
 * Describes the three settings of a COUT step (an output start number, a signal count and a
 * conversion type) and turns them into a step list and a list of occupied output numbers.
 * GeneratePropertyData fixes the row order that CheckError requires. CheckStartOutPort and
 * CheckUseSignal pass port numbers to InOutPortFlagErrorCheck for the current controller type.
 * PropertyToProgram chooses the command from the type combo, and GenerateStateUseOutPortVariable
 * expands the start and count into consecutive numbers. The methods find their rows by identifier
 * through m_identifierIndexer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Fenrorex.Sel.SelFunctionBlock;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// COUTのプロパティデータ管理のクラスです。
    /// </summary>
    public sealed class COUTPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// プロパティデータ管理のコンストラクタです。
        /// </summary>
        /// <param name="typeController">コントローラー種別</param>
        public COUTPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        /// <summary>
        /// Sel言語に変換するメソッドです。
        /// </summary>
        /// <returns>
        /// 終了状態です。
        /// </returns>
        internal override bool PropertyToProgram()
        {
            // Returns false without touching m_stepData until the settings are complete.
            if (!this.m_isCompletedSetting)
            {
                return false;
            }

            // Entry 0 is the title; entry 1 starts as new StepData() and receives the command and
            // operands below.
            this.m_stepData = new List<StepData>();

            this.m_stepData.Add(new StepData(Properties.Resources.COUTTitle));
            this.m_stepData.Add(new StepData());

            int currentItemIndex = this.m_identifierIndexer.IndexOf(Properties.Resources.TypeChangeIdentifier);
            // Combo indexes 0, 1 and 2 select "BTON", "BTOF" and "BTNT", in the order of the three
            // TypeChange candidates. Any other value leaves Command as new StepData() set it.
            if (Convert.ToInt32(this.m_propertyDataFormat[currentItemIndex].PropertyValue).Equals(0))
            {
                this.m_stepData[1].Command = "BTON";
            }
            else if (Convert.ToInt32(this.m_propertyDataFormat[currentItemIndex].PropertyValue).Equals(1))
            {
                this.m_stepData[1].Command = "BTOF";
            }
            else if (Convert.ToInt32(this.m_propertyDataFormat[currentItemIndex].PropertyValue).Equals(2))
            {
                this.m_stepData[1].Command = "BTNT";
            }

            // Operand1 is the start number exactly as stored, without parsing.
            this.m_stepData[1].Operand1 = Convert.ToString(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.StartNoOutPortIdentifier)].PropertyValue);

            int outPortIndex = this.m_identifierIndexer.IndexOf(Properties.Resources.StartNoOutPortIdentifier);
            int useSignalIndex = this.m_identifierIndexer.IndexOf(Properties.Resources.UseSignalIdentifier);
            int result;
            // Operand2 is written only when the signal count parses as an integer; the parsed
            // value is discarded and recomputed. It holds the last output used: start 300 with 8
            // signals gives 300 + 8 - 1 = 307.
            if (int.TryParse(Convert.ToString(this.m_propertyDataFormat[useSignalIndex].PropertyValue), out result))
            {
                result = Convert.ToInt32(this.m_propertyDataFormat[outPortIndex].PropertyValue);
                result = result + Convert.ToInt32(this.m_propertyDataFormat[useSignalIndex].PropertyValue) - 1;
                this.m_stepData[1].Operand2 = Convert.ToString(result);
            }

            return true;
        }

        /// <summary>
        /// 使用している信号変数を捜すメソッドです。
        /// </summary>
        /// <returns>
        /// 終了状態です。
        /// </returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            if (!this.m_isCompletedSetting)
            {
                return false;
            }

            // All three collections are recreated on each call, so an early false return below
            // still leaves them empty. Only m_noUseOutPort is filled here.
            this.m_noUseOutPort = new List<int>();
            this.m_noUseVariable = new List<int>();
            this.m_commentUseVariable = new Dictionary<int, string>();

            // A missing signal count is treated as one output.
            int linkQuantityOutput = 1;

            int indexOutPort = this.m_identifierIndexer.IndexOf(Properties.Resources.StartNoOutPortIdentifier);
            int indexSignal = this.m_identifierIndexer.IndexOf(Properties.Resources.UseSignalIdentifier);
            // Without a start number nothing is reserved and false is returned.
            if (string.IsNullOrEmpty(Convert.ToString(this.m_propertyDataFormat[indexOutPort].PropertyValue))) { return false; }
            int startNum = Convert.ToInt32(this.m_propertyDataFormat[indexOutPort].PropertyValue);

            if (!string.IsNullOrEmpty(Convert.ToString(this.m_propertyDataFormat[indexSignal].PropertyValue)))
            {
                linkQuantityOutput = Convert.ToInt32(this.m_propertyDataFormat[indexSignal].PropertyValue);
            }

            // 格納ポート用格納
            for (int cnt = startNum; cnt < startNum + linkQuantityOutput; cnt++)
            {
                // Adds start through start + count - 1: start 300 and count 3 give 300, 301 and
                // 302. A count of 0 or less adds nothing.
                this.m_noUseOutPort.Add(cnt);
            }

            return true;
        }

        /// <summary>
        /// エラー確認処理です。
        /// </summary>
        /// <param name="propertyData"></param>
        /// <returns>
        /// エラー結果です。
        /// </returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Maps a format row index to its message, as in the AGRP class; the start number is
            // checked before the signal count.
            Dictionary<int, string> checkResult = new Dictionary<int, string>();

            try
            {
                // A null argument, a different row count, or a different identifier at any
                // position throws instead of returning messages.
                if (propertyData == null) 
                { 
                    throw new ArgumentNullException(); 
                }

                if (propertyData.Count != this.m_propertyDataFormat.Count) 
                { 
                    throw new ArgumentException(); 
                }

                for (int cnt = 0; cnt < propertyData.Count; cnt++)
                {
                    if (propertyData[cnt].PropertyIdentifier != this.m_propertyDataFormat[cnt].PropertyIdentifier) 
                    { 
                        throw new ArgumentException(); 
                    }
                }

                string tmpResult;

                tmpResult = CheckStartOutPort(propertyData);
                if (!tmpResult.Equals(string.Empty))
                {
                    checkResult.Add(this.m_identifierIndexer.IndexOf(Properties.Resources.StartNoOutPortIdentifier), tmpResult);
                    tmpResult = string.Empty;
                }

                // CheckUseSignal validates the last port of the block itself, so a bad start
                // number can also produce a message on the signal-count row.
                tmpResult = CheckUseSignal(propertyData);
                if (!tmpResult.Equals(string.Empty))
                {
                    checkResult.Add(this.m_identifierIndexer.IndexOf(Properties.Resources.UseSignalIdentifier), tmpResult);
                    tmpResult = string.Empty;
                }
            }
            catch
            {
                // Rethrows the original exception unchanged.
                throw;
            }
            return checkResult;
        }

        /// <summary>
        /// 出力信号開始番号をチェックするメソッドです。
        /// </summary>
        /// <param name="propertyData"></param>
        /// <returns>
        /// 結果です。
        /// </returns>
        internal string CheckStartOutPort(Collection<PropertyData> propertyData = null)
        {
            int currentItemIndex;
            // propertyData may be omitted; the data checked is then whatever
            // PreparateValidationData returns for null.
            var tmpPropertyData = PreparateValidationData(propertyData, Properties.Resources.StartNoOutPortIdentifier, out currentItemIndex);


            string returnValue = string.Empty;
            // An empty start number is accepted here. The 300-6999 limits of the format row are
            // not consulted. The allowed output numbers come from InOutPortFlagErrorCheck for this
            // controller type, and its message (empty when valid) is returned unchanged.
            if (!string.IsNullOrEmpty(Convert.ToString(tmpPropertyData[this.m_identifierIndexer.IndexOf(Properties.Resources.StartNoOutPortIdentifier)].PropertyValue)))
            {
                var errorCheck = new Fenrorex.Sel.Property.ErrorCheck.InOutPortFlagErrorCheck(this.m_typeController, Fenrorex.Sel.Property.ErrorCheck.InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);
                returnValue = errorCheck.ValidateData(Convert.ToInt32(tmpPropertyData[currentItemIndex].PropertyValue));
            }

            return returnValue;
        }

        /// <summary>
        /// 使用信号数をチェックするメソッドです。
        /// </summary>
        /// <param name="propertyData"></param>
        /// <returns>
        /// 結果です。
        /// </returns>
        internal string CheckUseSignal(Collection<PropertyData> propertyData = null)
        {
            int currentItemIndex;
            var tmpPropertyData = PreparateValidationData(propertyData, Properties.Resources.UseSignalIdentifier, out currentItemIndex);

            string returnValue = string.Empty;

            // The start number is read from the same data being checked, so both values are judged
            // together.
            int indexOutPort = this.m_identifierIndexer.IndexOf(Properties.Resources.StartNoOutPortIdentifier);

            // Nothing is checked until both the start number and the count are present.
            if (!string.IsNullOrEmpty(Convert.ToString(tmpPropertyData[indexOutPort].PropertyValue)) && !string.IsNullOrEmpty(Convert.ToString(tmpPropertyData[currentItemIndex].PropertyValue)))
            {
                var errorCheck = new Fenrorex.Sel.Property.ErrorCheck.InOutPortFlagErrorCheck(this.m_typeController, Fenrorex.Sel.Property.ErrorCheck.InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);

                int startNum = Convert.ToInt32(tmpPropertyData[indexOutPort].PropertyValue);
                int numOutPort = Convert.ToInt32(tmpPropertyData[currentItemIndex].PropertyValue);

                // The last output of the block is validated: start 300 with 32 signals checks port
                // 331.
                returnValue = errorCheck.ValidateData(startNum + numOutPort - 1);

                // A port error is returned before the count range is checked, so at most one
                // message comes back.
                if (!string.IsNullOrEmpty(returnValue))
                {
                    return returnValue;
                }

                // 範囲チェック
                if (Convert.ToInt32(tmpPropertyData[currentItemIndex].PropertyValue) < m_propertyDataFormat[currentItemIndex].PropertyMinValue || this.m_propertyDataFormat[currentItemIndex].PropertyMaxValue < Convert.ToInt32(tmpPropertyData[currentItemIndex].PropertyValue))
                {
                    // The count itself must lie within the 1-32 set in GeneratePropertyData.
                    returnValue = Properties.Resources.ErrorString001 + "\r\n" + 
                    this.m_propertyDataFormat[currentItemIndex].PropertyMinValue + "-" + this.m_propertyDataFormat[currentItemIndex].PropertyMaxValue;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// プロパティデータを作成するメソッドです。
        /// </summary>        
        protected override void GeneratePropertyData()
        {
            // Rows are added in the order start number, signal count, conversion type, which
            // CheckError expects of callers. All three are required and enabled. This start row
            // has minimum 300, maximum 6999 and no default value.
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.StartNoOutPortIdentifier,
                                                                 null,
                                                                 Properties.Resources.StartNoOutPortName,
                                                                 6999,
                                                                 300,
                                                                 0,
                                                                 null,
                                                                 PropertyDataFormat.EditType.Num,
                                                                 true, 
                                                                 null,
                                                                 PropertyDataFormat.LinkOpeType.Equal, 
                                                                 null,
                                                                 true, 
                                                                 ""));

            // The signal count accepts 1-32 and also has no default value.
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.UseSignalIdentifier,
                                                                 null,
                                                                 Properties.Resources.UseSignalName,
                                                                 32,
                                                                 1,
                                                                 0,
                                                                 null,
                                                                 PropertyDataFormat.EditType.Num,
                                                                 true, 
                                                                 null,
                                                                 PropertyDataFormat.LinkOpeType.Equal, 
                                                                 null, 
                                                                 true, 
                                                                 ""));

            // The conversion type is a combo defaulting to index 0. Its three candidates line up
            // with the three commands chosen in PropertyToProgram.
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Properties.Resources.TypeChangeIdentifier,
                                                                 0,
                                                                 Properties.Resources.TypeChangeName,
                                                                 0,
                                                                 0,
                                                                 0,
                                                                 new List<string>() { Properties.Resources.TypeChange001, Properties.Resources.TypeChange002, Properties.Resources.TypeChange003 },
                                                                 PropertyDataFormat.EditType.Combo,
                                                                 true,
                                                                 null,
                                                                 PropertyDataFormat.LinkOpeType.Equal,
                                                                 null,
                                                                 true, ""));
        }

        #region Propertie用宣言

        /// <summary>
        /// 変換種別プロパティです。
        /// </summary>
        /// <returns>
        /// 変換種別
        /// </returns>
        internal string TypeChange
        {
            get
            {
                // Returns the combo index as text, or "" when unset.
                return Convert.ToString(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.TypeChangeIdentifier)].PropertyValue);
            }
            set
            {
                // Stores the string without calling CheckPropertyData.
                this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.TypeChangeIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 出力信号開始番号プロパティです。
        /// </summary>
        /// <returns>
        /// 出力信号開始番号
        /// </returns>
        internal string StartNoOutPort
        {
            get
            {
                // Returned as text; Convert.ToInt32 parses it where a number is needed.
                return Convert.ToString(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.StartNoOutPortIdentifier)].PropertyValue);
            }
            set
            {
                // No range check here; CheckStartOutPort handles that.
                this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.StartNoOutPortIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 使用信号数プロパティです。
        /// </summary>
        /// <returns>
        /// 使用信号数
        /// </returns>
        internal string UseSignal
        {
            get
            {
                // An empty value makes GenerateStateUseOutPortVariable reserve a single output.
                return Convert.ToString(this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.UseSignalIdentifier)].PropertyValue);
            }
            set
            {
                // Stored as given; CheckUseSignal validates it later.
                this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(Properties.Resources.UseSignalIdentifier)].PropertyValue = value;
            }
        }
        #endregion
    }
}
