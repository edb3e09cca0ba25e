namespace ZaldeVio.Contracts.PosContracts.TableLocator
{
    /// <summary>
    /// Defines an ancestor abstract class to help authors in the implementation
    /// of a Table Locator device driver. 
    /// </summary>
    /// <remarks>
    /// This class should be used by all Table Locator device drivers as an easy
    /// way to comply with the <see cref="ITableLocator"/> interface and set a base 
    /// infrastructure that is also compatible to whatever evolutions of the 
    /// framework becomes necessary to perform.
    /// </remarks>
    public abstract class TableLocatorBase : ITableLocator
    {
        /// <summary>
        /// Return attributed table number associated with a specific Tag ID
        /// </summary>
        /// <remarks>
        /// This method is intended to be called by 'Sales' application when the 
        /// POS is in "Guest Check Mode", and the clerk just touches an iButton 
        /// during a Scan (using the Tag Reader device) to obtain the attributed
        /// table number associated with that specific iButton, so that with this
        /// table number, a new guest check can be started and the corresponding
        /// guest's orders can be associated with a guest check that had its table
        /// number determined by during this operation. Also, note that there is
        /// a complementary <see cref = "StartTrackingTagId(string tagId)"/>
        /// method that should be called prior to this one when the POS is in 
        /// "Guest Check Mode" and the POS network is not ready yet to provide 
        /// the table location information.
        /// </remarks>
        /// <param name="tagId">Unique Tag ID of the Table Locator. In practice, this is
        /// the iButton ID read by the Tag Reader device used in the POS</param>
        /// <returns>Attributed table number that corresponds to the iButton being 
        /// touched by client.</returns>
        public abstract string LocateTagId(string tagId);

        /// <summary>
        /// Submits a tag id to start tracking it with the network device driver
        /// </summary>
        /// <remarks>
        /// Before a client application can successfully call
        /// <see cref = "LocateTagId(string tagId)"/> method, the
        /// device driver may require a shared resource on the POS
        /// or on the corporative network to reach to a service
        /// that will provide the actual table location.
        /// </remarks>
        /// <param name="tagId">Unique Tag ID of the Table Locator</param>
        public abstract void StartTrackingTagId(string tagId);

        /// <summary>
        /// Releases only internal resources or on the POS network at the specific
        /// <param name="tagId"></param> that the corporative network is not needed
        /// anymore in the locating process
        /// </summary>
        /// <param name="tagId">The tag id being tracked to be removed</param>
        /// <remarks>
        /// Device drivers that implement this interface should take a neutral position.
        /// If the device driver doesn't need to be explicitly initialized, this method
        /// should have empty content.
        /// </remarks>
        public abstract void StopTrackingTagId(string tagId);
    }
}
