/*
 * Manages the settings of a PATH block and turns them into program steps. The block's entries are
 * this class's start position, end position and path type, followed by the entries added through
 * GenerateAVDPropertyData. PropertyToProgram builds a PATH or PSPL step and puts the base class's
 * steps and a title in front of it. CheckError checks the two positions here and merges the base
 * class's errors. It also requires the caller's list to match m_propertyDataFormat entry by entry,
 * so that indices from m_identifierIndexer apply to both.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.SelFunctionBlock;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// PATHブロック管理クラス
    /// </summary>
    public sealed class PATHPropertyDataManagement : SAVDPropertyDataManagement
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">現在設定中のコントローラタイプ</param>
        public PATHPropertyDataManagement(byte typeController)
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

            // When settings are incomplete, false is returned and m_stepData is left as it was.
            if (m_isCompletedSetting)
            {
                // Path type 0 produces a PATH step and any other value produces a PSPL step; that
                // step stays at index 0 until the inserts below.
                this.m_stepData = new List<StepData>();

                // 経路移動タイプによりコマンドを設定
                if (Convert.ToInt32(this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.TypePathIdentifier)].
                    PropertyValue).Equals(0))
                {
                    // コマンドはPATHを設定
                    this.m_stepData.Add(new StepData("", "", "", "PATH", "", "", "", ""));
                }
                else
                {
                    // コマンドはPSPLを設定
                    this.m_stepData.Add(new StepData("", "", "", "PSPL", "", "", "", ""));
                }

                // 開始点、終了点を登録
                this.m_stepData[0].Operand1 = Convert.ToString(this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.NoStartPositionIdentifier)].PropertyValue);
                // Start and end positions are copied as text, so a position that was never set
                // gives an empty operand.
                this.m_stepData[0].Operand2 = Convert.ToString(this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Fenrorex.Sel.Property.Properties.Resources.NoEndPositionIdentifier)].PropertyValue);

                // 親クラスへ処理を移譲、タイトル文は移譲したあとに格納
                this.m_stepData.InsertRange(0, PropertyToAVDProgram());
                // The base class's steps are inserted in front of the path step, then the title in
                // front of everything, giving the order title, base steps, path step. The operands
                // were set first because index 0 no longer points at the path step after these
                // inserts.
                this.m_stepData.Insert(0, new StepData(Resources.PATHTitle));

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
            // This class adds no points or variables of its own to the base class's lists.
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// 各プロパティのエラーチェックを実施する
        /// </summary>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            Dictionary<int, string> errorList = new Dictionary<int, string>();

            try
            {
                // プロパティデータリストのヌルチェック
                if (propertyData == null)
                {
                    // A null list, a count mismatch or an identifier out of position throws
                    // instead of returning errors, because the indices below address propertyData
                    // by its position in m_propertyDataFormat.
                    throw new ArgumentNullException();
                }

                // プロパティデータリストの引数チェック
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }
                for (int index = 0; index < propertyData.Count; index++)
                {
                    if (propertyData[index].PropertyIdentifier != m_propertyDataFormat[index].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                string erroString;
                Dictionary<int, string> tmpError;

                // 開始位置のエラーチェック
                erroString = string.Empty;
                // The start and end positions are checked independently, so both can be reported
                // in the same call.
                erroString = CheckNoStartPosition(propertyData);
                if (erroString != string.Empty)
                {
                    errorList.Add(this.m_identifierIndexer.IndexOf(Resources.NoStartPositionIdentifier),
                        erroString);
                    erroString = string.Empty;
                }

                // 終了位置のエラーチェック
                erroString = CheckNoEndPosition(propertyData);
                if (erroString != string.Empty)
                {
                    errorList.Add(this.m_identifierIndexer.IndexOf(Resources.NoEndPositionIdentifier),
                        erroString);
                    erroString = string.Empty;
                }

                // 親クラスへ処理を移譲
                tmpError = CheckSetAvdData(propertyData);
                foreach (int key in tmpError.Keys)
                {
                    // Errors from CheckSetAvdData are merged by key. Dictionary.Add throws
                    // ArgumentException on a key that is already present, so those keys must
                    // differ from the two position indices used above.
                    errorList.Add(key, tmpError[key]);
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
        /// 開始位置のエラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果</returns>
        internal string CheckNoStartPosition(Collection<PropertyData> propertyData = null)
        {
            // 開始位置を取得
            int noFormatIndex;
            // PreparateValidationData supplies the list to inspect and the position of the start
            // entry within it.
            Collection<PropertyData> checkDataList = PreparateValidationData(propertyData,
                Resources.NoStartPositionIdentifier, out noFormatIndex);

            string erroString = string.Empty;
            // An empty value means nothing has been entered yet and is not treated as an error.
            if (!string.IsNullOrEmpty(Convert.ToString(checkDataList[noFormatIndex].PropertyValue)))
            {
                // 範囲チェック
                if (Convert.ToDouble(checkDataList[noFormatIndex].PropertyValue) <
                    this.m_propertyDataFormat[noFormatIndex].PropertyMinValue ||
                    this.m_propertyDataFormat[noFormatIndex].PropertyMaxValue <
                    Convert.ToDouble(checkDataList[noFormatIndex].PropertyValue))
                {
                    erroString = Resources.ErrorString001 + Environment.NewLine +
                        this.m_propertyDataFormat[noFormatIndex].PropertyMinValue + "-" +
                        this.m_propertyDataFormat[noFormatIndex].PropertyMaxValue;
                }
            }

            return erroString;
        }

        /// <summary>
        /// 終了位置のエラーチェック
        /// </summary>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果</returns>
        internal string CheckNoEndPosition(Collection<PropertyData> propertyData = null)
        {
            // 終了位置を取得
            int noFormatIndex;
            Collection<PropertyData> checkDataList = PreparateValidationData(propertyData,
                Resources.NoEndPositionIdentifier, out noFormatIndex);

            string erroString = string.Empty;
            if (!string.IsNullOrEmpty(Convert.ToString(checkDataList[noFormatIndex].PropertyValue)))
            {
                // 範囲チェック
                if (Convert.ToDouble(checkDataList[noFormatIndex].PropertyValue) <
                    this.m_propertyDataFormat[noFormatIndex].PropertyMinValue ||
                    this.m_propertyDataFormat[noFormatIndex].PropertyMaxValue <
                    Convert.ToDouble(checkDataList[noFormatIndex].PropertyValue))
                {
                    // The same double-based range test and message as CheckNoStartPosition,
                    // applied to the end entry.
                    erroString = Resources.ErrorString001 + Environment.NewLine +
                        this.m_propertyDataFormat[noFormatIndex].PropertyMinValue + "-" +
                        this.m_propertyDataFormat[noFormatIndex].PropertyMaxValue;
                }
            }

            return erroString;
        }

        /// <summary>
        /// プロパティデータリスト作成
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // These three entries come first and the entries from GenerateAVDPropertyData follow
            // them, so callers of CheckError must supply data in this combined order.
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoStartPositionIdentifier, null,
                     Resources.NoStartPositionName, 18000, 1, 0, null,
                     PropertyDataFormat.EditType.Num, true));

            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoEndPositionIdentifier, null,
                     Resources.NoEndPositionName, 18000, 1, 0, null,
                     PropertyDataFormat.EditType.Num, true));

            // The path type is a combo stored as index 0 or 1; PropertyToProgram emits PATH for 0
            // and PSPL for any other value.
            this.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypePathIdentifier, 0,
                Resources.TypePathName, 0, 0, 0, new List<string>()
                        {
                    Resources.TypePath001,Resources.TypePath002
                }, PropertyDataFormat.EditType.Combo, true));

            // 親クラスへ処理を移譲
            GenerateAVDPropertyData();
        }

        #region Properties override for SAVDProperty

        /// <summary>
        /// 移動をスムーズにする状態を取得・設定する
        /// </summary>
        internal string TypeMoveSmooth
        {
            get
            {
                // The smoothing entry read here is not one of the three entries this class adds
                // itself in GeneratePropertyData.
                return Convert.ToString(this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.TypeMoveSmoothIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.TypeMoveSmoothIdentifier)].PropertyValue = value;
            }
        }

        #endregion

        /// <summary>
        /// 開始位置を取得・設定する
        /// </summary>
        internal string NoStartPosition
        {
            get
            {
                // The position accessors store text as given; range checks happen only in
                // CheckError.
                return Convert.ToString(this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoStartPositionIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoStartPositionIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 終了位置を取得・設定する
        /// </summary>
        internal string NoEndPosition
        {
            get
            {
                return Convert.ToString(this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoEndPositionIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.NoEndPositionIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// 経路移動タイプを取得・設定する
        /// </summary>
        internal string TypePath
        {
            get
            {
                // The returned text is parsed by PropertyToProgram, where "0" selects PATH.
                return Convert.ToString(this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.TypePathIdentifier)].PropertyValue);
            }
            set
            {
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(Resources.TypePathIdentifier)].PropertyValue = value;
            }
        }
    }
}
