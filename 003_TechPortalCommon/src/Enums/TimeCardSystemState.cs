/*
 * States of the time card system, as held on a Technician.
 */
namespace TechPortal.Common.Enums
{
    public enum TimeCardSystemState
    {
        NotAvailable = 0,

        Available = 1,

        SubContractorMode = 2
    }
}
