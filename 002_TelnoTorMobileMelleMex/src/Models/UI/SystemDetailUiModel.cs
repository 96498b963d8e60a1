/*
 * A bindable, checkable system entry whose Title, "CsNo - Description", doubles as ToString for
 * list display. It also flags systems that are TPM or have no CsNo.
 */
using Xamarin.Forms;
using TechPortal.Common.Models;
using TelnoTor.Mobile.MelleMex.Resources;
using PropertyChanged;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    [AddINotifyPropertyChangedInterface]
    public class SystemDetailUiModel : SystemDetailItem
    {
        public bool Checked { get; set; }
        public string Title => CsNo + " - " + Description;

        public override string ToString()
        {
            return Title;
        }

        /// <summary>
        /// Anything but true, including null, counts as not TPM.
        /// </summary>
        public bool IsSystemTpm => IsTpm == true;
        public bool IsOos => IsSystemTpm || string.IsNullOrWhiteSpace(CsNo);
        /// <summary>
        /// The TPM text wins over the non-monitored text when both conditions hold.
        /// </summary>
        public string OosText => IsOos ? IsSystemTpm ? Texts.SystemDetailTpm : Texts.NonMonitored : string.Empty;
    }
}
