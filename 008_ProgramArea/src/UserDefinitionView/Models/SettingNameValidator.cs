using ProgramArea.Models;

namespace UserDefinitionView.Models
{
    /// <summary>
    /// Enumeration that indicates the error occurred in setting name.
    /// </summary>
    enum SettingNameErrors
    {
        /// <summary>
        /// No error occurred.
        /// </summary>
        OK,

        /// <summary>
        /// Setting name is empty. This is the error.
        /// </summary>
        Empty,

        /// <summary>
        /// This name is too long. 
        /// </summary>
        OverBytes,

        /// <summary>
        /// This setting name is duplicated with others already existing. 
        /// </summary>
        Duplication,
    }
}
