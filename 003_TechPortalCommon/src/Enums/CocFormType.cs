/*
 * Kinds of completion form; CocForm and SUB602 are aliases that share the values of the first two
 * members.
 */
namespace TechPortal.Common.Enums
{
    public enum CocFormType
    {
        CertificateOfCompletion = 0,

        WorkOrderSummary = 1,

        CocForm = CertificateOfCompletion,

        SUB602 = WorkOrderSummary
    }
}
