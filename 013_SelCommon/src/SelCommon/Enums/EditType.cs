using System.ComponentModel;

namespace SelCommon.Enums
{
    /// <summary>
    /// Edit type.
    /// </summary>
    public enum EditType
    {
        /// <summary>
        /// Program edit.
        /// </summary>
        [Description("mode is edit program.")]
        Program = 0,

        /// <summary>
        /// User Definition edit.
        /// </summary>
        [Description("mode is edit user defined function.")]
        UserDefinition
    }
}
