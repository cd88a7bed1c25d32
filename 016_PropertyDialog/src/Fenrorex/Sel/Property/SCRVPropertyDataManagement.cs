/*
 * Holds the two settings of the SCRV command, an S-curve value and a range choice, then checks
 * them and turns them into a list of command steps. GeneratePropertyData builds the format entries
 * in a fixed order, and every lookup by identifier and CheckError's position-by-position
 * comparison relies on that order. CheckError validates a property collection against the format.
 * PropertyToProgram builds the step list only when m_isCompletedSetting is set. The list is a
 * title step followed by one SCRV step, whose second operand depends on the controller type and
 * the range choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using Fenrorex.Sel.SelFunctionBlock;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Common.SelFunctionBlock.Management;
using SelFunctionBlock.Properties;

namespace Fenrorex.Sel.Property
{
    #region SCRVプロパティデータ管理クラス
    /// <summary>
    /// SCRVプロパティデータ管理クラス
    /// </summary>
    public sealed class SCRVPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// コントローラー種類を取得して，使用する列挙体を設定する
        /// </summary>
        /// <param name="typeController">コントローラー種類</param>
        public SCRVPropertyDataManagement(Byte typeController) : base(typeController)
        {
            //処理無し
        }

        /// <summary>
        /// プロパティ情報をプログラムへ変換します
        /// </summary>
        /// <returns>
        /// 成否：成功ならTrue，失敗ならFalse
        /// </returns>
        internal override bool PropertyToProgram()
        {
            //チェックエラーがあるか？
            if (!(this.m_isCompletedSetting))
            {
                // Returns before m_stepData is reassigned, so an unfinished setting leaves any
                // earlier step list in place.
                return false;
            }

            //コマンド送信リストを生成

            //リストを初期化
            this.m_stepData = new List<StepData>();
            // The single command step sits at index 0 while its operands are filled; the title is
            // inserted in front of it only afterwards.
            this.m_stepData.Add(new StepData());

            //コマンド送信リストのコマンドに「SCRV」を挿入
            this.m_stepData[0].Command =
                UseSFBResouceMsg.SelCmdSCRV;

            //コマンド送信リストのオペランド1に「S字加減速値」を挿入
            this.m_stepData[0].Operand1 =
                Convert.ToString(
                    this.m_propertyDataFormat[
                        this.m_identifierIndexer.IndexOf(
                            Resources.SCurveValueIdentifier)].PropertyValue);

            //コマンド送信リストのオペランド2に「加減速区間制御」を挿入
            int index = 0;
            // Picks the base value for operand 2 from the controller type. SSC, SAC and SCN use
            // DoNotControlAccdecreConvRange, and every other type falls to the default
            // ControlAccdecreConvRange.
            switch ((CommonDefine.TypeController)this.m_typeController)
            {
                case CommonDefine.TypeController.SSC:
                case CommonDefine.TypeController.SAC:
                case CommonDefine.TypeController.SCN:
                    index = (int)SCRVOperand2.DoNotControlAccdecreConvRange;
                    break;
                default:
                    index = (int)SCRVOperand2.ControlAccdecreConvRange;
                    break;
            }
            //コマンド送信リストのオペランド2が'0'（区間を除く）の場合
            //EnableRangeの値とインデックスで加減算
            if (Convert.ToInt32(
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(
                        Resources.EnableRangeIdentifier)].PropertyValue).Equals(0))
                        index += 1; //加減算

            // Operand 2 is the chosen enum value as a decimal string, raised by one when the
            // EnableRange value converts to 0. Its initial value from GeneratePropertyData is 0,
            // so an untouched setting always takes the raised value.
            this.m_stepData[0].Operand2 = Convert.ToString(index);

            // Inserting at 0 moves the SCRV step to index 1, so this must come after all writes
            // through m_stepData[0].
            this.m_stepData.Insert(0, new StepData(Resources.SCRVTitle));//コマンドにタイトルを挿入

            // The finished list holds exactly two steps: the title, then the command.
            return true;
        }

        /// <summary>
        /// ステート使用の変数（本コマンドなしのため）
        /// </summary>
        /// <returns>処理成功か？</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // Adds nothing to the base behaviour and returns its result unchanged.
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// プロパティのエラーをチェック
        /// </summary>
        /// <param name="propertyData">チェック対象のプロパティ</param>
        /// <returns>
        /// エラーリスト：エラー有のIDとエラー内容
        /// </returns>
        internal override Dictionary<int, string> CheckError(
                                        Collection<PropertyData> propertyData)
        {
            // Keyed by the position of the failing property in the format list. An empty
            // dictionary means no errors were found.
            Dictionary<int, string> errorList = new Dictionary<int, string>();

            try
            {
                //考え得る例外をチェック
                if (propertyData == null)
                {
                    // A null collection, a wrong count or a mismatched order are raised as
                    // exceptions, not reported as dictionary entries.
                    throw new ArgumentNullException();
                }

                //プロパティデータ量は規定個数であるか？
                if (propertyData.Count != this.m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }

                //プロパティ種類の照合
                for (int i = 0; i < propertyData.Count; i++)
                {
                    // The comparison is by position, so the caller's collection must list
                    // properties in the same order as GeneratePropertyData.
                    if (propertyData[i].PropertyIdentifier !=
                            this.m_propertyDataFormat[i].PropertyIdentifier)
                    {
                        //プロパティの列挙列の
                        //プロパティリストと
                        //プロパティデータの配置が違うためExceptionをthrow
                        throw new ArgumentException();
                    }
                }

                // Only the S-curve value is checked. The EnableRange choice gets no individual
                // check here.
                string errString = string.Empty;
                //個別エラーチェック
                //S字加減速値
                errString = CheckSCurveValue(propertyData);
                // A non-empty message means the value is out of range, and it is stored under the
                // S-curve value's format index.
                if (!errString.Equals(string.Empty))
                {
                    errorList.Add(
                        this.m_identifierIndexer.IndexOf(
                            Resources.SCurveValueIdentifier), errString);
                    errString = string.Empty;
                }
                
            }
            catch
            {
                // Any exception from the checks goes to the caller unchanged.
                throw;
            }

            return errorList;
        }

        //各エラーチェック----------------------------------------

        /// <summary>
        /// 値設定項目エラーチェック
        /// </summary>
        /// <param name="propertyData">全プロパティ</param>
        /// <returns>エラー文章</returns>
        internal string CheckSCurveValue(Collection<PropertyData> propertyData = null)
        {
            // locateIndex is used to index both overwriteData and m_propertyDataFormat, so both
            // must keep the same order.
            int locateIndex;
            //リストから対象プロパティを抽出
            Collection<PropertyData> overwriteData =
                                     PreparateValidationData(propertyData,
                                        Resources.SCurveValueIdentifier, out locateIndex);

            string errString = string.Empty;

            //空チェック
            if ((!(string.IsNullOrEmpty(Convert.ToString(overwriteData[locateIndex].PropertyValue)))))
            {
                //上下限チェック
                if ((Convert.ToInt32(overwriteData[locateIndex].PropertyValue) <
                    this.m_propertyDataFormat[locateIndex].PropertyMinValue) ||
                    (this.m_propertyDataFormat[locateIndex].PropertyMaxValue <
                    Convert.ToInt32(overwriteData[locateIndex].PropertyValue)))
                {
                    // The message is ErrorString001, a line break, then the range as "min-max"
                    // taken from the format entry.
                    errString = Resources.ErrorString001 + Environment.NewLine +
                                 this.m_propertyDataFormat[locateIndex].PropertyMinValue +
                                 "-" + this.m_propertyDataFormat[locateIndex].PropertyMaxValue;
                }
            }
            
            // Returns string.Empty when the value is blank or within range.
            return errString;
        }

        #region プロパティアクセッサ
        //プロパティを設定
        /// <summary>
        /// 区間指定を取得/設定
        /// </summary>
        internal String EnableRange
        {
            get
            {
                // Reads the stored value and converts it to a string, so the numeric 0 given at
                // creation reads as "0".
                return Convert.ToString(
                        this.m_propertyDataFormat[
                            this.m_identifierIndexer.IndexOf(
                                Resources.EnableRangeIdentifier)].PropertyValue);
            }
            set
            {
                // Stores the string as given. PropertyToProgram later converts it with
                // Convert.ToInt32, so it must hold an integer.
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(
                        Resources.EnableRangeIdentifier)].PropertyValue = value;
            }
        }

        //プロパティを設定
        /// <summary>
        /// S字加減速値を取得/設定
        /// </summary>
        internal String SCurveValue
        {
            get
            {
                // Finds the entry by identifier through m_identifierIndexer rather than by a fixed
                // position.
                return Convert.ToString(
                        this.m_propertyDataFormat[
                            this.m_identifierIndexer.IndexOf(
                                Resources.SCurveValueIdentifier)].PropertyValue);
            }
            set
            {
                // Writes straight into the format list. Nothing is checked until CheckError or
                // CheckSCurveValue runs.
                this.m_propertyDataFormat[
                    this.m_identifierIndexer.IndexOf(
                        Resources.SCurveValueIdentifier)].PropertyValue = value;
            }
        }

        #endregion

        /// <summary>
        /// プロパティ情報生成
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // The S-curve value is added first, as a numeric field with no initial value, so
            // CheckError expects it at position 0.
            this.m_propertyDataFormat.Add(
            new PropertyDataFormat(
                Resources.SCurveValueIdentifier,
                null,
                Resources.SCurveValueName,
                50,
                0,
                0,
                null,
                PropertyDataFormat.EditType.Num,
                true,
                null,
                PropertyDataFormat.LinkOpeType.Equal,
                null,
                true,
                ""));
            // The range choice is added second, as a combo with two entries and an initial value
            // of 0, so it sits at position 1.
            this.m_propertyDataFormat.Add(
            new PropertyDataFormat(
                Resources.EnableRangeIdentifier,
                0,
                Resources.EnableRangeName,
                0,
                0,
                0,
                new List<String>() 
                {
                    Resources.EnableRange001,
                    Resources.EnableRange002,
                },
                PropertyDataFormat.EditType.Combo,
                true,
                null,
                PropertyDataFormat.LinkOpeType.Equal,
                null,
                true,
                ""));
        }


    }
    #endregion SCRVプロパティデータ管理クラス
} // namespace Fenrorex.Sel.Property
