namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// クラス：演算丸括弧クラス
    /// </summary>
    /// <remarks>
    /// 演算丸括弧クラス
    /// 数値リスト、演算子リストのインデックス値より、計算式の丸括弧の開始と終了を特定する
    /// $R$\n
    /// ・Ver.1.0 新規作成\n
    /// </remarks>
    internal class ArithmeticBracket
    {
        /// <summary>
        /// メンバ変数：丸括弧開始インデックス値
        /// </summary>
        private int m_startIndex;
        /// <summary>
        /// メンバ変数：丸括弧終了インデックス値
        /// </summary>
        private int m_endIndex;

        /// <summary>
        /// プロパティ：丸括弧開始インデックス値
        /// </summary>
        public int StartIndex
        {
            get { return m_startIndex; }
            // Stored as given, with no range check, so negative values or a start after EndIndex
            // are accepted.
            set { m_startIndex = value; }
        }
        /// <summary>
        /// プロパティ：丸括弧終了インデックス値
        /// </summary>
        public int EndIndex
        {
            get { return m_endIndex; }
            // Likewise unchecked against StartIndex or either list's length.
            set { m_endIndex = value; }
        }
    }
}
