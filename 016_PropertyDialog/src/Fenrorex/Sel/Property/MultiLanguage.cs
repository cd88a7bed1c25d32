/*
 * Picks the UI font family once, from the current culture at construction time, and exposes it
 * read-only.
 */
using System.Globalization;



namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// アプリケーションの多言語的に配慮した指示
    /// </summary>
    internal class MultiLanguage
    {
        /// <summary>
        /// ディスプレイのフォントファミリ名
        /// </summary>
        private string m_displayFontFamily;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MultiLanguage()
        {
            // Only exact culture names match: "ja-JP" gets Meiryo UI, while "zh-CN", the neutral
            // "ja" and every other culture fall to Segoe UI. A culture change after construction
            // is not picked up.
            switch (CultureInfo.CurrentCulture.Name)
            {
                case "ja-JP":
                    // 日本語
                    this.m_displayFontFamily = "Meiryo UI";
                    break;

                case "zh-CN":
                    // 中文
                    this.m_displayFontFamily = "Segoe UI";
                    break;

                default:
                    // その他（英語想定）
                    this.m_displayFontFamily = "Segoe UI";
                    break;
            }
        }

        /// <summary>
        /// ディスプレイのフォントファミリ名
        /// </summary>
        public string DisplayFontFamily
        {
            get { return this.m_displayFontFamily; }
        }
    }
}
