/*
 * Holds the port-function table for one direction as two parallel integer lists: a function code
 * for each position and the port number at the same position. It also records whether the table is
 * for input or output. Both lists are copied on the way in and on the way out, so the stored data
 * changes only through a constructor. GetNoIoPortIoSelectedSpecificFunction walks the two lists
 * side by side and returns the port numbers whose function code is positive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;

namespace Fenrorex.Common.SelFunctionBlock.Management
{
    public class IoSelectedFunctionData
    {
        #region フィールド
        /// <summary>
        /// プロパティ
        /// 入力ﾎﾟｰﾄﾃｰﾌﾞﾙ or 出力ﾎﾟｰﾄﾃｰﾌﾞﾙ
        /// </summary>
        private TypeIo m_typeIo;

        /// <summary>
        /// ノアドレスで検索を行うテーブル
        /// </summary>
        private Collection<int> m_typeIoSelectedFunction;

        /// <summary>
        /// ノードアドレスでの検索に用いるテーブル
        /// </summary>
        private Collection<int> m_noIoPortIoSelectedFunction;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ1
        /// </summary>
        public IoSelectedFunctionData()
        { }

        /// <summary>
        /// コンストラクタ2
        /// </summary>
        /// <param name="typeIo">入力or出力</param>
        /// <param name="typeIoSelectionFunction">ノアドレスで検索を行うテーブル</param>
        /// <param name="noIoPortIoSelectionFunction">ノードアドレスでの検索に用いるテーブル</param>
        public IoSelectedFunctionData(
            TypeIo typeIo,
            Collection<int> typeIoSelectionFunction,
            Collection<int> noIoPortIoSelectionFunction)
        {
            try
            {
                // Enum.IsDefined accepts only 0 (In) and 1 (Out) here. A cast value such as
                // (TypeIo)2 throws ArgumentOutOfRangeException before any field is set.
                if (!Enum.IsDefined(typeof(TypeIo), typeIo))
                {
                    throw new ArgumentOutOfRangeException();
                }
                else
                {
                    // A null list is simply not stored. The getters then report it as empty
                    // instead of failing.
                    if (typeIoSelectionFunction != null)
                    {
                        var typeBuff = new List<int>();
                        typeBuff.AddRange(typeIoSelectionFunction);
                        m_typeIoSelectedFunction = new Collection<int>(typeBuff);
                    }

                    if (noIoPortIoSelectionFunction != null)
                    {
                        var noBuff = new List<int>();
                        noBuff.AddRange(noIoPortIoSelectionFunction);
                        m_noIoPortIoSelectedFunction = new Collection<int>(noBuff);
                    }

                    // The direction is set last, after both lists are stored. The property has no
                    // setter, so a constructor is the only place where the direction is fixed.
                    m_typeIo = typeIo;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// コンストラクタ3. コピーコンストラクタ
        /// </summary>
        /// <param name="ioSelectedFunctionData"></param>
        public IoSelectedFunctionData(
            IoSelectedFunctionData ioSelectedFunctionData)
        {
            // When the source is null, both lists stay unset and the direction stays at In, as
            // with the parameterless constructor.
            if (ioSelectedFunctionData != null)
            {
                // The getters always return a collection, so both lists are always copied here. An
                // unset list in the source becomes an empty list in the copy.
                if (ioSelectedFunctionData.GetNoIoPortIoSelectedFunction() != null)
                {
                    var buff = new List<int>();
                    buff.AddRange(ioSelectedFunctionData.GetNoIoPortIoSelectedFunction());
                    m_noIoPortIoSelectedFunction
                        = new Collection<int>(buff);
                }

                if (ioSelectedFunctionData.GetTypeIoSelectedFunction() != null)
                {
                    var buff = new List<int>();
                    buff.AddRange(ioSelectedFunctionData.GetTypeIoSelectedFunction());
                    m_typeIoSelectedFunction
                        = new Collection<int>(buff);
                }

                m_typeIo = ioSelectedFunctionData.TypeIo;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 入力機能テーブル/出力機能テーブルの選択機能テーブルから取得する。
        /// </summary>
        /// <returns>入力機能テーブル/出力機能テーブルの選択機能テーブル</returns>
        public Collection<int> GetTypeIoSelectedFunction()
        {
            try
            {
                // Wrapping a new List around the field hands back a separate copy, so changing the
                // result never alters this object.
                if (m_typeIoSelectedFunction != null)
                {
                    return new Collection<int>(new List<int>(m_typeIoSelectedFunction));
                }
                else
                {
                    return new Collection<int>();
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// 入力機能テーブル/出力機能テーブルのポート番号テーブルから取得する。
        /// </summary>
        /// <returns>入力機能テーブル/出力機能テーブルのポート番号テーブル</returns>
        public Collection<int> GetNoIoPortIoSelectedFunction()
        {
            try
            {
                if (m_noIoPortIoSelectedFunction != null)
                {
                    return new Collection<int>(new List<int>(m_noIoPortIoSelectedFunction));
                }
                else
                {
                    return new Collection<int>();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 入力機能テーブル/出力機能テーブルのポート番号テーブルを取得する
        /// 但し、機能が選択されたポート番号のみ
        /// </summary>
        /// <returns>結果</returns>
        public Collection<int> GetNoIoPortIoSelectedSpecificFunction()
        {
            var result = new Collection<int>();
            try
            {
                // If either list is unset, the result is an empty collection.
                if (m_typeIoSelectedFunction != null && m_noIoPortIoSelectedFunction != null)
                {
                    int end;
                    // Only positions present in both lists can be paired, so the walk stops at the
                    // shorter length. Extra entries in the longer list are ignored.
                    if (m_typeIoSelectedFunction.Count < m_noIoPortIoSelectedFunction.Count)
                    {
                        end = m_typeIoSelectedFunction.Count;
                    }
                    else
                    {
                        end = m_noIoPortIoSelectedFunction.Count;
                    }

                    for (int index = 0; index < end; index++)
                    {
                        // A code above zero marks the port as having a function, and a code of
                        // zero or below skips it. For example, with codes {0, 3, 1, 0} and ports
                        // {10, 11, 12}, end is 3 and the result is {11, 12}.
                        if (m_typeIoSelectedFunction[index] > 0)
                        {
                            result.Add(m_noIoPortIoSelectedFunction[index]);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return result;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 入力ポート0または出力ポート1を表現する 値の取得のみ行える
        /// </summary>
        public TypeIo TypeIo
        {
            // The direction is read-only after construction, and it is In when the parameterless
            // constructor was used.
            get { return m_typeIo; }
        }
        #endregion

    }
}
