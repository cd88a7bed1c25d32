/*
 * Manages a servo on/off step made of one combo choosing on or off and eight check boxes choosing
 * axes. It turns them into a title step plus an SVON or SVOF step whose first operand is a binary
 * mask of the chosen axes. GeneratePropertyData puts the combo at position 0 and axes 1 to 8 at
 * positions 1 to 8. PropertyToProgram relies on those fixed positions rather than on identifier
 * lookups. For two controller types, the entries for axes 5 to 8 receive a different value in one
 * constructor argument. CheckError is not overridden here, and output generation is left to the
 * base class.
 */
using System;
using System.Collections.Generic;
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.SelFunctionBlock;
using Fenrorex.Common.SelFunctionBlock.Management;
namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// SVPWプロパティデータ管理クラス
    /// </summary>
    /// <remarks>
    /// SVPWプロパティデータ管理クラス。
    /// SVPW処理の設定に関する情報を管理する。
    /// </remarks>
    public sealed class SVPWPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// コンストラクタ。
        /// プロパティデータを生成する。
        /// </remarks>
        /// <param name="typeController">コントローラタイプ</param>
        public SVPWPropertyDataManagement(byte typeController) : base(typeController) { }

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
            // Stays false, leaving m_stepData untouched, until IsConpletedSetting is true.
            bool convertFlag = false;
            if (IsConpletedSetting)
            {
                m_stepData = new List<StepData>();

                // サーボON/OFF処理判定
                if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectServoOnOffIdentifier)].PropertyValue).Equals(0))
                {
                    // Combo index 0 gives SVON, and any other index, including 1, gives SVOF.
                    m_stepData.Add(new StepData("", "", "", "SVON", "", "", "", ""));
                }
                else
                {
                    m_stepData.Add(new StepData("", "", "", "SVOF", "", "", "", ""));
                }

                // Builds the axis mask. Axis n adds bit n-1, so positions 1 to 8 contribute 1, 2,
                // 4 and so on up to 128.
                int servoData = 0;
                for (int loop = 1; loop < 9/* 軸番号8回チェック分 */; loop++)
                {
                    // An axis counts only when its entry is enabled and its value is true. The
                    // cast needs PropertyValue to hold a boxed bool, which the defaults and the
                    // Axis setters provide. Example: axes 1, 2 and 4 checked give 1 + 2 + 8 = 11.
                    if (m_propertyDataFormat[loop].IsEnabled && (bool)m_propertyDataFormat[loop].PropertyValue)
                    {
                        servoData += (1 << (loop - 1));
                    }
                }

                // The mask is written in base 2 without leading zeros: 11 becomes 1011, no axes
                // becomes 0, and all eight become 11111111. Operand1 must be set while the command
                // step is still at position 0.
                m_stepData[0].Operand1 = Convert.ToString(servoData, 2);

                // The title is inserted last at position 0, which moves the command step to
                // position 1. Any later change to the command step must use index 1, because index
                // 0 is now the title.
                m_stepData.Insert(0, new StepData(Resources.SVPWTitle));
                convertFlag = true;
            }

            return convertFlag;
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
            // Output port and variable generation is left entirely to the base class.
            return base.GenerateStateUseOutPortVariable();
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
            ///特定ドライバの場合、軸番号5〜軸番号8は編集不可とする
            bool axis5EditFlag = true;
            // The stored controller byte is read as CommonDefine.TypeController so it can be
            // compared with the two types that restrict axes 5 to 8.
            CommonDefine.TypeController controllerType = (CommonDefine.TypeController)m_typeController;
            if (controllerType == CommonDefine.TypeController.PCAPGM                
                || controllerType == CommonDefine.TypeController.PCAPJG)
            {
                // For PCAPGM and PCAPJG the flag becomes false. It is passed in the thirteenth
                // argument of the entries for axes 5 to 8, where every other entry passes true.
                axis5EditFlag = false;
            }

            // Position 0 is the on/off combo with two items. Its default index 0 is read by
            // PropertyToProgram as SVON.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.SelectServoOnOffIdentifier,            // プロパティ識別子
                                             0,                                               // プロパティ値
                                             Resources.SelectServoOnOffName,                  // プロパティ名
                                             0,                                               // プロパティ値最大値
                                             0,                                               // プロパティ値最小値
                                             0,                                               // 偏差値
                                             new List<string>() { Resources.SelectServoOnOff001,  // リスト
                                                                  Resources.SelectServoOnOff002 },
                                             PropertyDataFormat.EditType.Combo,               // 編集ボックスのタイプ
                                             true,                                            // 有効フラグ
                                             null,                                            // 追加テキスト
                                             PropertyDataFormat.LinkOpeType.Equal,            // 関係演算子
                                             null,                                            // 必要条件値
                                             true,                                            // 保存フラグ
                                             ""));                                             // プロパティ説明書き

            // Positions 1 to 8 hold axes 1 to 8 in order, each a check box defaulting to true. The
            // mask loop depends on this order, so inserting an entry before them would shift every
            // bit. Axis 1 contributes 1.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.Axis01Identifier,             // プロパティ識別子
                                             true,                                            // プロパティ値
                                             Resources.Axis01Name,                   // プロパティ名
                                             0,                                               // プロパティ値最大値
                                             0,                                               // プロパティ値最小値
                                             0,                                               // 偏差値
                                             null,                                            // リスト
                                             PropertyDataFormat.EditType.Check,               // 編集ボックスのタイプ
                                             true,                                            // 有効フラグ
                                             null,                                            // 追加テキスト
                                             PropertyDataFormat.LinkOpeType.Equal,            // 関係演算子
                                             null,                                            // 必要条件値
                                             true,                                            // 保存フラグ
                                             ""));                                             // プロパティ説明書き

            // Axis 2 at position 2, contributing 2 to the mask.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.Axis02Identifier,             // プロパティ識別子
                                             true,                                            // プロパティ値
                                             Resources.Axis02Name,                   // プロパティ名
                                             0,                                               // プロパティ値最大値
                                             0,                                               // プロパティ値最小値
                                             0,                                               // 偏差値
                                             null,                                            // リスト
                                             PropertyDataFormat.EditType.Check,               // 編集ボックスのタイプ
                                             true,                                            // 有効フラグ
                                             null,                                            // 追加テキスト
                                             PropertyDataFormat.LinkOpeType.Equal,            // 関係演算子
                                             null,                                            // 必要条件値
                                             true,                                            // 保存フラグ
                                             ""));                                             // プロパティ説明書き

            // Axis 3 at position 3, contributing 4 to the mask.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.Axis03Identifier,             // プロパティ識別子
                                             true,                                            // プロパティ値
                                             Resources.Axis03Name,                   // プロパティ名
                                             0,                                               // プロパティ値最大値
                                             0,                                               // プロパティ値最小値
                                             0,                                               // 偏差値
                                             null,                                            // リスト
                                             PropertyDataFormat.EditType.Check,               // 編集ボックスのタイプ
                                             true,                                            // 有効フラグ
                                             null,                                            // 追加テキスト
                                             PropertyDataFormat.LinkOpeType.Equal,            // 関係演算子
                                             null,                                            // 必要条件値
                                             true,                                            // 保存フラグ
                                             ""));                                             // プロパティ説明書き

            // Axis 4 at position 4, contributing 8. It is the last axis whose thirteenth argument
            // is always true.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.Axis04Identifier,             // プロパティ識別子
                                             true,                                            // プロパティ値
                                             Resources.Axis04Name,                   // プロパティ名
                                             0,                                               // プロパティ値最大値
                                             0,                                               // プロパティ値最小値
                                             0,                                               // 偏差値
                                             null,                                            // リスト
                                             PropertyDataFormat.EditType.Check,               // 編集ボックスのタイプ
                                             true,                                            // 有効フラグ
                                             null,                                            // 追加テキスト
                                             PropertyDataFormat.LinkOpeType.Equal,            // 関係演算子
                                             null,                                            // 必要条件値
                                             true,                                            // 保存フラグ
                                             ""));                                             // プロパティ説明書き

            // Axis 5 at position 5, contributing 16. From here on the thirteenth argument depends
            // on the controller type.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.Axis05Identifier,                      // プロパティ識別子
                                             true,                                            // プロパティ値
                                             Resources.Axis05Name,                            // プロパティ名
                                             0,                                               // プロパティ値最大値
                                             0,                                               // プロパティ値最小値
                                             0,                                               // 偏差値
                                             null,                                            // リスト
                                             PropertyDataFormat.EditType.Check,               // 編集ボックスのタイプ
                                             true,                                            // 有効フラグ
                                             null,                                            // 追加テキスト
                                             PropertyDataFormat.LinkOpeType.Equal,            // 関係演算子
                                             null,                                            // 必要条件値
                                             axis5EditFlag,                                   // 編集可否フラグ
                                             ""));                                             // プロパティ説明書き

            // Axis 6 at position 6, contributing 32, with the controller-dependent thirteenth
            // argument.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.Axis06Identifier,                      // プロパティ識別子
                                             true,                                            // プロパティ値
                                             Resources.Axis06Name,                            // プロパティ名
                                             0,                                               // プロパティ値最大値
                                             0,                                               // プロパティ値最小値
                                             0,                                               // 偏差値
                                             null,                                            // リスト
                                             PropertyDataFormat.EditType.Check,               // 編集ボックスのタイプ
                                             true,                                            // 有効フラグ
                                             null,                                            // 追加テキスト
                                             PropertyDataFormat.LinkOpeType.Equal,            // 関係演算子
                                             null,                                            // 必要条件値
                                             axis5EditFlag,                                   // 編集可否フラグ
                                             ""));                                             // プロパティ説明書き

            // Axis 7 at position 7, contributing 64, with the controller-dependent thirteenth
            // argument.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.Axis07Identifier,                      // プロパティ識別子
                                             true,                                            // プロパティ値
                                             Resources.Axis07Name,                            // プロパティ名
                                             0,                                               // プロパティ値最大値
                                             0,                                               // プロパティ値最小値
                                             0,                                               // 偏差値
                                             null,                                            // リスト
                                             PropertyDataFormat.EditType.Check,               // 編集ボックスのタイプ
                                             true,                                            // 有効フラグ
                                             null,                                            // 追加テキスト
                                             PropertyDataFormat.LinkOpeType.Equal,            // 関係演算子
                                             null,                                            // 必要条件値
                                             axis5EditFlag,                                   // 編集可否フラグ
                                             ""));                                             // プロパティ説明書き

            // Axis 8 at position 8, the last position the mask loop reads, contributing 128. If
            // all eight entries are enabled and left at their default true, the mask is 255.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.Axis08Identifier,                      // プロパティ識別子
                                             true,                                            // プロパティ値
                                             Resources.Axis08Name,                            // プロパティ名
                                             0,                                               // プロパティ値最大値
                                             0,                                               // プロパティ値最小値
                                             0,                                               // 偏差値
                                             null,                                            // リスト
                                             PropertyDataFormat.EditType.Check,               // 編集ボックスのタイプ
                                             true,                                            // 有効フラグ
                                             null,                                            // 追加テキスト
                                             PropertyDataFormat.LinkOpeType.Equal,            // 関係演算子
                                             null,                                            // 必要条件値
                                             axis5EditFlag,                                   // 編集可否フラグ
                                             ""));                                             // プロパティ説明書き
        }

        /// <summary>
        /// :サーボのプロパティアクセサ
        /// </summary>
        /// <remarks>
        /// :サーボのプロパティアクセサ。
        /// :サーボを取得/設定する。
        /// </remarks>
        internal string SelectServoOnOff
        {
            get
            {
                // Returns the combo index as text, for example 0 when SVON is selected.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectServoOnOffIdentifier)].PropertyValue);
            }
            set
            {
                // Stores the string as given. PropertyToProgram parses it with Convert.ToInt32, so
                // it should hold an integer index.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectServoOnOffIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// :軸番号01のプロパティアクセサ
        /// </summary>
        /// <remarks>
        /// :軸番号01のプロパティアクセサ。
        /// :軸番号01を取得/設定する。
        /// </remarks>
        internal bool Axis1
        {
            get
            {
                // Reads the check state through Convert.ToBoolean, which also accepts a stored
                // string such as True.
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis01Identifier)].PropertyValue);
            }
            set
            {
                // Stores a boxed bool, the form that the cast in PropertyToProgram needs.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis01Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Axis 2 check state, bit value 2 in the mask. It is read and written the same way as
        /// Axis1, by identifier lookup.
        /// </summary>
        internal bool Axis2
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis02Identifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis02Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Axis 3 check state, bit value 4 in the mask.
        /// </summary>
        internal bool Axis3
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis03Identifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis03Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Axis 4 check state, bit value 8 in the mask.
        /// </summary>
        internal bool Axis4
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis04Identifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis04Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Axis 5 check state, bit value 16. Its entry is built with the controller-dependent
        /// argument.
        /// </summary>
        internal bool Axis5
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis05Identifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis05Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Axis 6 check state, bit value 32. Its entry is built with the controller-dependent
        /// argument.
        /// </summary>
        internal bool Axis6
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis06Identifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis06Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Axis 7 check state, bit value 64. Its entry is built with the controller-dependent
        /// argument.
        /// </summary>
        internal bool Axis7
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis07Identifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis07Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Axis 8 check state, bit value 128. Its entry is built with the controller-dependent
        /// argument.
        /// </summary>
        internal bool Axis8
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis08Identifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis08Identifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Reports whether the axis 1 entry is enabled. PropertyToProgram leaves a disabled axis
        /// out of the mask even when it is checked.
        /// </summary>
        internal bool IsEnableAxis1
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis01Identifier)].IsEnabled);
            }
        }

        /// <summary>
        /// Enabled state of the axis 2 entry, with the same effect on the mask as IsEnableAxis1.
        /// </summary>
        internal bool IsEnableAxis2
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis02Identifier)].IsEnabled);
            }
        }

        /// <summary>
        /// Enabled state of the axis 3 entry.
        /// </summary>
        internal bool IsEnableAxis3
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis03Identifier)].IsEnabled);
            }
        }

        /// <summary>
        /// Enabled state of the axis 4 entry.
        /// </summary>
        internal bool IsEnableAxis4
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis04Identifier)].IsEnabled);
            }
        }

        /// <summary>
        /// Enabled state of the axis 5 entry. This and the next three belong to entries built with
        /// the controller-dependent argument.
        /// </summary>
        internal bool IsEnableAxis5
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis05Identifier)].IsEnabled);
            }
        }

        /// <summary>
        /// Enabled state of the axis 6 entry.
        /// </summary>
        internal bool IsEnableAxis6
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis06Identifier)].IsEnabled);
            }
        }

        /// <summary>
        /// Enabled state of the axis 7 entry.
        /// </summary>
        internal bool IsEnableAxis7
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis07Identifier)].IsEnabled);
            }
        }

        /// <summary>
        /// Enabled state of the axis 8 entry, the highest bit the mask loop can set.
        /// </summary>
        internal bool IsEnableAxis8
        {
            get
            {
                return Convert.ToBoolean(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.Axis08Identifier)].IsEnabled);
            }
        }
    }
}
