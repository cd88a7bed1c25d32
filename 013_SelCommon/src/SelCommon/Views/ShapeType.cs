namespace SelCommon.Views
{
    /// <summary>
    /// Shape kind
    /// </summary>
    public enum DiagramShapeType
    {
        /// <summary>
        /// Normal figure
        /// </summary>
        Normal,
        /// <summary>
        /// Branch figure
        /// </summary>
        Select,
        /// <summary>
        /// Begin of loop
        /// </summary>
        DwStart,
        /// <summary>
        /// End of loop
        /// </summary>
        DwEnd,
    }
}
