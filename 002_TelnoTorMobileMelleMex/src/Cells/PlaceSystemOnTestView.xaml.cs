/*
 * Handles taps on a system row in the place-on-test list. A row flagged IsOos shows an alert with
 * its OosText as the title and its TpmOptions as the body; any other row flips its checkbox and
 * notifies the parent view model.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;
using TelnoTor.Mobile.MelleMex.Cells.Base;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Tests;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceSystemOnTestView : ParentContextView
    {
        public PlaceSystemOnTestView()
        {
            InitializeComponent();
        }

        protected override void OnTapped()
        {
            base.OnTapped();
            // If the binding context is not a SystemDetailUiModel, item is null and the tap takes
            // the checkbox branch.
            var item = BindingContext as SystemDetailUiModel;
            if (item?.IsOos == true)
            {
                StringBuilder sb = new StringBuilder();
                if (string.IsNullOrWhiteSpace(item.TpmOptions))
                {
                    sb.AppendLine(Texts.SystemDetailNoOptions);
                }
                else
                {
                    // TpmOptions holds a JSON array of strings, so ["A","B"] gives the alert lines
                    // "A" and "B".
                    var options = JsonConvert.DeserializeObject<List<string>>(item.TpmOptions);
                    foreach (var option in options)
                    {
                        sb.AppendLine(option);
                    }
                }
                PopupService.ShowAlert(item.OosText, sb.ToString());
            }
            else
            {
                // The toggle runs before the parent is notified, so the notification follows the
                // changed state.
                checkboxField.IsToggled = !checkboxField.IsToggled;
                if (ParentBindingContext is PlaceOnTestSystemsViewModel parent)
                {
                    parent.NotifyCheckedChanged();
                }
            }
        }
    }
}
