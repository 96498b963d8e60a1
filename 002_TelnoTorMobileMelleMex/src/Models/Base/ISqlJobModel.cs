/*
 * Adds a job number and a job employee number to the Id from ISqlModel.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Base
{
    public interface ISqlJobModel : ISqlModel
    {
        int JobNo { get; set; }

        int JobEmpNo { get; set; }
    }
}
