namespace TelnoTor.Mobile.BusinessObjects
{
    using System.Collections.Generic;

    /// <summary>
    /// Access to inventory info in the run-time database.
    /// </summary>
    public class TruckInventory 
    {
        /// <summary>
        /// Can be null when no list is assigned.
        /// </summary>
        public List<TruckItem> Items { get; set; }
    }
}
