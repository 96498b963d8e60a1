/*
 * Pre-fills the add-contact form with an existing contact and, on save, turns the edited form into
 * a set of kept, deleted and inserted phones. The constructor stores the contact and copies its
 * fields into the form. GetLocalData copies them again on the main thread once the base load has
 * finished. The save command is enabled on its first can-execute check whatever the validation
 * state. GetContact takes the contact the base builds and puts back the stored identifiers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
	internal class EditContactViewModel : AddContactViewModel
	{
		#region Private fields

		private ContactModel _contact;

		#endregion

		#region Properties

		/// <inheritdoc />
		public override string Title { get; } = Texts.EditContactTitle;

		/// <summary>
		///     Contact to edit
		/// </summary>
		public ContactModel Contact
		{
			get => _contact;
			private set
			{
				if (Equals(_contact, value))
				{
					return;
				}

				_contact = value;
				NotifyPropertyChanged();
			}
		}

		#endregion

		#region Constructors

		/// <inheritdoc />
		public EditContactViewModel(TechJobModel job, ContactModel contact) : base(job)
		{
			Contact = contact;
			SetContactValues();
		}

		#endregion

		#region private methods

		/// <summary>
		///     Sets values to page fields from Contact
		/// </summary>
		private void SetContactValues()
		{
			if (Contact == null)
			{
				return;
			}

			FirstName = Contact.FirstName;
			LastName = Contact.LastName;
			ContactType = Contact.ContactType;

			PIN = Contact.Pin;
			AuthorityLevel = Contact.AuthorityLevel;
			Relationship = Contact.Relationship;

			// The phone with the lowest Seqno fills the main phone fields, and the rest go to
			// AdditionalPhones in Seqno order.
			var firstPhone = Contact.PhoneNumbers?
				.OrderBy(p => p.Seqno)
				.FirstOrDefault();
			// The contact holds phone type codes; the pickers list the types' descriptions.
			string PhoneTypeDescription(string code) =>
				PhoneTypes?.FirstOrDefault(t => t.phonetype_id?.Trim() == code?.Trim())?.descr ?? code;
			FirstPhone = firstPhone?.Phone;
			FirstPhoneType = PhoneTypeDescription(firstPhone?.PhoneType);
			// -1 marks that the contact has no stored phone to fill the main slot.
			firstPhoneSeqNo = firstPhone?.Seqno ?? -1;

			var addPhones = Contact.PhoneNumbers?
				.OrderBy(p => p.Seqno)
				.Skip(1)
				.Select(p => new PhoneInfoModel { Phone = p.Phone, PhoneType = PhoneTypeDescription(p.PhoneType), Seqno = p.Seqno })
				.ToList() ?? new List<PhoneInfoModel>();

			// The list is rebuilt only when the count differs or some new entry has no match in
			// the current list under !=.
			if (addPhones.Count != AdditionalPhones.Count || addPhones.Any(a => AdditionalPhones.All(b => b != a)))
			{
				AdditionalPhones.Clear();

				for (int i = 0; i < addPhones.Count; i++)
				{
					// Each entry is copied into a PhoneInfoMobileModel unless it already is one.
					var info = addPhones[i] as PhoneInfoMobileModel ?? new PhoneInfoMobileModel
					{
						Phone = addPhones[i].Phone,
						PhoneType = addPhones[i].PhoneType,
						Seqno = addPhones[i].Seqno
					};

					// A single additional phone gets no number. With three phones they are
					// numbered 1, 2 and 3.
					info.Sequence = i == 0 && addPhones.Count == 1 ? (int?) null : i + 1;
					info.IsNotLast = i < addPhones.Count;
				
					AdditionalPhones.Add(info);
				}
				OnAdditionalPhonesChanged();
			}
		}
		

		#endregion

		#region Initializations

		/// <inheritdoc />
		protected override void Init()
		{
			base.Init();

			// The first CanExecute call returns true regardless. Every later call depends only on
			// CanSubmitContact.
			var isInitial = true;
			SaveContactCommand = GetThrottledCommand
			(
				() => OnSaveContact(),
				() =>
				{
					var canSave = CanSubmitContact || isInitial;
					isInitial = false;
					return canSave;
				}
			);
		}
		
		#endregion

		#region Methods

		/// <inheritdoc />
		protected override bool IsPinToCheck => PIN != Contact?.Pin;

		/// <inheritdoc />
		protected override async Task GetLocalData(params object[] arg)
		{
			await base.GetLocalData(arg).ContinueWith(t =>
			{
				// ContinueWith has no options here, so the form is refilled even if the base load
				// faulted.
				InvokeOnMainThread(SetContactValues);
			});
		}

		/// <inheritdoc />
		protected override ContactLocal GetContact(string contactType, string relation, string authority)
		{
			var contactEdited = base.GetContact(contactType, relation, authority);
			var contact = Contact;

			// Copies the existing contact's identifiers onto the contact built from the form
			// fields.
			contactEdited.Id = contact.Id;
			contactEdited.ContactNo = contact.ContactNo;
			contactEdited.ContactLinkNo = contact.CtacLinkNo;
			
			//Sign On non existed page && new contact
			if (contactEdited.InsertedPhones.Any() && !contactEdited.Phones.Any())
			{
				contactEdited.Phones = contactEdited.InsertedPhones;
			}

			// Stored phones with a non-negative Seqno that no form phone shares count as deleted.
			// Example: stored Seqnos 1 and 2, form phones 1 and -1, so phone 2 is deleted.
			var deletedPhones = 
				contact.PhoneNumbers?
				.Where(pa => pa.Seqno >= 0 && contactEdited.Phones.All(pb => pa.Seqno != pb.Seqno))
				.Select(p => new PhoneInfoModel 
					{
						Phone = p.Phone, 
						PhoneType = p.PhoneType,
						Seqno = p.Seqno
					})
				.ToList() ?? new List<PhoneInfoModel>();

			// A negative Seqno, such as the -1 given to a new main phone, marks a phone as
			// inserted.
			var insertedPhones = contactEdited.Phones.Where(p => p.Seqno < 0).ToList();

			// Phones is left holding only the phones in neither the inserted nor the deleted list.
			contactEdited.Phones = contactEdited.Phones.Where(p => insertedPhones.All(pi => p != pi) && deletedPhones.All(pd => p != pd)).ToList();

			contactEdited.DeletedPhones = deletedPhones;
			contactEdited.InsertedPhones = insertedPhones;

			return contactEdited;
		}

		#endregion

	}
}
