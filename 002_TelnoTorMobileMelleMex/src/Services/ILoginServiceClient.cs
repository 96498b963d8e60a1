/*
 * Logs in by phone number and PIN, returning either an integer or a full technician model; a
 * separate parameterless call looks up the branch number.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface ILoginServiceClient
    {
        Task<int> CellPhoneLogin(string phoneNo, string strPin, int appVersion);

        Task<int> GetBranchNo();

        Task<TechnicianModel> TechLoginByPhone(string phoneNo, string strPin, int appVersion);
    }
}
