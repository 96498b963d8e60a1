/*
 * Wraps the remote calls for panel formats, type accounts, all formats, and creating or assigning
 * CSNO account numbers. Each method builds a query fragment of '&name=value' pairs and passes it,
 * with a service method name, to the inherited GetListFromService or GetObjectFromService. It then
 * awaits the result and returns it unchanged. The three Create methods differ only in which job,
 * customer, call-center, format, type and system values they send, and each returns an
 * AccountNumberDetail.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Services
{
    class CsNoServiceClient : TechMobileClient, ICsNoServiceClient
    {
        public async Task<List<KeyValuePair<string, string>>> GetPanelFormatDefaults(int jobNo, int siteNo, int custNo)
        {
            return await GetListFromService<KeyValuePair<string, string>>("GetPanelFormatDefaults");
        }

        public async Task<List<PanelFormatMapping>> GetPanelFormats(bool isAlarmnet)
        {
            // The bool is appended through its default ToString, so the service receives
            // '&isAlarmnet=True' or '&isAlarmnet=False'.
            return await GetListFromService<PanelFormatMapping>("GetPanelFormats", "&isAlarmnet=" + isAlarmnet);
        }

        public async Task<List<AngTypeAccount>> GetTypeAccountsForFormat()
        {
            return await GetListFromService<AngTypeAccount>("GetTypeAccountsForFormat");
        }

        public async Task<List<AngFormat>> GetAllFormats()
        {
            return await GetListFromService<AngFormat>("GetAllFormats");
        }

        public async Task<AccountNumberDetail> CreateAssignNonMonitoredLeaseCSNO(int jobNo, int custNo, string sysTypeId, string comments)
        {
            // For example, jobNo 12, custNo 7, sysTypeId A and comments x give
            // '&jobNo=12&custNo=7&sysTypeId=A&comments=x'.
            var additionalParams = $"&jobNo={jobNo}&custNo={custNo}&sysTypeId={sysTypeId}&comments={comments}";
            return await base.GetObjectFromService<AccountNumberDetail>("CreateAssignNonMonitoredLeaseCSNO", additionalParams);
        }

        public async Task<AccountNumberDetail> CreateAssignAlarmnetCSNO(int jobNo, int custNo, int callCenterId, int formatId, int typeId, string comments, string sysTypeId, string macId, string crc)
        {
            // The fragment is joined from three pieces, so the parameters go out in the order
            // jobNo, callCenterId, sysTypeId, macId, crc, formatId, typeId, comments.
            var additionalParams = $"&jobNo={jobNo}&callCenterId={callCenterId}&sysTypeId={sysTypeId}" +
                $"&macId={macId}&crc={crc}" + $"&formatId={formatId}&typeId={typeId}&comments={comments}";
            return await base.GetObjectFromService<AccountNumberDetail>("CreateAssignAlarmnetCSNO", additionalParams);
        }

        public async Task<AccountNumberDetail> CreateAssignCSNO(int jobNo, int callCenterId, string sysTypeId, int formatId, int typeId, string comments)
        {
            var additionalParams = $"&jobNo={jobNo}&callCenterId={callCenterId}&sysTypeId={sysTypeId}&formatId={formatId}&typeId={typeId}&comments={comments}";
            return await base.GetObjectFromService<AccountNumberDetail>("CreateAssignCSNO", additionalParams);
        }
    }
}
