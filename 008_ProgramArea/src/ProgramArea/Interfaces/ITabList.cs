namespace ProgramArea.Interfaces
{
    /// <summary>
    /// タブリスト用のIF
    /// </summary>
    public interface ITabList
    {
        /// <summary>
        /// プログラム番号
        /// </summary>
        string PrgNo { get; set; }

        /// <summary>
        /// タブの順番
        /// </summary>
        int TabOrder { get; set; }

        /// <summary>
        /// 選択されている状態か
        /// </summary>
        bool IsSelected { get; set; }
    }
}
