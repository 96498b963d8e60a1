/*
 * Sets up the page for adding a job part. After the XAML loads, it attaches a behavior to the item
 * number and description field. It also gives the price, discount and quantity entries their input
 * formatting and select-all-on-focus effects. Subclasses can override the item field setup.
 */
using TelnoTor.Mobile.MelleMex.Behaviors;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Effects;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddJobPartPage : DisableablePage
    {
        #region Controllers

        /// <summary>
        /// Placeholder text handed to the item field's behavior.
        /// </summary>
        public string ItemNoAndDescrPlaceholder => Texts.JobPartPartItemRequired;

        #endregion

        public AddJobPartPage()
        {
            // Must run first, because it assigns the named controls used below.
            InitializeComponent();

            //Set fields styles
            SetItemNoAndDescrFieldStyle();

            //Set price fields masks
            unitPrice.Control.Behaviors.Add(new TextPriceFormatEntryBehavior());
            unitPrice.Control.Effects.Add(new SelectAllOnFocusEffect());

            discountAmount.Control.Behaviors.Add(new TextPriceFormatEntryBehavior());
            discountAmount.Control.Effects.Add(new SelectAllOnFocusEffect());

            // The rate gets a percent format instead of the price format, and quantity gets only
            // the select-all effect.
            discountRate.Control.Behaviors.Add(new TextPercentFormatBehavior());
            discountRate.Control.Effects.Add(new SelectAllOnFocusEffect());
            quantity.Control.Effects.Add(new SelectAllOnFocusEffect());
        }

        /// <summary>
        /// Virtual and called from the constructor, so an override runs before a derived
        /// constructor's body.
        /// </summary>
        protected virtual void SetItemNoAndDescrFieldStyle()
        {
            itemNoAndDescrField.Behaviors.Add(new JobPartItemNoAndDescrFieldBehavior(ItemNoAndDescrPlaceholder));
        }
    }
}
