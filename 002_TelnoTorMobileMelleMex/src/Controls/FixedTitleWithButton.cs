/*
 * Builds a titled row whose action element is a Button: the grid gets a star-width title column
 * and an auto-width button column, and Clicked subscriptions go straight to that button.
 */
using System;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    class FixedTitleWithButton: FixedTitleControlWithButtonBase<Button>
    {
        protected override string TitleStyleKey => StyleKeys.FixedTitleWithButtonTitleStyle;

        /// <summary>
        /// Handlers are attached to the button held in Control at the moment of subscribing;
        /// replacing Control later leaves them on the old button.
        /// </summary>
        public override event EventHandler Clicked
        {
            add
            {
                Control.Clicked += value;
            }
            remove
            {
                Control.Clicked -= value;
            }
        }

        public override GridLength TitleColumnWidthType => GridLength.Star;
        
        protected override void AddColumns()
        {
            ColumnDefinitions.Add(new ColumnDefinition()
            { Width = SetTitleColumnWidth(IsFixedTitleWidth) });
         
            ColumnDefinitions.Add(new ColumnDefinition()
            {  Width = GridLength.Auto });
        }

        protected override void Init()
        {
            // Cleared before base.Init runs, so the flag is already false for any base
            // initialisation that reads it.
            IsFixedTitleWidth = false;
            base.Init();
        }

        protected override void CreateControl()
        {
            base.CreateControl();
            // Runs after the base version, so Control ends up holding the GetButton result.
            Control = GetButton();
        }

        /// <summary>
        /// Left empty because Control is itself the button, assigned in CreateControl.
        /// </summary>
        protected override void CreateButtonControl() { }

        protected override void SetButtonControlColumn() { }
    }
}
