/*
 * Manages the property set for a MOVL block and turns it into program steps. GeneratePropertyData
 * builds the format list: one numeric position property, followed by the AVD properties added by
 * the base class. CheckError requires the edited collection to match that list in count and
 * identifier order. It then range-checks the position and merges in the AVD errors.
 * PropertyToProgram runs only when m_isCompletedSetting is true, and emits a title comment, then
 * the AVD steps, then a MOVL step whose first operand is the position value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Fenrorex.Sel.SelFunctionBlock;

using Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    ///                 MOVL用プロパティデータ制御クラス
    /// </summary>
    public sealed class MOVLPropertyDataManagement : SAVDPropertyDataManagement
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">コントローラの種類</param>
        public MOVLPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        #endregion

        #region プロパティプログラム生成

        /// <summary>
        /// プロパティデータをプログラムに変換
        /// </summary>
        /// <returns>true：正常終了、false：異常終了</returns>
        internal override bool PropertyToProgram()
        {
            // 処理完了を表すBool型の変数
            bool isSuccess = false;

            // 設定が完了しているか？
            if (m_isCompletedSetting)
            {
                // プログラムを一度リセットする。
                m_stepData = new List<StepData>();
                // プロパティデータからプログラム生成
                // 出力を保持したアーム先端直線補間動作を行う。
                m_stepData.Add(new StepData("", "", "", "MOVL", "", "", "", ""));
                // No1 ＝ No1位置
                m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue);
                // AVDプロパティ生成
                m_stepData.InsertRange(0, PropertyToAVDProgram());

                // コメントを先頭ステップに挿入
                m_stepData.Insert(0, new StepData(Resources.MOVLTitle));
                // 処理終了を指す
                isSuccess = true;
            }

            // 処理
            return isSuccess;
        }

        #endregion

        /// <summary>
        /// Adds nothing of its own; the result is whatever the base class computes for this block.
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable()
        {
            return base.GenerateStateUseOutPortVariable();
        }

        #region プロパティデータチェック処理

        /// <summary>
        /// プロパティデータエラーチェック
        /// </summary>
        /// <param name="propertyData">チェック対象プロパティデータ</param>
        /// <returns>エラー情報（キー：プロパティ位置、値：エラーメッセージ）</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            //エラー情報リストを作成する
            Dictionary<int, string> processingMessageList = new Dictionary<int, string>();

            // The catch rethrows unchanged, so a null collection (ArgumentNullException) or a
            // count or order mismatch (ArgumentException) reaches the caller instead of a partial
            // error list.
            try
            {
                //エラーチェック判定
                if (propertyData == null)
                {
                    //プロパティデータ型が無効
                    throw new ArgumentNullException();
                }

                //管理データ数とプロパティ件数が一致しない
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    //プロパティ件数と管理データ件数が一致しない
                    throw new ArgumentException();
                }

                //プロパティの並びが不一致
                for (int index = 0; index < propertyData.Count; index++)
                {
                    //プロパティID不一致判定
                    if (propertyData[index].PropertyIdentifier != m_propertyDataFormat[index].PropertyIdentifier)
                    {
                        //プロパティの並びが不一致
                        throw new ArgumentException();
                    }
                }

                // An empty string means no error. Each check method returns string.Empty both for
                // a blank value and for an in-range value, so a blank position is not reported.
                string errorMessage = string.Empty;

                //No1座標のエラーチェック処理を行う
                errorMessage = CheckNoPosition(propertyData);
                // The key is the position property's index in the format list, which lets the
                // caller map the message back to that field.
                if(errorMessage != string.Empty)
                {
                    //エラー情報を追加する
                    processingMessageList.Add(m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier), errorMessage);
                    //エラーメッセージの初期化を行う
                    errorMessage = string.Empty;
                }

                // AVDプロパティのチェック
                Dictionary<int, string> errorList = CheckSetAvdData(propertyData);
                // AVD errors keep their own indexes. Dictionary.Add throws on a duplicate key, so
                // the AVD check must never report the position property's index.
                foreach (int index in errorList.Keys)
                {
                    processingMessageList.Add(index, errorList[index]);
                }
            }
            catch
            {
                // 呼び元に投げる
                throw;
            }
            // 処理
            return processingMessageList;
        }

        /// <summary>
        /// [No1座標]のエラーチェック処理を行う
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラーメッセージ</returns>
        internal string CheckNoPosition(Collection<PropertyData> propertyData = null)
        {
            //プロパティデータをエラーチェックが行い易い同じ配列に並び替える
            int foundIndex;
            Collection<PropertyData> propertyDataTmp = PreparateValidationData(propertyData, Resources.NoPositionIdentifier, out foundIndex);

            //エラーメッセージの初期化を行う
            string errorMessage = string.Empty;

            //No1座標のエラーチェック処理を行う
            if (!string.IsNullOrEmpty(Convert.ToString(propertyDataTmp[foundIndex].PropertyValue)))
            {
                //No1座標の入力値で範囲チェックを行う
                if (Convert.ToDouble(propertyDataTmp[foundIndex].PropertyValue) < m_propertyDataFormat[foundIndex].PropertyMinValue ||
                    m_propertyDataFormat[foundIndex].PropertyMaxValue < Convert.ToDouble(propertyDataTmp[foundIndex].PropertyValue))
                {
                    //位置エラー
                    errorMessage = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[foundIndex].PropertyMinValue + "-" + m_propertyDataFormat[foundIndex].PropertyMaxValue;
                }
            }
            // エラーメッセージを返却する
            return errorMessage;
        }
        #endregion

        #region 読込み/保存処理

        /// <summary>
        /// プロパティデータ形式部作成
        /// </summary>
        protected override void GeneratePropertyData()
        {
            //PropertyDataFormatに、制御ブロックのプロパティデータ形式部の定義を追加していく
            //No1、移動先 プロパティを追加する
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoPositionIdentifier,
                                                             null, Resources.NoPositionName_MOVE,
                                                             18000, 1,
                                                             0, null,
                                                             PropertyDataFormat.EditType.Num,
                                                             true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, "")
                                                             );
            // The AVD properties are appended after the position property, which fixes the
            // identifier order that CheckError later demands of incoming data.
            GenerateAVDPropertyData();
        }

        #endregion
        #region プロパティ

        /// <summary>
        /// No1、移動先プロパティの情報
        /// </summary>
        internal string NoPosition
        {
            // Convert.ToString turns an unset (null) value into an empty string, so callers get ""
            // rather than null.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue); }
            set
            {
                // Stores the value as given, with no range check; out-of-range values are caught
                // only when CheckError is run on the data.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoPositionIdentifier)].PropertyValue = value;
            }
        }
        #endregion
    }
}
