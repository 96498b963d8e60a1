/*
 * Wraps the technician login endpoints. Each method names a service action and hands its query
 * text to the inherited GetObjectFromService, which returns the typed result. Both login calls
 * also send the device's GuidString, MachineOs and DevicePhone in a separate "?"-prefixed
 * argument.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class LoginServiceClient : TechMobileClient, ILoginServiceClient
    {
        /// <summary>
        /// A null phone number or PIN becomes an empty string before Uri.EscapeDataString escapes
        /// it, so a PIN such as "12&amp;4" cannot split into an extra query parameter.
        /// </summary>
        public Task<TechnicianModel> TechLoginByPhone(string phoneNo, string strPin, int appVersion) =>
            GetObjectFromService<TechnicianModel>("TechLoginByPhone", $"&phoneNo={Uri.EscapeDataString(phoneNo ?? string.Empty)}&strPin={Uri.EscapeDataString(strPin ?? string.Empty)}&appVersion={appVersion}", null,
                "?guidString=" + GuidString + "&MachineOS=" + MachineOs + "&devicePhone=" + DevicePhone);

        public Task<int> CellPhoneLogin(string phoneNo, string strPin, int appVersion) =>
            GetObjectFromService<int>("CellPhoneLogin", 
                string.Format("&phoneNo={0}&strPin={1}&appVersion={2}", Uri.EscapeDataString(phoneNo ?? string.Empty), Uri.EscapeDataString(strPin ?? string.Empty), appVersion), -1,
                "?guidString=" + GuidString + "&MachineOS=" + MachineOs + "&devicePhone=" + DevicePhone);

        public async Task<int> GetBranchNo() =>
            await GetObjectFromService<int>("GetEmployeeBranch");
    }
}
