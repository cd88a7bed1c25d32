using System.ComponentModel;

namespace SelCommon.Enums
{
    /// <summary>
    /// Edit area type.
    /// </summary>
    public enum EditAreaSubroutine
    {
        /// <summary>
        /// Program edit area.
        /// </summary>
        [Description("Edit Area")]
        EditArea = 0,

        /// <summary>
        /// Subroutine edit area.
        /// </summary>
        [Description("Subroutine")]
        Subroutine,

        /// <summary>
        /// User defined edit area.
        /// </summary>
        [Description("UserDef")]
        UserDef,

        // 別版の綴り（010 プロパティウィンドウ/ダイアログ）
        None = EditArea,
        /// <summary>
        /// These aliases share the values of EditArea or UserDef. A switch cannot list two names
        /// for one value as cases, and ToString may return either name.
        /// </summary>
        Diagram = EditArea,
        UsrDefinedItem = UserDef,
        UserDefine = UserDef,
    }
}
