using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Fenrorex.Sel.SelFunctionBlock;

using Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    ///                 MCIR用プロパティデータ制御クラス
    ///                 Property data control class for MCIR
    /// </summary>
    public sealed class MCIRPropertyDataManagement : SAVDPropertyDataManagement
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">コントローラの種類</param>
        public MCIRPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        #endregion

        #region プロパティプログラム生成

        /// <summary>
        /// プロパティデータをプログラムに変換
        /// Convert property data into a program
        /// </summary>
        /// <returns>true：正常終了、false：異常終了</returns>
        /// <returns>true: Normal termination, false: Abnormal termination</returns>
        internal override bool PropertyToProgram()
        {
            // 処理完了を表すBool型の変数
            // Bool type variable representing the completion of processing
            bool isSuccess = false;

            // 設定が完了しているか？
            // Have you finished your settings?
            if (m_isCompletedSetting)
            {
                // プログラムを一度リセットする。
                // Reset the program once.
                m_stepData = new List<StepData>();
                // プロパティデータからプログラム生成
                // Program generation from property data
                // タイプ種別が指定か？
                // Is it a type specification?
                if ((Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeCircleIdentifier)].PropertyValue).Equals(0)))
                {
                    // 出力を保持した同一平面内の任意の三点を通る円周上の作業を行う
                    // Perform work on the circumference passing through any three points in the same plane holding the output
                    m_stepData.Add(new StepData("", "", "", "CIRS", "", "", "", ""));
                    // No2 ＝ No1位置
                    // No2 = No1 position
                    m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.No1stPositionIdentifier)].PropertyValue);
                    // No3 ＝ No2位置
                    // No3 = No2 position
                    m_stepData[0].Operand2 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.No2ndPositionIdentifier)].PropertyValue);
                }
                else
                {
                    // 出力を保持した指定した中心からの円弧補間動作を行う
                    // Perform arc interpolation motion from the designated center holding the output
                    m_stepData.Add(new StepData("", "", "", "ARCC", "", "", "", ""));
                    // No2 ＝ 中心位置
                    // No2 = Center position
                    m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoCenterPositionIdentifier)].PropertyValue);
                    // No3 ＝ 移動範囲
                    // No3 = Travel range
                    if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.MoveDestinationIdentifier)].PropertyValue).Equals(0))
                    {
                        // m_stepData[0] is still the motion step at this point because the AVD
                        // steps and the title are inserted at the front only afterwards. Doing
                        // those inserts earlier would write the operands into the wrong step. The
                        // final order is title, AVD steps, then CIRS or ARCC. A destination choice
                        // of 0 writes the travel range as the text "-360".
                        m_stepData[0].Operand2 = "-360";
                    }
                    else
                    {
                        // Any destination choice other than 0, not only 1, gives "360".
                        m_stepData[0].Operand2 = "360";
                    }
                }
                // AVDプロパティ生成
                // AVD property generation
                m_stepData.InsertRange(0, PropertyToAVDProgram());

                // コメントを先頭ステップに挿入
                // Insert comment at the beginning step
                m_stepData.Insert(0, new StepData(Resources.MCIRTitle));
                // 処理終了を指す
                // Refers to the end of processing
                isSuccess = true;
            }

            // 処理
            // Processing terminated
            return isSuccess;
        }

        #endregion

        /// <summary>
        /// This passes straight through, and MCIR adds no output-port state beyond what the SAVD
        /// base produces.
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable()
        {
            return base.GenerateStateUseOutPortVariable();
        }

        #region プロパティデータチェック処理

        /// <summary>
        /// プロパティデータエラーチェック
        /// Property data error check
        /// </summary>
        /// <param name="propertyData">チェック対象プロパティデータ\r\nCheck target property data</param>
        /// <returns>エラー情報（キー：プロパティ位置、値：エラーメッセージ）\r\nError information (key: property index, value: error message)</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            //エラー情報リストを作成する
            //Create the error information list
            Dictionary<int, string> processingMessageList = new Dictionary<int, string>();

            // Input errors are thrown rather than returned. Null data gives ArgumentNullException,
            // and a count or identifier-order mismatch gives ArgumentException. The catch rethrows
            // them unchanged, so only value errors reach the returned dictionary, keyed by
            // property index.
            try
            {
                //エラーチェック判定
                //Error check judgment
                if (propertyData == null)
                {
                    //プロパティデータ型が無効
                    //Invalid property data type
                    throw new ArgumentNullException();
                }

                //管理データ数とプロパティ件数が一致しない
                //The number of management data does not match the number of properties
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    //プロパティ件数と管理データ件数が一致しない
                    //The number of properties does not match the number of management data
                    throw new ArgumentException();
                }

                //プロパティの並びが不一致
                //The property columns do not match
                for (int index = 0; index < propertyData.Count; index++)
                {
                    //プロパティID不一致判定
                    //Property ID mismatch judgment
                    if (propertyData[index].PropertyIdentifier != m_propertyDataFormat[index].PropertyIdentifier)
                    {
                        //プロパティの並びが不一致
                        //The property columns do not match
                        throw new ArgumentException();
                    }
                }

                // From here propertyData is indexed with positions from m_identifierIndexer. This
                // is valid only because the checks above proved it has the same length and order
                // as m_propertyDataFormat. An empty string means no error.
                string errorMessage = string.Empty;

                //タイプ種別指定のエラーチェック処理
                //Error check processing for type type specification
                if ((Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeCircleIdentifier)].PropertyValue).Equals(0)))
                {
                    //タイプが「すべて指定」を選択している場合は「No1」をエラーチェック
                    //Error check "No1" if the type is "Specify all"
                    errorMessage = CheckNo1stPosition(propertyData);
                    // Only the fields that belong to the selected type are checked: type 0 checks
                    // No1 and No2, and any other value checks the centre. Values left in the other
                    // fields never raise errors. A non-numeric type value makes Convert.ToInt32
                    // throw instead of producing a message.
                    if (errorMessage != string.Empty)
                    {
                        //エラー情報を追加する
                        //Add error information
                        processingMessageList.Add(m_identifierIndexer.IndexOf(Resources.No1stPositionIdentifier), errorMessage);
                        //エラーメッセージの初期化を行う
                        //Initialize the error message
                        errorMessage = string.Empty;
                    }
                    //タイプが「すべて指定」を選択している場合は「No2」をエラーチェック
                    //Error check "No2" if the type is "Select all"
                    errorMessage = CheckNo2ndPosition(propertyData);
                    // Each key is the index of a different identifier, so these Add calls cannot
                    // collide with each other.
                    if (errorMessage != string.Empty)
                    {
                        //エラー情報を追加する
                        //Add error information
                        processingMessageList.Add(m_identifierIndexer.IndexOf(Resources.No2ndPositionIdentifier), errorMessage);
                        //エラーメッセージの初期化を行う
                        //Initialize the error message
                        errorMessage = string.Empty;
                    }
                }
                else
                {
                    //タイプが「中心位置指定」を選択している場合は「中心座標」をエラーチェック
                    //If the type selected is Center Position Specification, check the center coordinates for errors.
                    errorMessage = CheckNoCenterPosition(propertyData);
                    // Only the centre position gets a range check here, because the move
                    // destination is a combo choice.
                    if (errorMessage != string.Empty)
                    {
                        //エラー情報を追加する
                        //Add error information
                        processingMessageList.Add(m_identifierIndexer.IndexOf(Resources.NoCenterPositionIdentifier), errorMessage);
                        //エラーメッセージの初期化を行う
                        //Initialize the error message
                        errorMessage = string.Empty;
                    }
                }

                // AVDプロパティのチェック
                // AVD property check
                Dictionary<int, string> errorList = CheckSetAvdData(propertyData);
                // AVD errors are merged after the position errors. Dictionary.Add throws
                // ArgumentException if an AVD index equals one already recorded, so AVD indices
                // must stay apart from the circle ones.
                foreach (int index in errorList.Keys)
                {
                    processingMessageList.Add(index, errorList[index]);
                }
            }
            catch
            {
                // 呼び元に投げる
                // Throw to caller
                throw;
            }
            // 処理
            // Processing terminated
            return processingMessageList;
        }

        /// <summary>
        /// [No1座標]のエラーチェック処理を行う
        /// Perform error check processing of [No1 coordinate]
        /// </summary>
        /// <param name="propertyData">プロパティデータ\r\nProperty data</param>
        /// <returns>エラーメッセージ\r\nError message</returns>
        internal string CheckNo1stPosition(Collection<PropertyData> propertyData)
        {
            //プロパティデータをエラーチェックが行い易い同じ配列に並び替える
            //Sort the property data into the same array that is easy to perform error check
            int foundIndex;
            Collection<PropertyData> propertyDataTmp = PreparateValidationData(propertyData, Resources.No1stPositionIdentifier, out foundIndex);

            //エラーメッセージの初期化を行う
            //Initialize the error message
            string errorMessage = string.Empty;

            //No1座標のエラーチェック処理を行う
            //Error check processing of No1 coordinate
            if (!string.IsNullOrEmpty(Convert.ToString(propertyDataTmp[foundIndex].PropertyValue)))
            {
                //No1座標の入力値で範囲チェックを行う
                //Check the range with the input value of No1 coordinate
                if (Convert.ToDouble(propertyDataTmp[foundIndex].PropertyValue) < m_propertyDataFormat[foundIndex].PropertyMinValue ||
                    m_propertyDataFormat[foundIndex].PropertyMaxValue < Convert.ToDouble(propertyDataTmp[foundIndex].PropertyValue))
                {
                    //位置エラー
                    //Position error
                    errorMessage = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[foundIndex].PropertyMinValue + "-" + m_propertyDataFormat[foundIndex].PropertyMaxValue;
                }
            }
            // エラーメッセージを返却する
            // Returns an error message
            return errorMessage;
        }

        /// <summary>
        /// [No2座標]のエラーチェック処理を行う
        /// Perform error check processing of [No2 coordinate]
        /// </summary>
        /// <param name="propertyData">プロパティデータ\r\nProperty data</param>
        /// <returns>エラーメッセージ\r\nError message</returns>
        internal string CheckNo2ndPosition(Collection<PropertyData> propertyData)
        {
            //プロパティデータをエラーチェックが行い易い同じ配列に並び替える
            //Sort the property data into the same array that is easy to perform error check
            int foundIndex;
            // The same rules as the No1 check apply: an empty value passes, the bounds are
            // inclusive, and the message ends with "min-max" on its own line.
            Collection<PropertyData> propertyDataTmp = PreparateValidationData(propertyData, Resources.No2ndPositionIdentifier, out foundIndex);

            //エラーメッセージの初期化を行う
            //Initialize the error message
            string errorMessage = string.Empty;

            //No2座標のエラーチェック処理を行う
            //Error check processing of No2 coordinate
            if (!string.IsNullOrEmpty(Convert.ToString(propertyDataTmp[foundIndex].PropertyValue)))
            {
                //No2座標の入力値で範囲チェックを行う
                //Check the range with the input value of No2 coordinate
                if (Convert.ToDouble(propertyDataTmp[foundIndex].PropertyValue) < m_propertyDataFormat[foundIndex].PropertyMinValue ||
                    m_propertyDataFormat[foundIndex].PropertyMaxValue < Convert.ToDouble(propertyDataTmp[foundIndex].PropertyValue))
                {
                    //位置エラー
                    //Position error
                    errorMessage = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[foundIndex].PropertyMinValue + "-" + m_propertyDataFormat[foundIndex].PropertyMaxValue;
                }
            }
            // エラーメッセージを返却する
            // Returns an error message
            return errorMessage;
        }

        /// <summary>
        /// [中心座標]のエラーチェック処理を行う
        /// Perform error check processing of [center coordinate]
        /// </summary>
        /// <param name="propertyData">プロパティデータ\r\nProperty data</param>
        /// <returns>エラーメッセージ\r\nError message</returns>
        internal string CheckNoCenterPosition(Collection<PropertyData> propertyData)
        {
            //プロパティデータをエラーチェックが行い易い同じ配列に並び替える
            //Sort the property data into the same array that is easy to perform error check
            int foundIndex;
            // The same rules as the No1 check apply to the centre position entry.
            Collection<PropertyData> propertyDataTmp = PreparateValidationData(propertyData, Resources.NoCenterPositionIdentifier, out foundIndex);

            //エラーメッセージの初期化を行う
            //Initialize the error message
            string errorMessage = string.Empty;

            //中心座標のエラーチェック処理を行う
            //Error check processing of center coordinate
            if (!string.IsNullOrEmpty(Convert.ToString(propertyDataTmp[foundIndex].PropertyValue)))
            {
                //中心座標の入力値で範囲チェックを行う
                //Check the range with the input value of the center coordinate
                if (Convert.ToDouble(propertyDataTmp[foundIndex].PropertyValue) < m_propertyDataFormat[foundIndex].PropertyMinValue ||
                    m_propertyDataFormat[foundIndex].PropertyMaxValue < Convert.ToDouble(propertyDataTmp[foundIndex].PropertyValue))
                {
                    //位置エラー
                    //Position error
                    errorMessage = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[foundIndex].PropertyMinValue + "-" + m_propertyDataFormat[foundIndex].PropertyMaxValue;
                }
            }
            // エラーメッセージを返却する
            // Returns an error message
            return errorMessage;
        }
        #endregion

        #region 読込み/保存処理

        /// <summary>
        /// プロパティデータ形式部作成
        /// Create property data format
        /// </summary>
        protected override void GeneratePropertyData()
        {
            //PropertyDataFormatに、制御ブロックのプロパティデータ形式部の定義を追加していく
            //Add definition of property data format part of control block to PropertyDataFormat
            //タイプ種別指定プロパティを追加する
            //Add type specification property
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeCircleIdentifier,
                                                             0, Resources.TypeCircleName,
                                                             0, 0,
                                                             0, new List<string>() { Resources.TypeCircle001, Resources.TypeCircle002 },
                                                             PropertyDataFormat.EditType.Combo,
                                                            true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, "")
                                                            );
            //No1位置プロパティを追加する
            //Add No1 position property
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.No1stPositionIdentifier,
                                                             null, Resources.No1stPositionName002,
                                                             18000, 1,
                                                             0, null,
                                                             PropertyDataFormat.EditType.Num,
                                                             true,
                                                             Resources.TypeCircleIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, "")
                                                             );
            //No2位置 プロパティを追加する
            //Add No2 position property
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.No2ndPositionIdentifier,
                                                             null, Resources.No2ndPositionName002,
                                                             18000, 1,
                                                             0, null,
                                                             PropertyDataFormat.EditType.Num,
                                                             true,
                                                             Resources.TypeCircleIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, "")
                                                             );
            //No1、中心座標 プロパティを追加する
            //Add No1, center coordinate property
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoCenterPositionIdentifier,
                                                             null, Resources.NoCenterPositionName,
                                                            18000, 1,
                                                             0, null,
                                                             PropertyDataFormat.EditType.Num,
                                                             true,
                                                             Resources.TypeCircleIdentifier, PropertyDataFormat.LinkOpeType.Equal, 1, true, "")
                                                             );
            //No2、移動先 プロパティを追加する
            //Add No2, destination property
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.MoveDestinationIdentifier,
                                                             0, Resources.MoveDestinationName,
                                                             0, 0,
                                                             0, new List<string>() { Resources.MoveDestination001, Resources.MoveDestination002 },
                                                             PropertyDataFormat.EditType.Combo,
                                                             true,
                                                             Resources.TypeCircleIdentifier, PropertyDataFormat.LinkOpeType.Equal, 1, true, "")
                                                             );
            // The AVD format entries are appended after the five circle entries, so the circle
            // entries keep the first five positions. CheckError compares incoming data against
            // this list order. No1 and No2 are linked to type value 0, and the centre and
            // destination are linked to 1, matching the branches in PropertyToProgram and
            // CheckError.
            GenerateAVDPropertyData();
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// タイプ種別指定の情報
        /// Information on type specification
        /// </summary>
        internal string TypeCircle
        {
            // Convert.ToString turns a null value into an empty string. PropertyToProgram reads
            // this value with Convert.ToInt32, so anything but a number fails there. A value of 0
            // selects the three-point CIRS form, and any other number selects the ARCC centre
            // form.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeCircleIdentifier)].PropertyValue); }
            set
            {
                // The string is stored exactly as given, with no check on assignment.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeCircleIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// No1位置プロパティの情報
        /// No1 position property information
        /// </summary>
        internal string No1stPosition
        {
            // This value is passed unchanged as Operand1 of the CIRS step.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.No1stPositionIdentifier)].PropertyValue); }
            set
            {
                // The value is stored without a range check.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.No1stPositionIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// No2位置プロパティの情報
        /// No2 position property information
        /// </summary>
        internal string No2ndPosition
        {
            // This value becomes Operand2 of the CIRS step.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.No2ndPositionIdentifier)].PropertyValue); }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.No2ndPositionIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// No1、中心座標プロパティの情報
        /// No1, center coordinate property information
        /// </summary>
        internal string NoCenterPosition
        {
            // This value becomes Operand1 of the ARCC step.
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoCenterPositionIdentifier)].PropertyValue); }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoCenterPositionIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// No2、移動先プロパティの情報
        /// No2, destination property information
        /// </summary>
        internal string MoveDestination
        {
            // A value of 0 maps to "-360" in the ARCC step, and any other number maps to "360".
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.MoveDestinationIdentifier)].PropertyValue); }
            set
            {
                // The value is stored as given, so a non-numeric value only fails later, when
                // PropertyToProgram converts it.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.MoveDestinationIdentifier)].PropertyValue = value;
            }
        }
        #endregion
    }
}
