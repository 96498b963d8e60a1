/*
 * Base page for job item lists; its toolbar has one actions button bound to a ShowActions command
 * on the BindingContext.
 */
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.JobParts
{
    public partial class JobItemsPage : BaseJobPage
    {
        public JobItemsPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            AddToolbarItem();
        }

        /// <summary>
        /// Virtual so that subclasses can remove or replace the actions button, because
        /// SetToolbarItems only calls this method.
        /// </summary>
        protected virtual void AddToolbarItem()
        {
            var actionsMenuItem = new ToolbarItem
            {
                Text = Texts.MainMenuConstsActions,
                Icon = ImageKeys.Actions.ThemizeImage()
            };
            // The binding path is a plain string, so renaming ShowActions is not caught when
            // compiling.
            actionsMenuItem.SetBinding(MenuItem.CommandProperty, "ShowActions");
            ToolbarItems.Add(actionsMenuItem);
        }
    }
}
