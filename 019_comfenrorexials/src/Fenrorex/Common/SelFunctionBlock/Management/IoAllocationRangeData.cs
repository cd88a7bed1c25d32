/*
 * Holds the IO allocation for one node: a node address, a network standard, a manual or automatic
 * allocation mode, and separate lists of input and output port numbers. Each setter stores its own
 * copy of the list it is given. Each getter returns a fresh copy. Because of this, a caller can
 * never change the stored ranges through a reference it holds. A list that was never set reads as
 * an empty collection rather than null. The copy constructor builds an independent object from
 * another one through those same getters and properties.
 */
using Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fenrorex.Common.SelFunctionBlock.Management
{
    /// <summary>
    /// IO割り当てレンジのデータクラス
    /// </summary>
    public class IoAllocationRangeData
    {
        #region フィールド
        /// <summary>
        /// クラス内プロパティ　入力ポートの割り当てレンジ
        /// </summary>
        private Collection<int> m_allocationRangeInPort;

        /// <summary>
        /// クラス内プロパティ　出力ポートの割り当てレンジ
        /// </summary>
        private Collection<int> m_allocationRangeOutPort;

        /// <summary>
        /// クラス内プロパティ　ノードアドレス
        /// </summary>
        private int m_nodeAddress;

        /// <summary>
        /// クラス内プロパティ　通信規格
        /// </summary>
        private TypeNetworkIf m_typeModuleIo;

        /// <summary>
        /// クラス内プロパティ　IO割り当て
        /// </summary>
        private TypeAllocationIo m_typeAllocation;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ1
        /// </summary>
        public IoAllocationRangeData()
        { }

        /// <summary>
        /// コンストラクタ2. コピーコンストラクタ
        /// </summary>
        /// <param name="ioAllocationRangeData"></param>
        public IoAllocationRangeData(IoAllocationRangeData ioAllocationRangeData)
        {
            // When the source is null, the new object keeps the parameterless constructor's state:
            // address 0, UnDefine network, Manual allocation, and no lists stored.
            if (ioAllocationRangeData != null)
            {
                m_nodeAddress = ioAllocationRangeData.NodeAddress;
                m_typeAllocation = ioAllocationRangeData.TypeAllocation;
                m_typeModuleIo = ioAllocationRangeData.TypeModuleIo;

                // The getter never returns null, so this branch always runs. If the source has no
                // input list, the copy holds an empty list, which reads the same through the
                // getter.
                if (ioAllocationRangeData.GetAllocationRangeOfInPort() != null)
                {
                    // The new list is built from the getter's own copy, so the two objects never
                    // share storage and a change to one does not show in the other.
                    var data = new List<int>();
                    data.AddRange(ioAllocationRangeData.GetAllocationRangeOfInPort());
                    m_allocationRangeInPort = new Collection<int>(data);
                }

                // The output list follows the same rule as the input list: it is always copied,
                // and it is empty when the source had none.
                if (ioAllocationRangeData.GetAllocationRangeOfOutPort() != null)
                {
                    var data = new List<int>();
                    data.AddRange(ioAllocationRangeData.GetAllocationRangeOfOutPort());
                    m_allocationRangeOutPort = new Collection<int>(data);
                }
            }
        }
        #endregion
        #region メソッド
        /// <summary>
        /// 指定した入力ポートの範囲を取得します
        /// </summary>
        /// <returns>入力ポート割り当て番号のリスト</returns>
        public Collection<int> GetAllocationRangeOfInPort()
        {
            try
            {
                // No input list exists until a setter or the copy constructor runs. Reporting that
                // case as an empty collection lets callers iterate without checking for null.
                if (m_allocationRangeInPort != null)
                {
                    // The method returns a copy rather than the field, so edits the caller makes
                    // to the result do not reach the stored range. Only SetAllocationRangeOfInPort
                    // replaces the stored range.
                    var buffer = new List<int>();
                    buffer.AddRange(m_allocationRangeInPort);
                    return new Collection<int>(buffer);
                }
                else
                {
                    return new Collection<int>();
                }
            }
            catch
            {
                // The catch rethrows the exception as it is, so callers see the original exception
                // with its stack trace.
                throw;
            }
        }

        /// <summary>
        /// 指定した入力ポートの範囲を入力ポートの割り当て番号のリストで格納します
        /// ポート割り当ての範囲は指定しません
        /// </summary>
        /// <param name="allocationRange">入力ポートの割り当て番号のリスト</param>
        public void SetAllocationRangeOfInPort(Collection<int> allocationRange)
        {
            try
            {
                // A null range is refused with ArgumentNullException, and the stored list stays as
                // it was. An empty collection is accepted and clears the input range.
                if (allocationRange == null)
                {
                    throw new ArgumentNullException();
                }
                else
                {
                    // The values are copied exactly as given, with no sorting, duplicate removal
                    // or range check, so their order and any repeats pass through to the getter.
                    var refBuff = new List<int>();
                    refBuff.AddRange(allocationRange);
                    m_allocationRangeInPort = new Collection<int>(refBuff);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 指定した出力ポートの範囲を取得します
        /// </summary>
        /// <returns>出力ポート割り当て番号のリスト</returns>
        public Collection<int> GetAllocationRangeOfOutPort()
        {
            try
            {
                if (m_allocationRangeOutPort != null)
                {
                    var buffer = new List<int>();
                    buffer.AddRange(m_allocationRangeOutPort);
                    return new Collection<int>(buffer);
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
        /// 指定した出力ポートの範囲を出力ポートの割り当て番号のリストで格納します
        /// ポート割り当ての範囲は指定しません
        /// </summary>
        /// <param name="allocationRange">出力ポートの割り当て番号のリスト</param>
        public void SetAllocationRangeOfOutPort(Collection<int> allocationRange)
        {
            try
            {
                // Null is rejected in the same way as for input ports. Any other value replaces
                // the whole output list with a copy.
                if (allocationRange == null)
                {
                    throw new ArgumentNullException();
                }
                else
                {
                    var buffer = new List<int>();
                    buffer.AddRange(allocationRange);
                    m_allocationRangeOutPort = new Collection<int>(buffer);
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// ノードアドレス
        /// </summary>
        public int NodeAddress
        {
            get { return m_nodeAddress; }
            set { m_nodeAddress = value; }
        }

        /// <summary>
        /// 通信規格
        /// </summary>
        public TypeNetworkIf TypeModuleIo
        {
            get { return m_typeModuleIo; }
            set { m_typeModuleIo = value; }
        }


        /// <summary>
        /// IO割り当て
        /// </summary>
        public TypeAllocationIo TypeAllocation
        {
            get { return m_typeAllocation; }
            set { m_typeAllocation = value; }
        }
        #endregion
    }
}
