/*
 * Checks a port or flag number typed into the dialog against the bands allowed for one port/flag
 * kind and controller type. The two-argument constructor rejects kinds and controller types that
 * are not named enumeration members. ValidateData then builds the allowed inclusive bands for the
 * stored kind and tests the number. Bands from 1000 up are added only for controller types other
 * than 17 and 18. An empty-string result means the number is accepted; otherwise the result is an
 * error text listing the allowed bands.
 */
using System;
using System.Collections.Generic;
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property.ErrorCheck
{
    //==================================================
    /// <summary>
    /// 入出力ポート・フラグエラーチェッククラス
    /// </summary>
    internal class InOutPortFlagErrorCheck
    {
        //--------------------------------------------------
        #region メンバ
        /// <summary>コントローラタイプ</summary>
        private byte m_typeController;

        /// <summary>入出力ポートタイプ</summary>
        private TypeInOutFlag m_typeInOutFlag;
        #endregion

        //--------------------------------------------------
        #region 列挙
        /// <summary>
        /// 入出力ポート・フラグの種類列挙
        /// </summary>
        public enum TypeInOutFlag
        {
            /// <summary>未定義</summary>
            Undefine = 0,

            /// <summary>入力ポート</summary>
            InPort = 1,

            /// <summary>出力ポート</summary>
            OutPort = 2,

            /// <summary>フラグ</summary>
            Flag = 4,

            /// <summary>出力/フラグ</summary>
            OutPortFlag = OutPort | Flag,

            /// <summary>入出力/フラグ</summary>
            InOutPortFlag = InPort | OutPort | Flag,

            /// <summary>ローカルフラグ</summary>
            LocalFlag = 14,

            /// <summary>グローバルフラグ</summary>
            GlobalFlag = 24
        };
        #endregion

        //--------------------------------------------------
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InOutPortFlagErrorCheck()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">コントローラタイプ<Param>
        ///</Param><Exception cref="ArgumentOutOfRangeException">
        /// TypeControllerで規定していない値</Exception>
        public InOutPortFlagErrorCheck(
            byte typeController, TypeInOutFlag typeInOutFlag)
        {
            try
            {
                // TypeInOutFlagから規定していない値だった場合は列挙型に有る値しか
                // 引数が来ないはずなので例外生成
                if (!(Enum.IsDefined(typeof(TypeInOutFlag), typeInOutFlag)))
                {
                    // IsDefined accepts only named members, so an unnamed bit combination such as
                    // InPort | OutPort (3) is rejected.
                    throw new ArgumentOutOfRangeException();
                }

                // TypeControllerから規定していない値だった場合は列挙型に有る値しか
                // 引数が来ないはずなので例外生成
                if (!(Enum.IsDefined(typeof(Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController), (int)typeController)))
                {
                    // The byte is widened to int to look it up in the shared controller type
                    // enumeration; a value with no named member there throws.
                    throw new ArgumentOutOfRangeException();
                }

                // メンバの初期化
                m_typeController = typeController;
                m_typeInOutFlag = typeInOutFlag;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw;
            }
        }
        #endregion

        //--------------------------------------------------
        #region メソッド

        /// <summary>
        /// 入出力ポートの入力値のチェック処理
        /// </summary>
        /// <param name="value">バリュー</param>
        /// <returns>エラーチェック結果</returns>
        public string ValidateData(int value)
        {
            // 結果
            string msg = string.Empty;

            // Keys are inclusive lower bounds and values are upper bounds. Within each case the
            // lower bounds differ, because Add throws on a duplicate key. The parameterless
            // constructor leaves controller type 0 and kind Undefine.
            Dictionary<int, int> range = new Dictionary<int, int>();
            // 各データの値によって範囲を変更する
            switch (m_typeInOutFlag)
            {
                case TypeInOutFlag.Undefine:
                // An undefined kind and InOutPortFlag both accept every port and flag number:
                // 0-949, plus 1000-6999 for controller types other than 17 and 18.
                case TypeInOutFlag.InOutPortFlag:
                {
                    // 配分的にコントローラタイプ17/18なら値を絞る
                    // 上記以外なら通常の範囲
                    if (m_typeController != 17 &&
                        m_typeController != 18)
                    {
                        range.Add(0, 949);
                        range.Add(1000, 6999);
                    }
                    else
                    {
                        range.Add(0, 949);
                    }
                    break;
                }
                case TypeInOutFlag.InPort:
                {
                    // 配分的にコントローラタイプ17/18なら値を絞る
                    // 上記以外なら通常の範囲
                    range.Add(0, 299);
                    // Input ports always get 0-299; the extended input band 1000-3999 is added
                    // only when the controller type is neither 17 nor 18.
                    if (m_typeController != 17 &&
                        m_typeController != 18)
                    {
                        range.Add(1000, 3999);
                    }
                    break;
                }
                case TypeInOutFlag.OutPort:
                {
                    // 配分的にコントローラタイプ17/18なら値を絞る
                    // 上記以外なら通常の範囲
                    range.Add(300, 599);
                    if (m_typeController != 17 &&
                        m_typeController != 18)
                    {
                        range.Add(4000, 6999);
                    }
                    break;
                }
                // The flag kinds use fixed bands that do not depend on controller type: Flag
                // 600-949, LocalFlag 900-949 and GlobalFlag 600-899.
                case TypeInOutFlag.Flag:
                {
                    range.Add(600, 949);
                    break;
                }
                case TypeInOutFlag.OutPortFlag:
                {
                    // 配分的にコントローラタイプ17/18なら値を絞る
                    // 上記以外なら通常の範囲
                    range.Add(300, 949);
                    // OutPortFlag joins the output and flag bands into 300-949 and, except for
                    // controller types 17 and 18, adds 4000-6999.
                    if (m_typeController != 17 &&
                        m_typeController != 18)
                    {
                        range.Add(4000, 6999);
                    }
                    break;
                }
                case TypeInOutFlag.LocalFlag:
                {
                    range.Add(900, 949);
                    break;
                }
                case TypeInOutFlag.GlobalFlag:
                {
                    range.Add(600, 899);
                    break;
                }
            }

            // チェック処理
            foreach(int min in range.Keys)
            {
                // Example: OutPort on controller type 17 with value 700 leaves msg as a line break
                // plus "300-599", which is then prefixed. On another controller type with value
                // 4500, the first band misses and adds its line, then 4000-6999 matches and the
                // text is cleared.
                if(min <= value && value <= range[min])
                {
                    // Clearing here discards lines gathered from bands tested earlier, so a hit in
                    // any band returns the empty string.
                    msg = string.Empty;
                    break;
                }
                msg += "\r\n" + min + "-" + range[min];
            }

            // エラーメッセージがあれば表示部分の文字列を作成
            if (msg != string.Empty) { msg = Resources.ErrorString001 + msg; }
            return msg;
        }
        #endregion

        //--------------------------------------------------
        #region プロパティ

        /// <summary>
        /// コントローラタイプ取得プロパティ
        /// </summary>
        public byte TypeController { get { return m_typeController; } }

        /// <summary>
        /// 入出力ポートタイプ取得プロパティ
        /// </summary>
        public TypeInOutFlag TypeInOutPortData { get { return m_typeInOutFlag; } }
        #endregion
    }
}
