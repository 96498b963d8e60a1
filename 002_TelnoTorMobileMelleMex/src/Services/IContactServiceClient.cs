/*
 * Internal client for contact data: checks a contact PIN against a site number and fetches
 * authority levels, contact types, phone types and relations. Contact and phone types come both as
 * full lists and as changes since a date. Authority levels and relations come only as changes
 * since a date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    internal interface IContactServiceClient
    {
        Task<bool> CheckContactPin(string pin, int siteNo);

        Task<List<ContactAuthorityLevelModel>> GetAuthorityLevelsSinceChangeDate(DateTime changedDate);

        Task<List<ContactTypeModel>> GetContactTypes();

        Task<List<ContactTypeModel>> GetContactTypesSinceChangeDate(DateTime changedDate);

        Task<List<PhoneTypeModel>> GetPhoneTypes();

        Task<List<PhoneTypeModel>> GetPhoneTypesSinceChangeDate(DateTime changedDate);

        Task<List<ContactRelationModel>> GetRelationsSinceChangeDate(DateTime changedDate);
    }
}
