/*
 * Builds, validates and exposes the settings of an OUTP block, and turns them into program steps.
 * GeneratePropertyData fixes an ordered list of eight entries in m_propertyDataFormat. The string
 * accessors read and write those entries through m_identifierIndexer, and CheckError requires the
 * caller's list in the same order so that the same indices apply to it. A destination value of 0
 * leads to a PRDQ, MULT, LET and OUT or OUTB sequence over output points; any other value leads to
 * PRDQ followed by PPUT with a position number. PropertyToProgram and
 * GenerateStateUseOutPortVariable do nothing and return false until m_isCompletedSetting is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.SelFunctionBlock;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// OUTPブロック管理クラス
    /// </summary>
    public sealed class OUTPPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">コントローラタイプ</param>
        public OUTPPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        /// <summary>
        /// 各プロパティをプログラムに変換する
        /// </summary>
        /// <returns>処理結果</returns>
        internal override bool PropertyToProgram()
        {
            bool isOK = false;

            // When settings are incomplete, no steps are built, m_stepData keeps whatever it held
            // before, and false is returned.
            if (m_isCompletedSetting)
            {
                // A fresh list replaces earlier steps on every call, and index 0 is the PRDQ step
                // that both branches below build on.
                this.m_stepData = new List<StepData>();
                this.m_stepData.Add(new StepData());

                // 対象軸を設定
                this.m_stepData[0].Command = "PRDQ";
                // The axis entry holds the zero-based index of the chosen combo item, so 1 is
                // added: index 0 becomes operand "1" and index 7 becomes "8". Convert.ToInt32
                // turns a null value into 0, which gives "1".
                this.m_stepData[0].Operand1 = Convert.ToString((Convert.ToInt32(this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier002)].PropertyValue) + 1));

                // 出力データ格納先が出力記録点かどうか
                if (Convert.ToInt32(this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.DestOutDataIdentifier)].PropertyValue).Equals(0))
                {
                    // 格納先変数を199に設定
                    this.m_stepData[0].Operand2 = "199";

                    // 取得値を1000倍して変数99へ格納するように設定
                    this.m_stepData.Add(new StepData("", "", "", "MULT", "199", "1000", "", ""));
                    // These become steps 1 and 2: MULT with operands 199 and 1000, then LET with
                    // operands 99 and *199, both working on the variable 199 that PRDQ was given
                    // as its second operand.
                    this.m_stepData.Add(new StepData("", "", "", "LET", "99", "*199", "", ""));

                    // This empty step is index 3 and is filled below as OUT or OUTB; the
                    // hard-coded index 3 holds only because exactly three steps precede it.
                    this.m_stepData.Add(new StepData());

                    // 数値と個別のどちらかで、コマンドを変更する 
                    if (Convert.ToInt32(this.m_propertyDataFormat[
                        this.m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].
                        PropertyValue).Equals(0))
                    {
                        // OUTコマンドを設定
                        this.m_stepData[3].Command = "OUT";

                        // 出力記録点名を設定
                        this.m_stepData[3].Operand1 = Convert.ToString(this.m_propertyDataFormat[
                            this.m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)].PropertyValue);

                        // 出力記録点名による終了点名の設定有無
                        int un = this.m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);
                        // The end point is set only when the use-signal value parses as an
                        // integer; when it is empty or non-numeric, Operand2 of the OUT step is
                        // left as the StepData constructor made it.
                        int result;
                        if (Int32.TryParse(Convert.ToString(this.m_propertyDataFormat[un].
                            PropertyValue), out result))
                        {
                            // 使用信号数より終了出力記録点名を計算
                            result = Convert.ToInt32(this.m_propertyDataFormat[
                                        this.m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)
                                        ].PropertyValue);
                            // The end point is the last point of an inclusive range, start + count
                            // - 1. For example, start 300 with 8 signals gives 307, the same span
                            // that GenerateStateUseOutPortVariable records.
                            result = result + Convert.ToInt32(this.m_propertyDataFormat[
                            this.m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue) - 1;
                            this.m_stepData[3].Operand2 = Convert.ToString(result);
                        }
                    }
                    else
                    {
                        // OUTBコマンドを設定
                        this.m_stepData[3].Command = "OUTB";

                        // 出力記録点名を設定
                        this.m_stepData[3].Operand1 = Convert.ToString(this.m_propertyDataFormat[
                            this.m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)].PropertyValue);

                        // 個別出力記録点数を設定
                        int numDigitOutPort = Convert.ToInt32(this.m_propertyDataFormat[
                            this.m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue);

                        // Operand2 receives the candidate text at the selected index, not the
                        // index itself. The stored digit value must therefore lie within the
                        // candidate list, or the lookup throws.
                        this.m_stepData[3].Operand2 = this.m_propertyDataFormat[
                            this.m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyCandidate[
                            numDigitOutPort];
                    }
                }
                else
                {
                    // 格納先変数を199に設定
                    this.m_stepData[0].Operand2 = "199";

                    // In this branch only two steps exist, PRDQ at index 0 and PPUT at index 1,
                    // with no MULT or LET steps.
                    this.m_stepData.Add(new StepData());

                    // 現在位置を出力するコマンドを設定
                    this.m_stepData[1].Command = "PPUT";
                    // PPUT takes the position number as its second operand, copied as text, so an
                    // unset position gives an empty operand.
                    this.m_stepData[1].Operand2 = Convert.ToString(this.m_propertyDataFormat[
                        this.m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue);
                    // The PPUT axis comes from the NoAxisIdentifier003 entry, which is separate
                    // from the PRDQ axis, and gets the same +1 conversion: combo index 2 becomes
                    // "3".
                    this.m_stepData[1].Operand1 = Convert.ToString((Convert.ToInt32(this.m_propertyDataFormat[
                        this.m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier003)].PropertyValue) + 1));
                }

                // タイトルを追加
                this.m_stepData.Insert(0, new StepData(Resources.OUTPTitle));

                // The title is inserted at index 0 only after every indexed assignment, because it
                // shifts all steps down by one. Inserted earlier, the fixed indices 1 and 3 would
                // address the wrong steps.
                isOK = true;
            }

            return isOK;
        }

        /// <summary>
        /// 使用出力記録点リストと、(文法をチェックするための)使用変数リストを作成する
        /// </summary>
        /// <returns>処理結果</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            bool isOK = false;

            // Returns false without touching any of the lists when settings are incomplete.
            if (m_isCompletedSetting)
            {
                // All three collections are rebuilt on each call. Only m_noUseOutPort receives
                // entries here, while m_noUseVariable and m_commentUseVariable stay empty.
                this.m_noUseOutPort = new List<int>();
                this.m_noUseVariable = new List<int>();
                this.m_commentUseVariable = new Dictionary<int, string>();

                // 使用する残りの出力記録点リストを作成
                if (Convert.ToInt32(this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.DestOutDataIdentifier)].PropertyValue).Equals(0))
                {
                    // 使用する出力記録点数
                    int endOutPort = 1;

                    // 書き込み開始出力記録点名
                    int indexStartOutPort = this.m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);

                    // 出力記録点名の使用数
                    int indexUseOutPort = this.m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);

                    // 開始出力記録点が指定されていない場合は、処理抜け
                    if (string.IsNullOrEmpty(Convert.ToString(
                        this.m_propertyDataFormat[indexStartOutPort].PropertyValue)))
                    {
                        // The lists were already reset above, so this early false leaves them
                        // empty rather than holding the previous call's points.
                        return false;
                    }
                    // The start point is the first number added to the point list.
                    int numStartOutPortFlag = Convert.ToInt32(
                        this.m_propertyDataFormat[indexStartOutPort].PropertyValue);

                    // 使用する出力記録点の終了出力記録点数を計算
                    if (Convert.ToInt32(this.m_propertyDataFormat[
                        this.m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue).Equals(1))
                    {
                        // For type 1 (the OUTB case), the count is the numeric text of the
                        // selected candidate times 4, so a candidate "2" yields 8 points.
                        int numDigitOutPort = Convert.ToInt32(this.m_propertyDataFormat[
                                    this.m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue);
                        endOutPort = Convert.ToInt32(this.m_propertyDataFormat[
                            this.m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyCandidate[
                            numDigitOutPort]) * 4;
                    }
                    else
                    {
                        // 使用点名が指定されていなければ、終了点名の指定を無視
                        if (!string.IsNullOrEmpty(Convert.ToString(
                        this.m_propertyDataFormat[indexUseOutPort].PropertyValue)))
                        {
                            // For any other type (the OUT case), the count is the use-signal
                            // value, or stays 1 when that field is empty.
                            endOutPort = Convert.ToInt32(
                                this.m_propertyDataFormat[indexUseOutPort].PropertyValue);
                        }
                    }

                    // 使用出力記録点リストを作成
                    for (int i = numStartOutPortFlag; i < numStartOutPortFlag + endOutPort; i++)
                    {
                        // Points run from start to start + count - 1; for example, start 300 with
                        // count 8 adds 300 through 307. A count of zero or less adds nothing.
                        this.m_noUseOutPort.Add(i);
                    }
                }

                // When the destination is not 0, no output points are used, and the empty lists
                // still count as success.
                isOK = true;
            }

            return isOK;
        }

        /// <summary>
        /// 各プロパティのエラーチェックを実施する
        /// </summary>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Each key is an index into the property list and each value is a message; an empty
            // dictionary means every check passed.
            Dictionary<int, string> errorList = new Dictionary<int, string>();

            try
            {
                // プロパティデータリストのヌルチェック
                if (propertyData == null)
                {
                    // The null and shape checks throw instead of reporting, because every index
                    // below addresses propertyData by its position in m_propertyDataFormat.
                    throw new ArgumentNullException();
                }

                // プロパティデータリストの引数チェック
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }
                // Identifiers must match position by position, so a list holding the right entries
                // in a different order is rejected.
                for (int index = 0; index < propertyData.Count; index++)
                {
                    if (propertyData[index].PropertyIdentifier != m_propertyDataFormat[index].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                string erroString;

                // Only the fields that belong to the chosen destination are checked, following the
                // same branches that PropertyToProgram uses.
                if (Convert.ToInt32(propertyData[
                    this.m_identifierIndexer.IndexOf(Resources.DestOutDataIdentifier)].PropertyValue).Equals(0))
                {
                    // 開始出力記録点のエラーチェック
                    erroString = CheckStartOutPortFlag(propertyData);
                    if (erroString != string.Empty)
                    {
                        errorList.Add(this.m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier),
                            erroString);
                        // A bad start point returns at once with only that error, because both
                        // later checks walk point ranges that begin at the start point.
                        return errorList;
                    }

                    // 点名の指定の有無
                    if (Convert.ToInt32(propertyData[
                        this.m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue).Equals(0))
                    {
                        // 使用出力記録点のエラーチェック
                        erroString = CheckUseSignal(propertyData);
                        if (erroString != string.Empty)
                        {
                            // Errors from the use-signal check, whether a point error or a range
                            // error, are keyed under the use-signal entry.
                            errorList.Add(this.m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier),
                                erroString);
                            erroString = string.Empty;
                        }
                    }
                    else
                    {
                        // 個別出力記録点数のエラーチェック
                        erroString = CheckDigitOutPort(propertyData);
                        if (erroString != string.Empty)
                        {
                            // Errors from the digit-count check are keyed under the start-point
                            // entry, not under the digit entry.
                            errorList.Add(this.m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier),
                                erroString);
                            erroString = string.Empty;
                        }
                    }
                }
                else
                {
                    // 現在位置を出力のエラーチェック
                    erroString = CheckNoPosition(propertyData);
                    if (erroString != string.Empty)
                    {
                        // In the position branch, the only field checked is the position number,
                        // keyed under its own entry.
                        errorList.Add(this.m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier),
                            erroString);
                        erroString = string.Empty;
                    }
                }
            }
            catch
            {
                // そのまま親スタックへThrow
                throw;
            }

            return errorList;
        }

        /// <summary>
        /// 開始出力記録点のエラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果</returns>
        internal string CheckStartOutPortFlag(Collection<PropertyData> propertyData)
        {
            // 開始出力記録点の取得
            int noFormatIndex;
            // PreparateValidationData returns the list to inspect and, through noFormatIndex, the
            // position of the named entry within that list.
            Collection<PropertyData> checkDataList = PreparateValidationData(propertyData,
                Resources.StartNoOutPortIdentifier, out noFormatIndex);

            string erroString = string.Empty;
            // An empty start point passes this check; the empty string returned means no error.
            if (!string.IsNullOrEmpty(Convert.ToString(checkDataList[noFormatIndex].PropertyValue)))
            {
                ErrorCheck.InOutPortFlagErrorCheck validationCheck = new ErrorCheck.InOutPortFlagErrorCheck(
                    this.m_typeController, ErrorCheck.InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);
                // InOutPortFlagErrorCheck is built for output points of the current controller
                // type, validates the single start point, and returns its message, which is empty
                // when the point is valid.
                erroString = validationCheck.ValidateData(Convert.ToInt32(checkDataList[noFormatIndex].PropertyValue));
            }

            return erroString;
        }

        /// <summary>
        /// 個別出力記録点点数のエラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果</returns>
        internal string CheckDigitOutPort(Collection<PropertyData> propertyData)
        {
            // 開始出力記録点と個別出力記録点数の取得
            int noFormatIndex;
            Collection<PropertyData> checkDataList =
                PreparateValidationData(propertyData, Resources.DigitOutPortIdentifier, out noFormatIndex);

            string erroString = string.Empty;
            // The start point is read from checkDataList at the index given by
            // m_identifierIndexer, so this relies on checkDataList being ordered like
            // m_propertyDataFormat.
            int noIndex = this.m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);
            // Without a start point nothing is checked and the result is empty.
            if (!string.IsNullOrEmpty(Convert.ToString(checkDataList[noIndex].PropertyValue)))
            {
                // 出力(入力)フラグを使用するエラーチェックモジュールの作成
                ErrorCheck.InOutPortFlagErrorCheck validationCheck = new ErrorCheck.InOutPortFlagErrorCheck(
                    this.m_typeController, ErrorCheck.InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);

                // 個別出力記録点数の4倍の点数分を、開始点から順にチェック
                int numStartOutPortFlag = Convert.ToInt32(checkDataList[noIndex].PropertyValue);
                // The count is the numeric text of the format entry's candidate at the index
                // stored in checkDataList. That index must lie within the candidate list, and the
                // candidate text must parse as an integer.
                int numDigitOutPort = Convert.ToInt32(
                    this.m_propertyDataFormat[this.m_identifierIndexer.IndexOf(
                    Resources.DigitOutPortIdentifier)].PropertyCandidate[
                    Convert.ToInt32(checkDataList[noFormatIndex].PropertyValue)]);
                // Each point from start to start + count*4 - 1 is validated in turn, and the loop
                // stops at the first message. For example, start 300 with candidate "2" checks 300
                // through 307.
                for (int i = numStartOutPortFlag; i < numStartOutPortFlag + (numDigitOutPort * 4); i++)
                {
                    erroString = validationCheck.ValidateData(i);
                    if (erroString != string.Empty)
                    {
                        break;
                    }
                }
            }

            return erroString;
        }

        /// <summary>
        /// 使用出力記録点点数のエラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果</returns>
        internal string CheckUseSignal(Collection<PropertyData> propertyData)
        {
            // 開始出力記録点と使用出力記録点(点数)の取得
            int noFormatIndex;
            Collection<PropertyData> checkDataList = PreparateValidationData(propertyData,
                Resources.UseSignalIdentifier, out noFormatIndex);

            string erroString = string.Empty;
            int noIndex = this.m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier);
            // Both the start point and the count must be filled in; if either is empty, no check
            // runs and the result is empty.
            if (!string.IsNullOrEmpty(Convert.ToString(checkDataList[noIndex].PropertyValue)) &&
                !string.IsNullOrEmpty(Convert.ToString(checkDataList[noFormatIndex].PropertyValue)))
            {
                // 出力(入力)フラグを使用するエラーチェックモジュールの作成
                ErrorCheck.InOutPortFlagErrorCheck validationCheck = new ErrorCheck.InOutPortFlagErrorCheck(
                    this.m_typeController, ErrorCheck.InOutPortFlagErrorCheck.TypeInOutFlag.OutPort);

                // 使用出力記録点点数分を、開始点から順にチェック
                int numStartOutPort = Convert.ToInt32(checkDataList[noIndex].PropertyValue);
                int numUseOutPort = Convert.ToInt32(checkDataList[noFormatIndex].PropertyValue);
                // Points are checked one by one from start to start + count - 1, stopping at the
                // first failure; a count of zero or less skips the loop.
                for (int i = numStartOutPort; i < numStartOutPort + numUseOutPort; i++)
                {
                    erroString = validationCheck.ValidateData(i);
                    if (erroString != string.Empty)
                    {
                        break;
                    }
                }

                // 使用出力記録点点数の範囲チェック
                if (Convert.ToInt32(checkDataList[noFormatIndex].PropertyValue) <
                    this.m_propertyDataFormat[noFormatIndex].PropertyMinValue ||
                    this.m_propertyDataFormat[noFormatIndex].PropertyMaxValue <
                    Convert.ToInt32(checkDataList[noFormatIndex].PropertyValue))
                {
                    erroString = Resources.ErrorString001 + Environment.NewLine +
                        this.m_propertyDataFormat[noFormatIndex].PropertyMinValue + "-" +
                        this.m_propertyDataFormat[noFormatIndex].PropertyMaxValue;
                }
            }

            return erroString;
        }

        /// <summary>
        /// 現在位置を出力のエラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果</returns>
        internal string CheckNoPosition(Collection<PropertyData> propertyData)
        {
            // 現在位置の出力先を取得
            int noFormatIndex;
            Collection<PropertyData> checkDataList = PreparateValidationData(propertyData,
                Resources.NoPositionIdentifier, out noFormatIndex);
            string erroString = string.Empty;

            // 現在位置の出力先が入力されているかどうか
            if (!string.IsNullOrEmpty(Convert.ToString(checkDataList[noFormatIndex].PropertyValue)))
            {
                // 範囲チェック
                if (Convert.ToInt32(checkDataList[noFormatIndex].PropertyValue) <
                    this.m_propertyDataFormat[noFormatIndex].PropertyMinValue ||
                    this.m_propertyDataFormat[noFormatIndex].PropertyMaxValue <
                    Convert.ToInt32(checkDataList[noFormatIndex].PropertyValue))
                {
                    // A value outside the format entry's limits yields ErrorString001 followed, on
                    // a new line, by the limits joined with a dash. An empty position is not
                    // treated as an error here.
                    erroString = Resources.ErrorString001 + Environment.NewLine +
                        this.m_propertyDataFormat[noFormatIndex].PropertyMinValue + "-" +
                        this.m_propertyDataFormat[noFormatIndex].PropertyMaxValue;
                }
            }

            return erroString;
        }

        /// <summary>
        /// 個別出力記録点数リストを取得する
        /// </summary>
        internal Collection<string> DigitOutPortList
        {
            get
            {
                // Returns the digit-count candidates in a new Collection. PropertyToProgram and
                // the checks treat the DigitOutPort value as an index into these candidates.
                return new Collection<string>(
                    this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyCandidate);
            }
        }

        /// <summary>
        /// 出力データ格納先を取得・設定する
        /// </summary>
        internal string DestOutData
        {
            get
            {
                // Each accessor converts the stored value to text on read and stores the given
                // string unchanged on write. The program and check methods later parse these
                // values with Convert.ToInt32.
                return Convert.ToString(
                    this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.DestOutDataIdentifier)].PropertyValue);
            }
            set
            {
                // Any string is accepted here; range and point validation happen only in
                // CheckError.
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.DestOutDataIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 出力対象軸を取得・設定する
        /// </summary>
        internal string OutNoAxis
        {
            get
            {
                // This is the PRDQ axis, holding the zero-based combo index that PropertyToProgram
                // raises by one.
                return Convert.ToString(
                    this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier002)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier002)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 出力データタイプを取得・設定する
        /// </summary>
        internal string TypeOutData
        {
            get
            {
                // The value is "0" for the OUT form, which uses the use-signal count, and "1" for
                // the OUTB form, which uses the digit count.
                return Convert.ToString(
                    this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.TypeOutDataIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 出力記録点点数を取得・設定する
        /// </summary>
        internal string DigitOutPort
        {
            get
            {
                // The stored value is an index into DigitOutPortList, not the digit count itself.
                return Convert.ToString(
                    this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.DigitOutPortIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 出力開始記録点点数を取得・設定する
        /// </summary>
        internal string NoStartOutPort
        {
            get
            {
                // This start point is both the first OUT or OUTB operand and the first point in
                // the used-point list.
                return Convert.ToString(
                    this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.StartNoOutPortIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 使用信号を取得・設定する
        /// </summary>
        internal string UseSignal
        {
            get
            {
                // When this value is empty, the OUT step gets no end point and the used-point list
                // holds a single point.
                return Convert.ToString(
                    this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 現在位置の出力名を取得・設定する
        /// </summary>
        internal string NoPosition
        {
            get
            {
                return Convert.ToString(
                    this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 現在位置の指定軸を取得・設定する
        /// </summary>
        internal string InNoAxis
        {
            get
            {
                // This is the PPUT axis, stored apart from OutNoAxis and converted the same way.
                return Convert.ToString(
                    this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier003)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoAxisIdentifier003)].PropertyValue = value;
            }
        }

        /// <summary>
        /// プロパティデータリスト作成
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // The order of entries here fixes the positions that CheckError requires from callers:
            // PRDQ axis, destination, type, digit count, start point, use signal, position, and
            // PPUT axis. Combo entries start at 0 and numeric entries start at null.
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoAxisIdentifier002, 0,
                    Resources.NoAxisName002, 0, 0, 0, new List<string>()
                    {
                        Resources.NoAxis001,Resources.NoAxis002,Resources.NoAxis003,
                        Resources.NoAxis004,Resources.NoAxis005,Resources.NoAxis006,
                        Resources.NoAxis007,Resources.NoAxis008
                    }, PropertyDataFormat.EditType.Combo, true));

            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.DestOutDataIdentifier, 0,
                    Resources.DestOutDataName, 0, 0, 0, new List<string>()
                    {
                        Resources.DestOutData001,Resources.DestOutData003
                    }, PropertyDataFormat.EditType.Combo, true));

            // The trailing identifier, Equal and 0 tie the type entry to the destination being 0,
            // the same condition under which PropertyToProgram reads the type.
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeOutDataIdentifier, 0,
                Resources.TypeOutDataName, 0, 0, 0, new List<string>()
                        {
                    Resources.TypeOutData001, Resources.TypeOutData002
                }, PropertyDataFormat.EditType.Combo, true, Resources.DestOutDataIdentifier,
                PropertyDataFormat.LinkOpeType.Equal, 0));

            // The digit entry is tied to a type of 1, the case that emits OUTB.
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.DigitOutPortIdentifier, 0,
                    Resources.DigitOutPortName, 0, 0, 0, new List<string>()
                        {
                            Resources.DigitOutPort001,Resources.DigitOutPort002,Resources.DigitOutPort003,
                            Resources.DigitOutPort004,Resources.DigitOutPort005,Resources.DigitOutPort006,
                            Resources.DigitOutPort007, Resources.DigitOutPort008
                        }, PropertyDataFormat.EditType.Combo, true, Resources.TypeOutDataIdentifier,
                PropertyDataFormat.LinkOpeType.Equal, 1));

            // The start point is tied to destination 0, and the use-signal entry that follows is
            // tied to type 0, the case that emits OUT.
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.StartNoOutPortIdentifier, null,
                    Resources.StartNoOutPortName, 6999, 300, 0, null,
                    PropertyDataFormat.EditType.Num, true, Resources.DestOutDataIdentifier,
                PropertyDataFormat.LinkOpeType.Equal, 0));

            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.UseSignalIdentifier, null,
                    Resources.UseSignalName, 32, 1, 0, null,
                    PropertyDataFormat.EditType.Num, true, Resources.TypeOutDataIdentifier,
                PropertyDataFormat.LinkOpeType.Equal, 0));

            // The position entry and the PPUT axis entry are both tied to destination 1, matching
            // the PPUT branch of PropertyToProgram.
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoPositionIdentifier, null,
                    Resources.NoPositionName, 18000, 1, 0, null,
                    PropertyDataFormat.EditType.Num, true, Resources.DestOutDataIdentifier,
                PropertyDataFormat.LinkOpeType.Equal, 1));

            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoAxisIdentifier003, 0,
                Resources.NoAxisName003, 0, 0, 0, new List<string>()
                        {
                    Resources.InNoAxis001,Resources.InNoAxis002,Resources.InNoAxis003,
                    Resources.InNoAxis004,Resources.InNoAxis005,Resources.InNoAxis006,
                    Resources.InNoAxis007,Resources.InNoAxis008
                }, PropertyDataFormat.EditType.Combo, true, Resources.DestOutDataIdentifier,
                PropertyDataFormat.LinkOpeType.Equal, 1));
        }
    }
}
