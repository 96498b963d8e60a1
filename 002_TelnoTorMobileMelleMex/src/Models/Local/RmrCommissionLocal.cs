/*
 * Local queue entry that wraps an RmrCommission model, with no ClearData override of its own.
 */
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued recurring-revenue commission.
    /// </summary>
    public class RmrCommissionLocal : LocallyStoredEntity
    {
        public RmrCommission Model { get; set; }
    }
}
