/*
 * Base contract for stored models, exposing a settable integer Id that ISqlJobModel extends.
 */
namespace TelnoTor.Mobile.MelleMex.Models
{
    public interface ISqlModel
    {
        int Id { get; set; }
    }
}
