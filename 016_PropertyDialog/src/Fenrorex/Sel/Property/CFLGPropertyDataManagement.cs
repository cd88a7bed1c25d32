/*
 * Holds the four settings of a CFLG step: flag type, start flag number, signal count and operation
 * choice. It checks them and turns them into program steps and a list of occupied flag numbers.
 * GeneratePropertyData fixes the order of the entries. Every other member finds an entry by
 * looking up its identifier in m_identifierIndexer, so CheckError also demands that incoming data
 * arrive in that same order. PropertyToProgram and GenerateStateUseOutPortVariable return false
 * until m_isCompletedSetting is true. The start flag and the signal count define a run of
 * consecutive flags, from the start value to start plus count minus one.
 */
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.SelFunctionBlock;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static Fenrorex.Sel.Property.PropertyDataFormat;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// CFLGプロパティデータ管理クラス
    /// </summary>
    /// <remarks>
    /// CFLGプロパティデータ管理クラス。
    /// CFLG処理の設定に関する情報を管理する。
    /// </remarks>
    public sealed class CFLGPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// コンストラクタ。
        /// </remarks>
        /// <param name="typeController">コントローラタイプ</param>
        public CFLGPropertyDataManagement(byte typeController) : base(typeController) { }

        /// <summary>
        /// プロパティダイアログからプログラムへの変換
        /// </summary>
        /// <remarks>
        /// プロパティダイアログからプログラムへの変換。
        /// プロパティダイアログでの設定をプログラムコードに埋め込む文字列に整形する。
        /// </remarks>
        /// <returns>プログラムコードに埋め込む文字列</returns>
        internal override bool PropertyToProgram()
        {
            // While the settings are incomplete, the previous m_stepData is left as it was and the
            // caller gets false.
            if (m_isCompletedSetting == false)
            {
                return false;
            }

            // A fresh list is built on each call. Entry 0 is the title step and entry 1 is the
            // step whose command and operands are filled in below.
            m_stepData = new List<StepData>();
            m_stepData.Add(new StepData(Resources.CFLGTitle));
            m_stepData.Add(new StepData());

            // TypeChange holds the selected index of its three-item combo, and 0, 1 and 2 map to
            // BTON, BTOF and BTNT. Any other value leaves the command of step 1 unassigned here.
            int index = m_identifierIndexer.IndexOf(Resources.TypeChangeIdentifier);
            if (Convert.ToInt32(m_propertyDataFormat[index].PropertyValue).Equals(0))
            {
                m_stepData[1].Command = "BTON";
            }
            else if (Convert.ToInt32(m_propertyDataFormat[index].PropertyValue).Equals(1))
            {
                m_stepData[1].Command = "BTOF";
            }
            else if (Convert.ToInt32(m_propertyDataFormat[index].PropertyValue).Equals(2))
            {
                m_stepData[1].Command = "BTNT";
            }

            // Operand1 is the start flag number copied as text. A start flag that is still null
            // becomes an empty string through Convert.ToString.
            m_stepData[1].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoStartFlagIdentifier)].PropertyValue);

            int noStartFlagIndex = m_identifierIndexer.IndexOf(Resources.NoStartFlagIdentifier);
            int useSignalIndex = m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);

            int endFlag;
            // Operand2 is written only when the signal count parses as an integer. The parsed
            // value is then overwritten, and endFlag is recomputed from both entries. Example:
            // start flag 600 and count 4 give 600 + 4 - 1 = 603, so the step spans flags 600
            // through 603. An empty or non-numeric count leaves Operand2 unassigned.
            if (Int32.TryParse(Convert.ToString(m_propertyDataFormat[useSignalIndex].PropertyValue), out endFlag))
            {
                endFlag = Convert.ToInt32(m_propertyDataFormat[noStartFlagIndex].PropertyValue);
                endFlag += Convert.ToInt32(m_propertyDataFormat[useSignalIndex].PropertyValue) - 1;
                m_stepData[1].Operand2 = Convert.ToString(endFlag);
            }
            // True is returned whenever the settings are complete, whatever the three branches
            // above assigned.
            return true;
        }

        /// <summary>
        /// 使用状態/インポート変数取得
        /// </summary>
        /// <remarks>
        /// 使用状態/インポート変数取得。
        /// プロパティダイアログでの設定をもとに、使用状態/インポート変数を生成する。
        /// </remarks>
        /// <returns>使用状態/インポート変数（使用不可）</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // No lists are regenerated until the settings are complete.
            if (m_isCompletedSetting == false)
            {
                return false;
            }

            // All three result collections are replaced on every call. Only m_noUseOutPort
            // receives entries here, so the other two stay empty.
            m_noUseOutPort = new List<int>();
            m_noUseVariable = new List<int>();
            m_commentUseVariable = new Dictionary<int, string>();

            // A count of 1 is assumed when the signal count is left empty, so a start flag alone
            // still reserves one flag.
            int noUseValue = 1;

            int noStartFlagIndex = m_identifierIndexer.IndexOf(Resources.NoStartFlagIdentifier);
            int useSignalIndex = m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);

            // An empty start flag yields false after the collections have already been replaced,
            // so callers see empty lists rather than the previous ones.
            if (String.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[noStartFlagIndex].PropertyValue)))
            {
                return false;
            }
            int startValue = Convert.ToInt32(m_propertyDataFormat[noStartFlagIndex].PropertyValue);

            if (!string.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[useSignalIndex].PropertyValue)))
            {
                noUseValue = Convert.ToInt32(m_propertyDataFormat[useSignalIndex].PropertyValue);
            }

            // Adds each flag from the start value up to start plus count minus one. Example: start
            // 600 with count 3 adds 600, 601 and 602, and with the count empty only 600 is added.
            for (int i = startValue; i < startValue + noUseValue; i++)
            {
                m_noUseOutPort.Add(i);
            }

            return true;
        }

        /// <summary>
        /// プロパティダイアログからデータエラーチェック
        /// </summary>
        /// <remarks>
        /// プロパティダイアログからデータエラーチェック。
        /// プロパティダイアログでの設定に関するエラーチェックを行う。
        /// </remarks>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果事象リスト</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Each key is the position of a failing entry in m_identifierIndexer, and each value
            // is its message. An empty dictionary means no errors were found.
            Dictionary<int, string> diagnosises = new Dictionary<int, string>();
            try
            {
                // 引数の正当性チェック
                if (propertyData == null)
                {
                    // A null list is rejected before any check runs.
                    throw new ArgumentNullException();
                }
                // The incoming list must match the defined entries in count and, through the loop
                // below, in identifier at each position. The checks read both lists at the same
                // positions.
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }
                for (int propertyIndex = 0; propertyIndex < propertyData.Count; propertyIndex++)
                {
                    if (propertyData[propertyIndex].PropertyIdentifier != m_propertyDataFormat[propertyIndex].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                // Both checks always run, so one call can report a message for the start flag and
                // another for the signal count.
                string diagnosis = CheckStartFlag(propertyData);
                if (diagnosis.Equals(string.Empty) == false)
                {
                    diagnosises.Add(m_identifierIndexer.IndexOf(Resources.NoStartFlagIdentifier), diagnosis);
                    diagnosis = string.Empty;
                }

                // CheckUseSignal validates the last flag of the run, not the first, so the two
                // checks look at different flag numbers.
                diagnosis = CheckUseSignal(propertyData);
                if (diagnosis.Equals(string.Empty) == false)
                {
                    diagnosises.Add(m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier), diagnosis);
                    diagnosis = string.Empty;
                }
            }
            catch
            {
                // Exceptions, including the argument errors above, reach the caller unchanged.
                throw;
            }
            return diagnosises;
        }

        /// <summary>
        /// 開始フラグチェック
        /// </summary>
        /// <remarks>
        /// 開始フラグチェック。
        /// プロパティダイアログでの設定について、開始フラグのチェックを行う。
        /// </remarks>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果事象</returns>
        internal string CheckStartFlag(Collection<PropertyData> propertyData)
        {
            int index;
            // The returned list is what gets checked, and the index it sets is used to read the
            // start flag value passed to the checker.
            Collection<PropertyData> checkData = PreparateValidationData(propertyData, Resources.NoStartFlagIdentifier, out index);

            string diagnosis = string.Empty;

            // An empty start flag produces no message.
            if (string.IsNullOrEmpty(Convert.ToString(checkData[m_identifierIndexer.IndexOf(Resources.NoStartFlagIdentifier)].PropertyValue)).Equals(false))
            {
                InOutPortFlagErrorCheck.TypeInOutFlag type = InOutPortFlagErrorCheck.TypeInOutFlag.Undefine;
                // The flag type is read from the data being checked, not from the stored settings.
                // Value 1 selects global flags, and any other value, including the default 0,
                // selects local flags.
                if (Convert.ToInt32(checkData[m_identifierIndexer.IndexOf(Resources.TypeFlagIdentifier)].PropertyValue).Equals(1))
                {
                    type = InOutPortFlagErrorCheck.TypeInOutFlag.GlobalFlag;
                }
                else
                {
                    type = InOutPortFlagErrorCheck.TypeInOutFlag.LocalFlag;
                }

                // The checker is built for this controller type and flag kind. Its returned string
                // becomes the diagnosis, and an empty string means the start flag passed.
                InOutPortFlagErrorCheck errChecker = new InOutPortFlagErrorCheck(m_typeController, type);
                diagnosis = errChecker.ValidateData(Convert.ToInt32(checkData[index].PropertyValue));
            }
            return diagnosis;
        }

        /// <summary>
        /// 使用信号数チェック
        /// </summary>
        /// <remarks>
        /// 使用信号数チェック。
        /// プロパティダイアログでの設定について、使用信号数のチェックを行う。
        /// </remarks>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果事象</returns>
        internal string CheckUseSignal(Collection<PropertyData> propertyData)
        {
            int index;
            // The index set here locates the signal count in both checkData and
            // m_propertyDataFormat below.
            Collection<PropertyData> checkData = PreparateValidationData(propertyData, Resources.UseSignalIdentifier, out index);

            string diagnosis = string.Empty;

            int noStartFlagIndex = m_identifierIndexer.IndexOf(Resources.NoStartFlagIdentifier);

            // Runs only when both the start flag and the signal count are filled in, since the
            // last flag of the run cannot be computed otherwise.
            if (string.IsNullOrEmpty(Convert.ToString(checkData[noStartFlagIndex].PropertyValue)).Equals(false)
                && string.IsNullOrEmpty(Convert.ToString(checkData[index].PropertyValue)).Equals(false))
            {
                InOutPortFlagErrorCheck.TypeInOutFlag type = InOutPortFlagErrorCheck.TypeInOutFlag.Undefine;
                if (Convert.ToInt32(checkData[m_identifierIndexer.IndexOf(Resources.TypeFlagIdentifier)].PropertyValue).Equals(1))
                {
                    type = InOutPortFlagErrorCheck.TypeInOutFlag.GlobalFlag;
                }
                else
                {
                    type = InOutPortFlagErrorCheck.TypeInOutFlag.LocalFlag;
                }

                InOutPortFlagErrorCheck errChecker = new InOutPortFlagErrorCheck(m_typeController, type);
                // The checker is given the last flag of the run, not the count itself. Example:
                // start 940 with count 16 sends 940 + 16 - 1 = 955 to the checker.
                int noStartFlag = Convert.ToInt32(checkData[noStartFlagIndex].PropertyValue);
                int useSignal = Convert.ToInt32(checkData[index].PropertyValue);
                diagnosis = errChecker.ValidateData(Convert.ToInt32(noStartFlag + useSignal - 1));

                ///開始フラグエラーの場合はエラー文言返却
                if (string.IsNullOrEmpty(diagnosis) == false)
                {
                    // A flag error takes precedence, so the count range message below is produced
                    // only when the last flag passed.
                    return diagnosis;
                }

                // The count itself must lie within the bounds set in GeneratePropertyData, 1 to
                // 32. For example, 40 yields the error text followed by a new line and 1-32.
                if (Convert.ToInt32(checkData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToInt32(checkData[index].PropertyValue))
                {
                    diagnosis = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            return diagnosis;
        }


        /// <summary>
        /// :処理選択のプロパティアクセサ
        /// </summary>
        /// <remarks>
        /// :処理選択のプロパティアクセサ。
        /// :処理選択を取得/設定する。
        /// </remarks>
        internal string TypeChange
        {
            get
            {
                // Returns the stored combo index as text, and a null value reads as an empty
                // string.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeChangeIdentifier)].PropertyValue);
            }
            set
            {
                // Stores the string without validation. PropertyToProgram parses it with
                // Convert.ToInt32 and maps only 0, 1 and 2 to a command.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeChangeIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 入出力タイプのプロパティアクセサ
        /// </summary>
        /// <remarks>
        /// 入出力タイプのプロパティアクセサ。
        /// 入出力タイプを取得/設定する。
        /// </remarks>
        internal string TypeFlag
        {
            get
            {
                // Returns the stored flag type as text, where 1 means global flags and anything
                // else local flags.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeFlagIdentifier)].PropertyValue);
            }
            set
            {
                // Stores the string without validation. Both check methods parse it with
                // Convert.ToInt32.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeFlagIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 開始フラグのプロパティアクセサ
        /// </summary>
        /// <remarks>
        /// 開始フラグのプロパティアクセサ。
        /// 開始フラグを取得/設定する。
        /// </remarks>
        internal string NoStartFlag
        {
            get
            {
                // Returns the start flag as text, and an unset (null) value reads as an empty
                // string, which the checks treat as not entered.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoStartFlagIdentifier)].PropertyValue);
            }
            set
            {
                // No range check happens on assignment. CheckStartFlag and CheckUseSignal validate
                // the value only when CheckError runs.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoStartFlagIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 使用信号数のプロパティアクセサ
        /// </summary>
        /// <remarks>
        /// 使用信号数のプロパティアクセサ。
        /// 使用信号数を取得/設定する。
        /// </remarks>
        internal string UseSignal
        {
            get
            {
                // Returns the signal count as text, and empty means not entered, which
                // GenerateStateUseOutPortVariable treats as 1.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue);
            }
            set
            {
                // Stores the count as given. CheckUseSignal enforces the 1 to 32 bounds later.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// プロパティデータの生成
        /// </summary>
        /// <remarks>
        /// プロパティデータの生成。
        /// プロパティダイアログで取得する項目のプロパティデータを生成する。
        /// </remarks>
        protected override void GeneratePropertyData()
        {
            // The order of these Add calls fixes each entry's position: flag type, start flag,
            // signal count, then operation choice. CheckError rejects data arriving in any other
            // order. This first entry is a two-item combo defaulting to index 0, which the checks
            // treat as local flags.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.TypeFlagIdentifier,                 // プロパティ識別子
                                             0,                                            // プロパティ値
                                             Resources.TypeFlagName,                       // プロパティ名
                                             0,                                            // プロパティ値最大値
                                             0,                                            // プロパティ値最小値
                                             0,                                            // 偏差値
                                             new List<string>() { Resources.TypeFlag001,   // リスト
                                                                  Resources.TypeFlag002 },
                                             EditType.Combo,                               // 編集ボックスのタイプ
                                             true,                                         // 有効フラグ
                                             null,                                         // 追加テキスト
                                             LinkOpeType.Equal,                            // 関係演算子
                                             null,                                         // 必要条件値
                                             true,                                         // 保存フラグ
                                             ""));                                          // プロパティ説明書き

            // The start flag starts as null, so it reads as empty until entered. Its stored bounds
            // are 600 to 949.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.NoStartFlagIdentifier,              // プロパティ識別子
                                             null,                                         // プロパティ値
                                             Resources.NoStartFlagName,                    // プロパティ名
                                             949,                                          // プロパティ値最大値
                                             600,                                          // プロパティ値最小値
                                             0,                                            // 偏差値
                                             null,                                         // リスト
                                             EditType.Num,                                 // 編集ボックスのタイプ
                                             true,                                         // 有効フラグ
                                             null,                                         // 追加テキスト
                                             LinkOpeType.Equal,                            // 関係演算子
                                             null,                                         // 必要条件値
                                             true,                                         // 保存フラグ
                                             ""));                                          // プロパティ説明書き

            // The signal count starts as null. CheckUseSignal enforces its 1 to 32 bounds, and an
            // empty count counts as 1 when reserving flags.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.UseSignalIdentifier,                // プロパティ識別子
                                             null,                                         // プロパティ値
                                             Resources.UseSignalName,                      // プロパティ名
                                             32,                                           // プロパティ値最大値
                                             1,                                            // プロパティ値最小値
                                             0,                                            // 偏差値
                                             null,                                         // リスト
                                             EditType.Num,                                 // 編集ボックスのタイプ
                                             true,                                         // 有効フラグ
                                             null,                                         // 追加テキスト
                                             LinkOpeType.Equal,                            // 関係演算子
                                             null,                                         // 必要条件値
                                             true,                                         // 保存フラグ
                                             ""));                                          // プロパティ説明書き

            // The three list items follow the order that PropertyToProgram maps by index 0, 1 and
            // 2 to BTON, BTOF and BTNT. The default 0 therefore produces BTON.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.TypeChangeIdentifier,               // プロパティ識別子
                                             0,                                            // プロパティ値
                                             Resources.TypeChangeName,                     // プロパティ名
                                             0,                                            // プロパティ値最大値
                                             0,                                            // プロパティ値最小値
                                             0,                                            // 偏差値
                                             new List<string>() { Resources.TypeChange001, // リスト
                                                                  Resources.TypeChange002,
                                                                  Resources.TypeChange003 },
                                             EditType.Combo,                               // 編集ボックスのタイプ
                                             true,                                         // 有効フラグ
                                             null,                                         // 追加テキスト
                                             LinkOpeType.Equal,                            // 関係演算子
                                             null,                                         // 必要条件値
                                             true,                                         // 保存フラグ
                                             ""));                                          // プロパティ説明書き
        }
    }
}
