namespace Ribbon.Models
{
    /// <summary>
    /// This is a class that StB version management.
    /// 放置用途：リボンの[ヘルプ]-[バージョン情報]でDLL、EXEのバージョンを表示するために使用。
    /// </summary>
    internal class SelAssemblyVersion
    {
        internal string AssemblyName { get; set; }
        internal string AssemblyVersion { get; set; }

        /// <summary>
        /// Both values are stored as given. The version is already formatted text, such as
        /// "V.1.2.3.4".
        /// </summary>
        internal SelAssemblyVersion(string asmName, string asmVersion)
        {
            AssemblyName = asmName;
            AssemblyVersion = asmVersion;
        }
    }
}
