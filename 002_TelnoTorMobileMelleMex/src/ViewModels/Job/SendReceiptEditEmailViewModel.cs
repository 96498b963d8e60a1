using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    /// <summary>
    /// Edits the address of one receipt e-mail in place; the receipt page refreshes its list when
    /// this page closes.
    /// </summary>
    internal class SendReceiptEditEmailViewModel : SendReceiptAddEmailViewModel
    {
        internal new const string ActionTitle = "Edit Email";

        private readonly EmailForReceipt _email;

        public override string PageTitle => Resources.Texts.SendReceiptTitle;

        public SendReceiptEditEmailViewModel(TechJobModel job, EmailForReceipt email) : base(job, email?.Email)
        {
            _email = email;
        }

        protected override Task SaveAsync()
        {
            _email.Email = Text;

            return BackAsync(ActionTitle, _email);
        }
    }
}
