/*
 * Holds the int values shown as rows of the state field bus view, plus an internal monitor number.
 * Construction pads the collection with 0xFFFF up to 16 rows. SetStateFieldBusData copies incoming
 * values into the existing ObservableCollection in place, so the view stays bound to the same
 * object.
 */
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace Fenrorex.Sel.Property.SubDialog
{
    /// <summary>
    /// 特殊入出力設定のステートフィールドバス用サービスクラス
    /// </summary>
    public class StateFieldBus : BindableBase
    {
        /// <summary>内部モニタNo</summary>
        private int m_no;
        /// <summary>表示用の行数</summary>
        private readonly int QuantitySignalForDisplayRow = 16;
        /// <summary>コレクション</summary>
        private ObservableCollection<int> m_stateFieldBusData = new ObservableCollection<int>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StateFieldBus()
        {
            // Pads the fresh collection right away, so the view sees 16 rows of 0xFFFF before any
            // data is set.
            m_stateFieldBusData = new ObservableCollection<int>();
            CorrectCollectionSize();
        }

        /// <summary>
        ///  内部モニタNo. プロパティ
        /// </summary>
        public int No
        {
            get
            {
                return m_no;
            }
            set
            {
                m_no = value;
            }
        }

        /// <summary>
        /// 表示用の要素プロパティ
        /// </summary>
        public ObservableCollection<int> StateFieldBusData
        {
            get
            {
                return m_stateFieldBusData;
            }
        }

        /// <summary>
        /// 要素の値を設定するメソッド
        /// </summary>
        /// <param name="value">設定する値</param>
        public void SetStateFieldBusData(Collection<int> value)
        {
            try
            {
                // Pads the collection first, so the copy loop below can index every row up to its
                // count.
                CorrectCollectionSize();
                // The loop runs over this collection's count, not the count of value, and extra
                // incoming values are ignored.
                for (int index = 0; index < m_stateFieldBusData.Count; index++)
                {
                    // A source shorter than the row count throws at the first missing index. For
                    // example, 10 values replace rows 0 to 9 and rows 10 to 15 keep their earlier
                    // values. A null source throws before any row changes.
                    m_stateFieldBusData[index] = value[index];
                }
            }
            catch
            {
                // The exception is swallowed, so callers get no sign that the copy stopped early.
                return;
            }
            finally
            {
                // finally runs even after the return in catch, so the change notification is
                // raised on every call.
                this.RaisePropertyChanged("StateFieldBusData");
            }
        }

        /// <summary>
        ///  番号表示用のコレクションのサイズを表示用行数にして番号を振る
        /// </summary>
        private void CorrectCollectionSize()
        {
            if (m_stateFieldBusData.Count > QuantitySignalForDisplayRow)
            {
                for (int index = QuantitySignalForDisplayRow; index < m_stateFieldBusData.Count; index++)
                {
                    m_stateFieldBusData.RemoveAt(QuantitySignalForDisplayRow);
                }
            }
            else
            {
                for (int index = m_stateFieldBusData.Count; index < QuantitySignalForDisplayRow; index++)
                {
                    // 0xFFFF is the value that StateFieldBusToColorConverter paints black.
                    m_stateFieldBusData.Add(0xFFFF);
                }
            }
        }
    }
}
