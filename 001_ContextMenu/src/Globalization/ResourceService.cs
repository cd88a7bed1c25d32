/*
 * Looks up a localized string by key, using Resources.Culture when it is set and the current UI
 * culture otherwise; a null or empty key returns null without a lookup.
 */
using System.Globalization;

namespace Common.Globalization
{
    /// <summary>
    /// 言語リソースの文字列取得
    /// </summary>
    public static class ResourceService
    {
        /// <summary>
        /// キーに対応する文字列を返す。キーが無い場合は null
        /// </summary>
        public static string GetString(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            return Properties.Resources.ResourceManager.GetString(key, Properties.Resources.Culture ?? CultureInfo.CurrentUICulture);
        }
    }
}
