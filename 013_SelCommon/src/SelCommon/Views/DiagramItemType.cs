namespace SelCommon.Views
{
    /// <summary>
    /// Diagram item type
    /// </summary>
    public enum DiagramItemType
    {
        /// <summary>
        /// Normal
        /// </summary>
        Normal,

        /// <summary>
        /// Start of IF diagram
        /// </summary>
        IfStart,

        /// <summary>
        /// End of If
        /// </summary>
        IfEnd,

        /// <summary>
        /// Start if select block
        /// </summary>
        SlStart,

        /// <summary>
        /// End of select block
        /// </summary>
        SlEnd,

        /// <summary>
        /// Start of loop
        /// </summary>
        DwStart,

        /// <summary>
        /// End of loop
        /// </summary>
        DwEnd,

        /// <summary>
        /// Exit while loop
        /// </summary>
        Leav,

        /// <summary>
        /// Continue while loop
        /// </summary>
        Iter,

        /// <summary>
        /// Start of subroutine
        /// </summary>
        SrStart,

        /// <summary>
        /// End of subroutine.
        /// </summary>
        SrEnd,

        /// <summary>
        /// Program exit
        /// </summary>
        Exit,

        /// <summary>
        /// Straight arrow
        /// </summary>
        Connector,

        /// <summary>
        /// Subroutine call
        /// </summary>
        Subroutine,

        /// <summary>
        /// User defined function
        /// </summary>
        UserDef,

        /// <summary>
        /// Name used by the program area (part 008).
        /// </summary>
        UserDefinedItemInstance = UserDef,

        /// <summary>
        /// Information only (start and end of a user definition; items without item data), used by the edit area (part 002).
        /// </summary>
        InformationItem
    }
}
