/*
 * Downloads the latest document of a given code for a job from the JobDocument service as a file
 * transfer container.
 */
using TechPortal.Common.Enums;
using TechPortal.Common.Models;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class JobDocumentService : TechMobileClient, IJobDocumentService
    {
        protected override string ApiUrl => @"api/JobDocument.svc/";

        public async Task<FileTransferContainer> DownloadFile(int jobNo, TechDocCode docCode)
        {
            // docCode is written into the query by its enum member name; ConfigureAwait(false)
            // lets the continuation run off the captured context.
            return await GetObjectFromServiceWithCatchExceptionAsync<FileTransferContainer>(
                    "GetLatestJobDocument", $"&jobNo={jobNo}&docCode={docCode}")
                .ConfigureAwait(false);
        }
    }
}
