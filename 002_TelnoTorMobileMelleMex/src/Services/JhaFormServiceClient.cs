/*
 * Fetches JHA form data from the service: equipment items, equipment item groups and task hazard
 * items changed since a date, a single form by job and sequence number, and whether that form is
 * submitted. The date-based calls send the date in TimeHelper's transfer format, while the form
 * calls send jobNo and seqNo.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    internal class JhaFormServiceClient : TechMobileClient, IJhaFormServiceClient
    {
        public Task<List<JhaFormEquipmentItemModel>> GetJhaFormChangedEquipmentItems(System.DateTime changedDate) => GetListFromService<JhaFormEquipmentItemModel>("GetJhaFormChangedEquipmentItems", "&changedDate=" + TimeHelper.ToTransferDateTimeString(changedDate));

		public Task<List<JhaFormEquipmentItemGroupModel>> GetJhaFormChangedEquipmentItemsGroups(System.DateTime changedDate) => GetListFromService<JhaFormEquipmentItemGroupModel>("GetJhaFormChangedEquipmentItemsGroups", "&changedDate=" + TimeHelper.ToTransferDateTimeString(changedDate));

		public Task<List<JhaTaskHazardItemModel>> GetJhaFormChangedTaskHazardItems(System.DateTime changedDate) => GetListFromService<JhaTaskHazardItemModel>("GetJhaFormChangedTaskHazardItems", "&changedDate=" + TimeHelper.ToTransferDateTimeString(changedDate));

		public async Task<JhaFormModel> GetJhaForm(int jobNo, int seqNo)
        {
            var form = await GetObjectFromService<JhaFormModel>("GetJhaForm", $"&jobNo={jobNo}&seqNo={seqNo}").ConfigureAwait(false);
            // A null form, or one whose IsValid is not true, is returned as received; only a valid
            // form gets LoadSerialized before returning.
            if (form?.IsValid == true)
            {
                form.LoadSerialized();
            }

            return form;
        }

        public Task<bool> JhaFormIsSubmitted(int jobNo, int seqNo) => GetObjectFromService<bool>("JhaFormIsSubmitted", $"&jobNo={jobNo}&seqNo={seqNo}");
    }
}
