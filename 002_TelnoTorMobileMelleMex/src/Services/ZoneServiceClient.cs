/*
 * Client for the zone service that fetches equipment locations changed since a given date.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.Helper;

namespace TelnoTor.Mobile.MelleMex.Services
{
    class ZoneServiceClient : TechMobileClient, IZoneServiceClient
    {
        public async Task<List<EquipmentLocationModel>> GetEquipmentLocationsSinceChangeDate(DateTime changedDate)
        {
            // Built as an "&changedDate=" fragment and passed as the parameters of the list call;
            // failures yield an empty list.
            string changedDateParam = "&changedDate=" + TimeHelper.ToTransferDateTimeString(changedDate);
            return await GetListFromService<EquipmentLocationModel>("GetEquipmentLocationsSinceChangeDate", changedDateParam );
        }
    }
}
