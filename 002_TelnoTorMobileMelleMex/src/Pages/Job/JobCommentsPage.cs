namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    using TelnoTor.Mobile.MelleMex.Extensions;
    using TelnoTor.Mobile.MelleMex.Models.Constants;
    using TelnoTor.Mobile.MelleMex.Resources;
    using Xamarin.Forms;

    internal class JobCommentsPage : OtherJobCommentsPage
    {
        /// <inheritdoc />
        public JobCommentsPage()
            : base()
        {

        }

        protected override void SetToolbarItems()
        {
            // The base toolbar items are added first, so the add button comes after them.
            base.SetToolbarItems();

            var addButton = new ToolbarItem
            {
                Text = Texts.ButtonAdd,
                IconImageSource = ThemeImageExtension.ThemizeImage("ic_add"),
                CommandParameter = ActionTitleConsts.AddComment
            };

            // The command is bound by name, so it resolves against the page's binding context at
            // runtime; the parameter tells that command which action to open.
            addButton.SetBinding(MenuItem.CommandProperty, nameof(GoToActionCommand));
            this.ToolbarItems.Add(addButton);
        }
    }
}
