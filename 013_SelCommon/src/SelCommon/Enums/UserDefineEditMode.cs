using System.ComponentModel;

namespace SelCommon.Enums
{
    /// <summary>
    /// User edit mode.
    /// </summary>
    public enum UserDefineEditMode
    {
        /// <summary>
        /// Create new.
        /// </summary>
        [Description("Create, Edit untitled SEL program")]
        Create = 0,

        /// <summary>
        /// From selecting existing user defined.
        /// </summary>
        [Description("Edit, Edit selected user define")]
        Edit,

        /// <summary>
        /// From property dialog, open user define edit page.
        /// </summary>
        [Description("PropertyEdit, Edit user define from property editor.")]
        PropertyEdit,

        /// <summary>
        /// Not editing a user definition.
        /// </summary>
        [Description("None, not editing a user definition")]
        None,

        /// <summary>
        /// A library definition that is fixed (edit area's item menu, part 002).
        /// </summary>
        LibraryDefinitionFixed,

        /// <summary>
        /// Names used by the program area's user-definition screen (part 008).
        /// </summary>
        EditUserDefinition = Create,
        /// <summary>
        /// UserDepend is the same value as Edit (1), and EditUserDefinition the same as Create (0),
        /// so a check against one name also matches the other. LibraryDefinitionFixed takes 4,
        /// after None (3).
        /// </summary>
        UserDepend = Edit
    }
}
