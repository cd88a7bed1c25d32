namespace SelCommon.Interfaces
{
    using Views;

    /// <summary>
    /// This interface is used for passing from toolbox to Edit.. i.e. Drag And Drop
    /// </summary>
    public interface IToolboxDrop
    {
        /// <summary>
        /// Drop processing
        /// </summary>
        /// <param name="itemType">Selected item type</param>
        void Drop(string itemType);

        /// <summary>
        /// Checking and preventing the placement when dropping.
        /// </summary>
        /// <param name="itemType">Selected item type.</param>
        /// <returns>Drop or not.</returns>
        bool CanDropFromToolBox(string itemType);

        /// <summary>
        /// Checking and preventing the placement when dropping.
        /// </summary>
        /// <param name="itemType">Selected item type.</param>
        /// <param name="extention">Extended line type</param>
        /// <returns>Drop or not.</returns>
        bool CanDropFromToolBox(string itemType, string extention);
    }
}
