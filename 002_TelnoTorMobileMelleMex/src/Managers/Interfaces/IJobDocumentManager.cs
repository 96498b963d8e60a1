/*
 * Job documents are identified by job number and document code. They can be downloaded, or stored
 * locally from raw bytes with a change date, and later found through a pointer model.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TechPortal.Common.Enums;

namespace TelnoTor.Mobile.MelleMex.Managers.Interfaces
{
    public interface IJobDocumentManager
    {
        Task DownloadFileAndSaveLocallyAsync(int jobNo, TechDocCode docCode, DateTime changeDate);

        Task SaveFileLocallyAsync(int jobNo, string fileName, string fileExtension, byte[] data, TechDocCode docCode, DateTime changeDate);

        Task<LocallyStoredDocPointerModel> GetLocallyStoredDocModelAsync(int jobNo, TechDocCode docCode);
    }
}
