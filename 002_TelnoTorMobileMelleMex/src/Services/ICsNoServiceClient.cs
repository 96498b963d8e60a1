/*
 * Internal client that creates CSNO account numbers and assigns them to jobs, and looks up
 * formats, panel format defaults and mappings, and type accounts.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Services
{
   internal interface ICsNoServiceClient
   {
        /// <summary>
        /// The Alarmnet variant also takes a customer number, MAC id and CRC, besides call center,
        /// format, type and comments.
        /// </summary>
        Task<AccountNumberDetail> CreateAssignAlarmnetCSNO(int jobNo, int custNo, int callCenterId, int formatId, int typeId, string comments, string sysTypeId, string macId, string crc);
        Task<AccountNumberDetail> CreateAssignCSNO(int jobNo, int callCenterId, string sysTypeId, int formatId, int typeId, string comments);
        /// <summary>
        /// The non-monitored lease variant takes no call center, format or type ids.
        /// </summary>
        Task<AccountNumberDetail> CreateAssignNonMonitoredLeaseCSNO(int jobNo, int custNo, string sysTypeId, string comments);
        Task<List<AngFormat>> GetAllFormats();
        Task<List<KeyValuePair<string, string>>> GetPanelFormatDefaults(int jobNo, int siteNo, int custNo);
        Task<List<PanelFormatMapping>> GetPanelFormats(bool isAlarmnet);
        Task<List<AngTypeAccount>> GetTypeAccountsForFormat();
   }
}
