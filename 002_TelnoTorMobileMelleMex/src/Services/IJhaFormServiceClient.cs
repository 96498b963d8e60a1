/*
 * Internal client for JHA forms. It fetches a form by job and sequence number, checks whether that
 * form was submitted, and gets equipment items, their groups and task hazard items changed since a
 * date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    internal interface IJhaFormServiceClient
    {
        Task<JhaFormModel> GetJhaForm(int jobNo, int seqNo);

        Task<List<JhaFormEquipmentItemModel>> GetJhaFormChangedEquipmentItems(DateTime changedDate);

        Task<List<JhaFormEquipmentItemGroupModel>> GetJhaFormChangedEquipmentItemsGroups(DateTime changedDate);

        Task<List<JhaTaskHazardItemModel>> GetJhaFormChangedTaskHazardItems(DateTime changedDate);

        Task<bool> JhaFormIsSubmitted(int jobNo, int seqNo);
    }
}
