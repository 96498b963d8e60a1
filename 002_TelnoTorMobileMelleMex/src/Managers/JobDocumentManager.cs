/*
 * Stores job documents on the device and keeps one SQLite pointer row per job and document code,
 * naming the saved file and its change date. Downloads fetch a file through the job document
 * service and then use the same save path as documents created on the device. A save deletes the
 * file an existing pointer names, writes the new bytes, and updates or creates the pointer.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;
using TechPortal.Common.Enums;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class JobDocumentManager : IJobDocumentManager
    {
        private readonly IJobDocumentService _jobDocumentService;
        private readonly SQLiteClient _localStorage;

        public JobDocumentManager(IJobDocumentService jobDocumentService, SQLiteClient sqliteClient)
        {
            _jobDocumentService = jobDocumentService;
            _localStorage = sqliteClient;
        }

        public async Task DownloadFileAndSaveLocallyAsync(int jobNo, TechDocCode docCode, DateTime changeDate)
        {
            var container = await _jobDocumentService.DownloadFile(jobNo, docCode).ConfigureAwait(false);
            // A missing container or empty bytes leaves the local file and pointer untouched, so
            // the stored change date stays older and a later sync tries again.
            if (container == null || container.FileBytes == null || container.FileBytes.Length == 0)
            {
                return;
            }

            await SaveFileLocallyAsync(jobNo, container.FileName, container.FileExtension, container.FileBytes, docCode, changeDate).ConfigureAwait(false);
        }

        public async Task<LocallyStoredDocPointerModel> GetLocallyStoredDocModelAsync(int jobNo, TechDocCode docCode)
        {
            return await _localStorage.GetDocPointerModelAsync(jobNo, docCode).ConfigureAwait(false);
        }

        public async Task SaveFileLocallyAsync(int jobNo, string fileName, string fileExtension, byte[] data, TechDocCode docCode, DateTime changeDate)
        {
            LocallyStoredDocPointerModel docModel = await _localStorage.GetDocPointerModelAsync(jobNo, docCode).ConfigureAwait(false);

            // clean up older file
            if (docModel != null && !string.IsNullOrWhiteSpace(docModel.FileName))
            {
                FileHelper.DeleteFile(docModel.FileName);

                docModel.FileName = fileName;
                docModel.FileExtension = fileExtension;
                docModel.ChangeDate = changeDate;
            }
            else
            {
                docModel = CreateLocallyStoredDocPointerModel(jobNo, fileName, fileExtension, docCode, changeDate);
            }

            // The file is written before the pointer is saved, so a pointer is stored only after
            // its file has been written.
            await FileHelper.SaveUploadedFileAsync(data, fileName).ConfigureAwait(false);
            await _localStorage.SaveAsync(docModel).ConfigureAwait(false);
        }

        private LocallyStoredDocPointerModel CreateLocallyStoredDocPointerModel(int jobNo, string fileName, string fileExtension, TechDocCode docCode, DateTime changeDate)
        {
            return new LocallyStoredDocPointerModel
            {
                JobNo = jobNo,
                FileName = fileName,
                FileExtension = fileExtension,
                FileType = docCode,
                ChangeDate = changeDate
            };
        }
    }
}
