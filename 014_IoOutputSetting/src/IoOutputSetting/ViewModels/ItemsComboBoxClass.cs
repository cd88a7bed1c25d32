namespace IoOutputSetting.ViewModels
{
  /// <summary>
  /// コンボボックス用クラス
  /// </summary>
  public class ItemsComboBoxClass
  {
    #region "Public Property"

    /// <summary>
    /// コンボボックス用文字列
    /// </summary>
    public string Value { get; set; }

    #endregion

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ItemsComboBoxClass()
    {
    }

  }
}
