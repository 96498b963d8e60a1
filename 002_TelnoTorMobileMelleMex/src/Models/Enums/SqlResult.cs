/*
 * Outcomes of a database operation. Skip is fixed at 0 and the others follow in order.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum SqlResult
    {
        Skip = 0,
        Insert,
        Update,
        Delete,
        OperationError,
    }
}
