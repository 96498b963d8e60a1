/*
 * Fetches contact lookup lists (relations, authority levels, contact types, phone types) from the
 * remote service and checks a contact PIN. Each member passes a service method name and a query
 * fragment starting with '&' to the inherited TechMobileClient helpers. The SinceChangeDate
 * variants send the date as changedDate, formatted by TimeHelper.ToTransferDateTimeString.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
	internal class ContactServiceClient : TechMobileClient, IContactServiceClient
	{
		public Task<List<ContactRelationModel>> GetRelationsSinceChangeDate(System.DateTime changedDate) => GetListFromService<ContactRelationModel>("GetRelationsSinceChangeDate", "&changedDate=" + TimeHelper.ToTransferDateTimeString(changedDate));

		public Task<List<ContactAuthorityLevelModel>> GetAuthorityLevelsSinceChangeDate(System.DateTime changedDate) => GetListFromService<ContactAuthorityLevelModel>("GetAuthorityLevelsSinceChangeDate", "&changedDate=" + TimeHelper.ToTransferDateTimeString(changedDate));

		public Task<List<ContactTypeModel>> GetContactTypes() => GetListFromService<ContactTypeModel>("GetContactTypes");

		public Task<List<ContactTypeModel>> GetContactTypesSinceChangeDate(System.DateTime changedDate) => GetListFromService<ContactTypeModel>("GetContactTypesSinceChangeDate", "&changedDate=" + TimeHelper.ToTransferDateTimeString(changedDate));

		public Task<List<PhoneTypeModel>> GetPhoneTypes() => GetListFromService<PhoneTypeModel>("GetPhoneTypes");

		public Task<List<PhoneTypeModel>> GetPhoneTypesSinceChangeDate(System.DateTime changedDate) => GetListFromService<PhoneTypeModel>("GetPhoneTypesSinceChangeDate", "&changedDate=" + TimeHelper.ToTransferDateTimeString(changedDate));

		/// <summary>
		/// Unlike the list calls, this passes a third argument of true to GetObjectFromService; pin
		/// and siteNo are interpolated into the query exactly as given.
		/// </summary>
		public Task<bool> CheckContactPin(string pin, int siteNo) => GetObjectFromService<bool>("CheckContactPin", $"&pin={pin}&siteNo={siteNo}", true);
	}
}
