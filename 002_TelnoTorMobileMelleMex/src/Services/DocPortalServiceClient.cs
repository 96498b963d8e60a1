/*
 * Fetches the document portal address from the DocPortal service and unwraps it from the
 * ApiResponse envelope.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class DocPortalServiceClient : TechMobileClient, IDocPortalServiceClient
    {
        protected override string ApiUrl => "api/DocPortal.svc/";

        public async Task<string> GetDocPortalUrlAsync()
        {
            var result =
                await GetObjectFromService<ApiResponse<string>>("GetDocPortalUrl", string.Empty);

            // An empty string signals failure: it is returned when the response is null or
            // IsSuccess is not true.
            return result?.IsSuccess == true ? result.Result : string.Empty;
        }
    }
}
