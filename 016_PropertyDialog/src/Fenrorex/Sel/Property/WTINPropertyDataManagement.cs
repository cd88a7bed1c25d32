/*
 * Defines the five properties of the WTIN instruction and turns their values into step data.
 * GeneratePropertyData fixes the order: type of input/output/flag, its number, ON/OFF selection,
 * timeout-use selection and wait time. Every index lookup and the order check in CheckError rely
 * on that order. The wait-time format names the timeout-use identifier with Equal and 1 as its
 * link arguments, matching the value 1 that conversion and checking test. PropertyToProgram
 * requires a completed setting and produces a title step followed by a WTON or WTOF step.
 * CheckError validates a candidate collection in the same order, checking the number against type
 * and controller, and the wait time only when timeout use is 1.
 */
namespace Fenrorex.Sel.Property
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Fenrorex.Sel.Property.ErrorCheck;
    using Fenrorex.Sel.Property.Properties;
    using Fenrorex.Sel.SelFunctionBlock;

    /// <summary>
    /// WTIN命令のプロパティデータ管理を行うクラスです
    /// </summary>
    public sealed class WTINPropertyDataManagement : BasePropertyDataManagement
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">コントローラ種別</param>
        public WTINPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        #endregion

        #region プロパティデータ生成メソッド

        /// <summary>
        /// プロパティデータを生成します
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // 入出力・フラグ種別
            m_propertyDataFormat.Add(new PropertyDataFormat(
                Resources.TypeInOutFlagIdentifier, 0, Resources.TypeInOutFlagName, 0d, 0d, 0,
                new List<string>() { Resources.TypeInOutFlag001, Resources.TypeInOutFlag002, Resources.TypeInOutFlag003 },
                PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));

            // 入出力・フラグ番号
            m_propertyDataFormat.Add(new PropertyDataFormat(
                Resources.NoInOutFlagIdentifier, null, Resources.NoInOutFlagName, 6999d, 0d, 0,
                null,
                PropertyDataFormat.EditType.Num, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));

            // ON/OFF選択
            m_propertyDataFormat.Add(new PropertyDataFormat(
                Resources.SelectCndOnOffIdentifier, 0, Resources.SelectCndOnOffName, 0d, 0d, 0,
                new List<string>() { Resources.SelectCndOnOff001_Common, Resources.SelectCndOnOff002_Common },
                PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));

            // タイムアウト使用選択
            m_propertyDataFormat.Add(new PropertyDataFormat(
                Resources.SelectUseTimeOutIdentifier, 0, Resources.SelectUseTimeOutName, 0d, 0d, 0,
                new List<string>() { Resources.SelectUseTimeOut001, Resources.SelectUseTimeOut002 },
                PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));

            // 待ち時間（タイムアウト使用時のみ有効）
            m_propertyDataFormat.Add(new PropertyDataFormat(
                Resources.WaitTimeIdentifier, null, Resources.WaitTimeName, 99d, 0.01, 2,
                null,
                PropertyDataFormat.EditType.Num, true, Resources.SelectUseTimeOutIdentifier, PropertyDataFormat.LinkOpeType.Equal, 1, true, ""));
        }

        #endregion

        #region 親クラスからの派生メソッド

        /// <summary>
        /// ダイアログから設定されたプロパティからプログラムに変換します
        /// </summary>
        /// <returns>true: 成功、false: 失敗</returns>
        internal override bool PropertyToProgram()
        {
            if (!m_isCompletedSetting)
            {
                // Without a completed setting, the previous m_stepData is kept and false is
                // returned.
                return false;
            }

            // Earlier steps are discarded at each conversion that gets past the completion check.
            m_stepData = new List<StepData>();

            // ON/OFFにより命令を切り替え
            int onOffIndex = m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier);
            // Convert.ToInt32 turns a null value into 0, so an unset ON/OFF selection yields WTON;
            // any other number, for example 1, yields WTOF.
            string command = Convert.ToInt32(m_propertyDataFormat[onOffIndex].PropertyValue).Equals(0) ? "WTON" : "WTOF";
            // Only the fourth constructor argument, the command, is filled here; the operands are
            // assigned below.
            StepData step = new StepData("", "", "", command, "", "", "", "");
            m_stepData.Add(step);

            // 入出力・フラグ番号
            int noIndex = m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier);
            // The number is copied as text; a null value becomes an empty string.
            step.Operand1 = Convert.ToString(m_propertyDataFormat[noIndex].PropertyValue);

            // タイムアウトを使用する場合は待ち時間を設定
            int useTimeOutIndex = m_identifierIndexer.IndexOf(Resources.SelectUseTimeOutIdentifier);
            // Only timeout use 1 adds the wait time; any other value leaves Operand2 as the
            // constructor set it. Example: ON/OFF 1, number 12, timeout 1 gives WTOF with Operand1
            // "12" and Operand2 the wait time's text.
            if (Convert.ToInt32(m_propertyDataFormat[useTimeOutIndex].PropertyValue).Equals(1))
            {
                int waitTimeIndex = m_identifierIndexer.IndexOf(Resources.WaitTimeIdentifier);
                step.Operand2 = Convert.ToString(m_propertyDataFormat[waitTimeIndex].PropertyValue);
            }

            // 先頭にタイトル行を追加
            m_stepData.Insert(0, new StepData(Resources.WTINTitle));

            // The title is inserted at position 0 after the command step was added, so the list
            // ends as title, then command.
            return true;
        }

        /// <summary>
        /// 変数の使用状況を設定します
        /// </summary>
        /// <returns>true: 成功、false: 失敗</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // Reports success without recording any unused ports or variables for this
            // instruction.
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// 入力チェックを行います
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラーメッセージ</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            Dictionary<int, string> dataError = new Dictionary<int, string>();

            try
            {
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }

                // The candidate must have exactly one entry per format, otherwise
                // ArgumentException is thrown.
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }

                // Identifiers must match position by position because every check below reads
                // values by index; a reordered collection throws instead of being checked.
                for (int index = 0; index < propertyData.Count; index++)
                {
                    if (propertyData[index].PropertyIdentifier != m_propertyDataFormat[index].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                // 入出力・フラグ番号のチェック
                string errorMessage = CheckNoInOutPortFlag(propertyData);
                // An empty message means the number passed; the error is keyed by the number
                // entry's position so the caller can match it to that row.
                if (!errorMessage.Equals(string.Empty))
                {
                    dataError.Add(m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier), errorMessage);
                }

                // タイムアウトを使用する場合は待ち時間のチェック
                int useTimeOutIndex = m_identifierIndexer.IndexOf(Resources.SelectUseTimeOutIdentifier);
                // The wait time is checked only when timeout use is 1 in the candidate data, so an
                // out-of-range wait time is accepted while timeout is off.
                if (Convert.ToInt32(propertyData[useTimeOutIndex].PropertyValue).Equals(1))
                {
                    errorMessage = CheckWaitTime(propertyData);
                    if (!errorMessage.Equals(string.Empty))
                    {
                        dataError.Add(m_identifierIndexer.IndexOf(Resources.WaitTimeIdentifier), errorMessage);
                    }
                }
            }
            catch
            {
                throw;
            }

            // An empty dictionary means every check passed.
            return dataError;
        }

        #endregion

        #region 入力チェックメソッド

        /// <summary>
        /// 入出力・フラグ番号の入力チェックを行います
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラーメッセージ</returns>
        internal string CheckNoInOutPortFlag(Collection<PropertyData> propertyData = null)
        {
            string errorMessage = string.Empty;
            // With null input the check runs against the held values.
            Collection<PropertyData> data = GetValidationData(propertyData);

            int typeIndex = m_identifierIndexer.IndexOf(Resources.TypeInOutFlagIdentifier);
            int noIndex = m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier);

            // An empty number is not an error here; text that Convert.ToInt32 cannot parse throws
            // instead of producing a message.
            if (!string.IsNullOrEmpty(Convert.ToString(data[noIndex].PropertyValue)))
            {
                InOutPortFlagErrorCheck.TypeInOutFlag typeInOutFlag = InOutPortFlagErrorCheck.TypeInOutFlag.Undefine;
                // Type values 0, 1 and 2 map to input port, output port and global flag; any other
                // value leaves Undefine and is passed on as is.
                int typeValue = Convert.ToInt32(data[typeIndex].PropertyValue);
                if (typeValue.Equals(0))
                {
                    typeInOutFlag = InOutPortFlagErrorCheck.TypeInOutFlag.InPort;
                }
                else if (typeValue.Equals(1))
                {
                    typeInOutFlag = InOutPortFlagErrorCheck.TypeInOutFlag.OutPort;
                }
                else if (typeValue.Equals(2))
                {
                    typeInOutFlag = InOutPortFlagErrorCheck.TypeInOutFlag.GlobalFlag;
                }

                // The range rule for the number belongs to InOutPortFlagErrorCheck, which is given
                // the controller type and the flag kind along with the number.
                InOutPortFlagErrorCheck errorCheck = new InOutPortFlagErrorCheck(m_typeController, typeInOutFlag);
                errorMessage = errorCheck.ValidateData(Convert.ToInt32(data[noIndex].PropertyValue));
            }

            return errorMessage;
        }

        /// <summary>
        /// 待ち時間の入力チェックを行います
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラーメッセージ</returns>
        internal string CheckWaitTime(Collection<PropertyData> propertyData = null)
        {
            string errorMessage = string.Empty;
            // The data must be in format order because the wait time is read at its format
            // position; CheckError ensures this, and direct callers must as well.
            Collection<PropertyData> data = GetValidationData(propertyData);

            int waitTimeIndex = m_identifierIndexer.IndexOf(Resources.WaitTimeIdentifier);
            if (!string.IsNullOrEmpty(Convert.ToString(data[waitTimeIndex].PropertyValue)))
            {
                double waitTime = Convert.ToDouble(data[waitTimeIndex].PropertyValue);
                // The bounds come from the held format, not from the candidate data.
                PropertyDataFormat format = m_propertyDataFormat[waitTimeIndex];
                // Both bounds are inclusive: if PropertyMinValue were 0.01 and PropertyMaxValue
                // 99, then 99 would pass and 120 would fail.
                if (waitTime < format.PropertyMinValue || format.PropertyMaxValue < waitTime)
                {
                    // The message is the resource text, a line break, then the range written as
                    // min-max.
                    errorMessage = string.Concat(Resources.ErrorString001, "\r\n", format.PropertyMinValue, "-", format.PropertyMaxValue);
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// 入力チェック対象のプロパティデータを取得します
        /// プロパティデータが設定されていない場合は、保持しているデータを使用します
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>プロパティデータ</returns>
        private Collection<PropertyData> GetValidationData(Collection<PropertyData> propertyData)
        {
            if (propertyData != null)
            {
                // Returned as is, not copied.
                return propertyData;
            }

            Collection<PropertyData> data = new Collection<PropertyData>();
            // Same snapshot as GetPropertyData, in format order.
            foreach (PropertyDataFormat tmpPropertyDataFormat in m_propertyDataFormat)
            {
                data.Add(tmpPropertyDataFormat.GetPropertyData());
            }

            return data;
        }

        #endregion

        #region プロパティ定義

        /// <summary>
        /// 入出力・フラグ種別
        /// </summary>
        internal string TypeInOutFlag
        {
            // Each accessor looks up the index by identifier on every call; a missing identifier
            // gives -1, and the list indexer then throws ArgumentOutOfRangeException.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInOutFlagIdentifier)].PropertyValue); }
            // Setters store the string itself rather than a number; the Convert calls elsewhere in
            // this class parse it when the value is read.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInOutFlagIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 入出力・フラグ番号
        /// </summary>
        internal string NoInOutFlag
        {
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// ON/OFF選択
        /// </summary>
        internal string SelectCndOnOff
        {
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue); }
            // Storing "0" gives WTON; "1" or any other number gives WTOF.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// ON/OFF選択の候補リスト
        /// </summary>
        internal Collection<string> SelectCndOnOffList
        {
            // Collection<T> wraps the list it receives rather than copying it, so edits through
            // the result change the held candidate list; a PropertyCandidate that is not an
            // IList<string> makes the cast throw.
            get { return new Collection<string>((IList<string>)m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier)].PropertyCandidate); }
        }

        /// <summary>
        /// タイムアウト使用選択
        /// </summary>
        internal string SelectUseTimeOut
        {
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseTimeOutIdentifier)].PropertyValue); }
            // Only "1" enables the wait time in conversion and checking.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectUseTimeOutIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// 待ち時間
        /// </summary>
        internal string WaitTime
        {
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.WaitTimeIdentifier)].PropertyValue); }
            // The value is range-checked only by CheckWaitTime, not when it is set here.
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.WaitTimeIdentifier)].PropertyValue = value; }
        }

        #endregion
    }
}
