namespace Fenrorex.Sel.Property.Behavior
{
	/// <summary>
	/// Xamlのキーとフォーカスが外れた時のコンバートをするデリゲートイベント
	/// </summary>
	/// <returns>値文字列</returns>
	internal delegate string XamlNummericEditorLostFocus();
}
