/*
 * Describes one page of the property dialog: where to navigate, the explanation to show, the
 * caption of the button that moves on, and the lowest and highest value the page accepts.
 * Everything is fixed in the constructor and exposed through get-only properties, so an instance
 * cannot change after creation and carries no change notification.
 */
namespace Fenrorex.Sel.Property.Common
{
    //==================================================
    /// <summary>
    /// ページ情報データクラス
    /// </summary>
    internal class PageData
    {
        //--------------------------------------------------
        #region メンバ

        /// <summary>ページのURI</summary>
        private System.Uri m_pageUri;
        /// <summary>説明文</summary>
        private string m_explanation;
        /// <summary>遷移ボタンのキャプション</summary>
        private string m_btNextCaption;
        /// <summary>入力する値の最大</summary>
        private double m_max;
        /// <summary>入力する値の最小</summary>
        private double m_min;
        #endregion

        //--------------------------------------------------
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pageUri">ページのURI</param>
        /// <param name="explanation">説明文</param>
        /// <param name="btNextCaption">遷移ボタンのキャプション</param>
        /// <param name="min">画面上の入力最小</param>
        /// <param name="max">画面上の入力最大</param>
        public PageData(System.Uri pageUri,
                string explanation, string btNextCaption,
                double min = 0, double max = 0)
        {
            m_pageUri = pageUri;
            m_explanation = explanation;
            m_btNextCaption = btNextCaption;
            // Min comes before max in the parameter list, and both default to 0. Neither is
            // checked, so a page built without them reports a range of 0 to 0, and a swapped pair
            // is stored as given.
            m_min = min;
            m_max = max;
        }
        #endregion

        //--------------------------------------------------
        #region プロパティ
        
        /// <summary>
        /// ページのURIプロパティ
        /// </summary>
        public System.Uri PageUri { get { return m_pageUri; } }

        /// <summary>
        /// 説明文プロパティ
        /// </summary>
        public string Explanation { get { return m_explanation; } }

        /// <summary>
        /// 遷移ボタンのキャプションプロパティ
        /// </summary>
        public string BtNextCaption { get { return m_btNextCaption; } }

        /// <summary>
        /// 入力する値の最大プロパティ
        /// </summary>
        public double Max { get { return m_max; } }
        
        /// <summary>
        /// 入力する値の最小プロパティ
        /// </summary>
        public double Min { get { return m_min; } }

        #endregion
    }
}
