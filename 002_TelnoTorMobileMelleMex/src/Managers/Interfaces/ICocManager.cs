/*
 * Asynchronous operations on COC forms, keyed by job number. It covers syncing one or many forms,
 * storing a document with a pointer model to find it locally, loading and reading forms per job,
 * and sending, resending or reading the SQL form model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Managers.Interfaces
{
    public interface ICocManager
    {
        Task SyncCocDocumentAsync(CocForm cocForm);

        Task SyncCocDocumentsAsync(List<CocForm> cocForms);

        /// <summary>
        /// The content arrives as raw bytes, with the file name and extension passed as separate
        /// strings.
        /// </summary>
        Task SaveCocDocAsync(int jobNo, string fileName, string fileExtension, byte[] data);

        Task<LocallyStoredDocPointerModel> GetCocDocPointerModelAsync(int jobNo);

        Task LoadCocFormsForJobsAsync(List<int> jobIds);

        Task<CocForm> GetCocForJobAsync(int jobNo);

        Task<List<CocForm>> GetCocFormListByJobIdsListAsync(List<int> jobIds);

        Task SendCocAsync(CocFormSqlModel cocForm);

        Task ResendCocAsync(CocFormSqlModel cocForm);

        Task<CocFormSqlModel> GetCocFromDbAsync(int jobNo);

        Task<bool> DoesJobHaveCocFormAsync(int jobNo);
    }
}
