/*
 * Declares one asynchronous read of EquipmentLocationModel records changed since a given date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.Services
{
    internal interface IZoneServiceClient
    {
        Task<List<EquipmentLocationModel>> GetEquipmentLocationsSinceChangeDate(DateTime changedDate);
    }
}
