/*
 * Shows a popup with a title, a text entry and two labelled buttons, and reports the entered text
 * back to the caller. The constructor binds a throttled command to SendResponse, which passes the
 * command's bool and the entry text to the caller's action, then closes the popup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Modal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryPopUpPage
    {
        readonly Action<bool, string> _returnAction;
        ICommand actionCommand;

        public EntryPopUpPage()
        {
            InitializeComponent();
        }

        public EntryPopUpPage(string titleText, string entryPlaceholder, string submitButtonText, string cancelButtonText, Action<bool, string> returnAction)
        {
            InitializeComponent();

            title.Text = titleText;
            entry.Placeholder = entryPlaceholder;
            okButton.Text = submitButtonText;
            cancelButton.Text = cancelButtonText;

            _returnAction = returnAction;

            // The command is obtained from App.CurrentViewModel, so a current view model must
            // exist when this constructor runs.
            ActionCommand = App.CurrentViewModel.GetThrottledCommand<bool>
                           (async (response) => await SendResponse(response));
        }

        public ICommand ActionCommand
        {
            get => actionCommand;
            set
            {
                if (Equals(actionCommand, value))
                {
                    return;
                }

                actionCommand = value;
                OnPropertyChanged(nameof(ActionCommand));
            }
        }

        async Task SendResponse(bool response)
        {
            // With the parameterless constructor no action is set, so nothing is reported.
            _returnAction?.Invoke(response, entry.Text);

            // Removal is only attempted while this page is still on the popup stack.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
        }
    }
}
