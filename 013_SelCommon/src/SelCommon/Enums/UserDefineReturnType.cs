using System.ComponentModel;

namespace SelCommon.Enums
{
    /// <summary>
    /// User define edit page closed result.
    /// </summary>
    public enum ReturnUserDefDelete
    {
        /// <summary>
        /// Nothing.
        /// </summary>
        [Description("Nothing.")]
        None = 0,

        /// <summary>
        /// Delete.
        /// </summary>
        [Description("Delete.")]
        Delete,

        /// <summary>
        /// Expand and delete.
        /// </summary>
        [Description("Expand and Delete.")]
        ExpandAndDelete,

        /// <summary>
        /// Names used by the program area (part 008).
        /// </summary>
        Normal = None,
        /// <summary>
        /// These names share values: NoDeleteUserDefined and Normal are None (0), DeleteUserDefined
        /// is Delete (1), and Expand is ExpandAndDelete (2).
        /// </summary>
        NoDeleteUserDefined = None,
        DeleteUserDefined = Delete,
        Expand = ExpandAndDelete,
    }
}
