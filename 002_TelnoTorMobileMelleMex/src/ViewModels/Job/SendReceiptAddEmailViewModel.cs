/*
 * A single-field editor that takes an email address to send a job receipt to. The entry counts as
 * valid only if the base checks pass and the lowercased text matches the shared email pattern. On
 * save, the address is wrapped as a receipt entry and handed back with the "Add New Email" title.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class SendReceiptAddEmailViewModel : SingleEditorViewModel
    {
        internal const string ActionTitle = "Add New Email";

        public override string PageTitle => Resources.Texts.SendReceiptAddNewEmail;

        public override bool IsValid => base.IsValid && Helpers.EmailValidationHelper.EmailAddress.IsMatch(Text.ToLower());

        public SendReceiptAddEmailViewModel(TechJobModel job) : base(job) { }

        public SendReceiptAddEmailViewModel(TechJobModel job, string email) : base(job, email) { }

        protected override Task SaveAsync()
        {
            // The new entry is pre-selected and flagged as added on the device. Email keeps the
            // text as typed, not lowercased.
            return BackAsync(ActionTitle,
                new Models.UI.EmailForReceipt
                {
                    Email = Text,
                    IsChecked = true,
                    IsLocallyAdded = true
                });
        }
    }
}
