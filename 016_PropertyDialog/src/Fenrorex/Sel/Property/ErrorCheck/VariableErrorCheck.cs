/*
 * Checks a variable number typed into the dialog against the numbers allowed for one variable kind
 * and controller type. Variable numbers fall into fixed blocks held in the static constants: local
 * integer 1-99, local real 100-199, global integer 200-299, global real 300-399, share integer
 * 1200-1299, share real 1300-1399 and product integer 2000-2799. The two-argument constructor
 * rejects unnamed kinds and controller types. ValidateData then collects the blocks for the stored
 * kind and accepts the number if any block holds it. Controller types 17 and 18 never get the
 * 2000-2799 block.
 */
using System;
using System.Collections.Generic;
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property.ErrorCheck
{
    //==================================================
    /// <summary>
    /// 変数エラーチェッククラス
    /// </summary>
    internal class VariableErrorCheck
    {
        //--------------------------------------------------
        #region メンバ
        /// <summary>コントローラタイプ</summary>
        private byte m_typeController;
        
        /// <summary>変数タイプ</summary>
        private TypeVariable m_typeVariable;
        #endregion

        //--------------------------------------------------
        #region 列挙
        /// <summary>
        /// 変数の種類列挙
        /// </summary>
        public enum TypeVariable
        {
            ///<summary>不定</summary>
            Undefine = 0,

            ///<summary>ローカル</summary>
            Local = 1,

            ///<summary>グローバル</summary>
            Global = 2,

            ///<summary>整数</summary>
            Integer = 10,
            
            ///<summary>ローカル整数</summary>
            LocalInteger = 11,
        
            ///<summary>グローバル整数</summary>
            GlobalInteger = 12,

            ///<summary>実数</summary>
            Real = 20,

            ///<summary>ローカル実数</summary>
            LocalReal = 21,

            ///<summary>グローバル実数</summary>
            GlobalReal = 22
        };
        #endregion

        //--------------------------------------------------
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VariableErrorCheck()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">コントローラタイプ<Param></Param><Exception cref="ArgumentOutOfRangeException">
        /// TypeControllerで規定していない値</Exception>
        public VariableErrorCheck(byte typeController, TypeVariable typeVariable)
        {
            try
            {
                // typeVariableから規定していない値だった場合は列挙型に有る値しか
                // 引数が来ないはずなので例外生成
                if (!(Enum.IsDefined(typeof(TypeVariable), typeVariable)))
                {
                    // IsDefined accepts only named members, so a value such as 3 or 13, which has
                    // no name in TypeVariable, throws here.
                    throw new ArgumentOutOfRangeException();
                }

                // typeControllerから規定していない値だった場合は列挙型に有る値しか
                // 引数が来ないはずなので例外生成
                if (!(Enum.IsDefined(typeof(Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController), (int)typeController)))
                {
                    // The controller type byte is widened to int for the lookup; any value without
                    // a named member in the shared enumeration throws.
                    throw new ArgumentOutOfRangeException();
                }

                // メンバの初期化
                m_typeController = typeController;
                m_typeVariable = typeVariable;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw;
            }
        }
        #endregion

        //--------------------------------------------------
        #region メソッド

        //=====ローカル系=====
        /// <summary>ローカル整数の範囲最小</summary>
        private static readonly int LocalIntegerMin = 1;

        /// <summary>ローカル整数の範囲最大</summary>
        private static readonly int LocalIntegerMax = 99;

        /// <summary>ローカル実数の範囲最小</summary>
        private static readonly int LocalRealMin = 100;

        /// <summary>ローカル実数の範囲最大</summary>
        private static readonly int LocalRealMax = 199;

        //=====グローバル系=====
        /// <summary>グローバル整数の範囲最小</summary>
        private static readonly int GlobalIntegerMin = 200;

        /// <summary>グローバル整数の範囲最大</summary>
        private static readonly int GlobalIntegerMax = 299;

        /// <summary>グローバル実数の範囲最小</summary>
        private static readonly int GlobalRealMin = 300;

        /// <summary>グローバル実数の範囲最大</summary>
        private static readonly int GlobalRealMax = 399;

        //=====配分系=====
        /// <summary>配分の範囲最小</summary>
        private static readonly int ShareMin = 1200;

        /// <summary>配分の範囲最大</summary>
        private static readonly int ShareMax = 1399;

        /// <summary>配分整数の範囲最小</summary>
        private static readonly int ShareIntegerMin = 1200;

        /// <summary>配分整数の範囲最大</summary>
        private static readonly int ShareIntegerMax = 1299;

        /// <summary>配分実数の範囲最小</summary>
        private static readonly int ShareRealMin = 1300;

        /// <summary>配分実数の範囲最大</summary>
        private static readonly int ShareRealMax = 1399;

        /// <summary>分製整数の範囲最小</summary>
        private static readonly int ProductIntegerMin = 2000;
        /// <summary>分製整数の範囲最大</summary>
        private static readonly int ProductIntegerMax = 2799;

        /// <summary>
        /// 変数の入力値のチェック処理
        /// </summary>
        /// <param name="value">バリューの値</param>
        /// <returns>エラーチェック結果文字列</returns>
        public string ValidateData(int value)
        {
            // 結果
            string msg = string.Empty;

            // Keys are inclusive lower bounds and values are upper bounds. Because Add throws on a
            // repeated key, ShareMin and ShareIntegerMin, both 1200, must never be added in the
            // same case. An object built with the parameterless constructor is checked as kind
            // Undefine on controller type 0.
            Dictionary<int, int> range = new Dictionary<int, int>();

            // 各データの値によって範囲を変更する
            switch (m_typeVariable)
            {
                case TypeVariable.Undefine:
                {
                    // 配分的にコントローラタイプ17/18なら値を絞る
                    // 上記以外なら通常の範囲
                    if (m_typeController != 17 &&
                        m_typeController != 18)
                    {
                        // The local and global blocks are contiguous, so 1-399 is added as one
                        // band. It is followed by the whole share block 1200-1399 and, for
                        // controller types other than 17 and 18, by 2000-2799.
                        range.Add(LocalIntegerMin, GlobalRealMax);
                        range.Add(ShareMin, ShareMax);
                        range.Add(ProductIntegerMin, ProductIntegerMax);
                    }
                    else
                    {
                        range.Add(LocalIntegerMin, GlobalRealMax);
                        range.Add(ShareMin, ShareMax);
                    }
                    break;
                }
                case TypeVariable.Local:
                {
                    // Local covers both local blocks as the single band 1-199.
                    range.Add(LocalIntegerMin, LocalRealMax);
                    break;
                }
                case TypeVariable.Global:
                {
                    // Global takes 200-399 and the whole share block 1200-1399, plus 2000-2799 for
                    // controller types other than 17 and 18.
                    range.Add(GlobalIntegerMin, GlobalRealMax);
                    range.Add(ShareIntegerMin, ShareRealMax);
                    // 配分的にコントローラタイプ17/18なら配分値を絞る
                    if (m_typeController != 17 &&
                        m_typeController != 18)
                    {
                        range.Add(ProductIntegerMin, ProductIntegerMax);
                    }
                    break;
                }
                case TypeVariable.Integer:
                {
                    // Integer gathers the integer blocks from every scope: 1-99, 200-299 and
                    // 1200-1299, with 2000-2799 added under the same controller rule.
                    range.Add(LocalIntegerMin, LocalIntegerMax);
                    range.Add(GlobalIntegerMin, GlobalIntegerMax);
                    range.Add(ShareIntegerMin, ShareIntegerMax);
                    // 配分的にコントローラタイプ17/18なら配分値を絞る
                    if (m_typeController != 17 &&
                        m_typeController != 18)
                    {
                        range.Add(ProductIntegerMin, ProductIntegerMax);
                    }
                    break;
                }
                case TypeVariable.LocalInteger:
                {
                    // LocalInteger accepts only 1-99 on every controller type.
                    range.Add(LocalIntegerMin, LocalIntegerMax);
                    break;
                }
                case TypeVariable.GlobalInteger:
                {
                    // GlobalInteger takes 200-299 and 1200-1299, then adds 2000-2799 for
                    // controller types other than 17 and 18.
                    range.Add(GlobalIntegerMin, GlobalIntegerMax);
                    range.Add(ShareIntegerMin, ShareIntegerMax);
                    // 配分的にコントローラタイプ17/18なら配分値を絞る
                    if (m_typeController != 17 &&
                        m_typeController != 18)
                    {
                        range.Add(ProductIntegerMin, ProductIntegerMax);
                    }
                    break;
                }
                case TypeVariable.Real:
                {
                    // The real kinds never depend on controller type: Real accepts 100-199,
                    // 300-399 and 1300-1399, LocalReal only 100-199, and GlobalReal 300-399 and
                    // 1300-1399.
                    range.Add(LocalRealMin, LocalRealMax);
                    range.Add(GlobalRealMin, GlobalRealMax);
                    range.Add(ShareRealMin, ShareRealMax);
                    break;
                }
                case TypeVariable.LocalReal:
                {
                    range.Add(LocalRealMin, LocalRealMax);
                    break;
                }
                case TypeVariable.GlobalReal:
                {
                    range.Add(GlobalRealMin, GlobalRealMax);
                    range.Add(ShareRealMin, ShareRealMax);
                    break;
                }
            }

            // チェック処理
            foreach(int min in range.Keys)
            {
                // Example: GlobalInteger on controller type 17 with value 2100 misses 200-299 and
                // 1200-1299, so msg holds both bands, each after a line break, and gets the
                // resource prefix. On any other valid controller type, the third band 2000-2799
                // matches and the collected lines are cleared.
                if(min <= value && value <= range[min])
                {
                    // Clearing is needed because bands missed before the match have already
                    // appended their lines.
                    msg = string.Empty;
                    break;
                }
                // Each missed band adds a line of the form min-max, in the order the dictionary
                // enumerates its keys.
                msg += "\r\n" + min + "-" + range[min];
            }

            // エラーメッセージがあれば表示部分の文字列を作成
            if (msg != string.Empty) { msg = Resources.ErrorString001 + msg; }
                        
            // This matches the convention the masked-editor behavior uses for its check delegate:
            // an empty string accepts, and any other text is shown as an error.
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
        /// 変数タイプ取得プロパティ
        /// </summary>
        public TypeVariable TypeInOutPortData { get { return m_typeVariable; } }
        #endregion
    }
}
