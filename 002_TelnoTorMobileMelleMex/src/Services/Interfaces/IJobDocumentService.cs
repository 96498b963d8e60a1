/*
 * Declares one asynchronous download of a job's document, chosen by TechDocCode, as a
 * FileTransferContainer.
 */
using System.Threading.Tasks;
using TechPortal.Common.Enums;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Services.Interfaces
{
    public interface IJobDocumentService
    {
        Task<FileTransferContainer> DownloadFile(int jobNo, TechDocCode docCode);
    }
}
