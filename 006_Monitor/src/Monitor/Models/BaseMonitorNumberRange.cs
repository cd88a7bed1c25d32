using System.Collections.Generic;

namespace Monitor.Models
{
    /// <summary>
    /// 監視対象の番号帯を定義するクラス
    /// </summary>
    public class MonitorNumberRange
    {
        /// <summary>
        /// プログラム番号
        /// </summary>
        public int ProgramNo { get; private set; }
        /// <summary>
        /// 番号帯の最小値
        /// </summary>
        public int MinNo { get; private set; }
        /// <summary>
        /// 番号帯の最大値
        /// </summary>
        public int MaxNo { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="minNo">番号帯の最小値</param>
        /// <param name="maxNo">番号帯の最大値</param>
        public MonitorNumberRange(int programNo, int minNo, int maxNo)
        {
            // A range cannot change after construction. MonitorNumberRangeComparer compares all
            // three fields.
            ProgramNo = programNo;
            MinNo = minNo;
            MaxNo = maxNo;
        }

        /// <summary>
        /// MonitorNumberRange用のComparer
        /// </summary>
        public class MonitorNumberRangeComparer : IEqualityComparer<MonitorNumberRange>
        {
            /// <summary>
            /// 指定したオブジェクトが等しいかどうかを判断します
            /// </summary>
            /// <param name="x">比較するオブジェクト1</param>
            /// <param name="y">比較するオブジェクト2</param>
            /// <returns></returns>
            public bool Equals(MonitorNumberRange x, MonitorNumberRange y)
            {
                // Two ranges are equal only when ProgramNo, MinNo and MaxNo all match.
                return x.ProgramNo == y.ProgramNo && x.MinNo == y.MinNo && x.MaxNo == y.MaxNo;
            }
            /// <summary>
            /// 指定したオブジェクトのハッシュ値を取得します
            /// </summary>
            /// <param name="obj">オブジェクト</param>
            /// <returns></returns>
            public int GetHashCode(MonitorNumberRange obj)
            {
                if (obj == null) return 0;

                // Every non-null range hashes to 1, so hash-based collections decide by Equals
                // alone. SequenceEqual uses only Equals.
                return 1;
            }
        }
    }
}
