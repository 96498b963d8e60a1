/*
 * Rebuilds the phone rows inside layout1 whenever the binding context changes, with one row per
 * comma-separated number of an AssignedEmployeeModel. Rows are tracked in a list, so each rebuild
 * removes only the rows it added earlier.
 */
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    public partial class OtherAssigneeView
    {
        /// <summary>
        /// Holds the rows added by AddPhone, so AddPhones can remove exactly these from layout1
        /// before adding new ones.
        /// </summary>
        private readonly List<Controls.FixedTitleWithLabelAndPhone> _phoneRows = new List<Controls.FixedTitleWithLabelAndPhone>();

        public OtherAssigneeView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            AddPhones();
        }

        private void AddPhones()
        {
            // Removing old rows first stops rows from a previous context piling up when the view
            // gets a new context.
            foreach (var row in _phoneRows)
            {
                layout1.Children.Remove(row);
            }
            _phoneRows.Clear();
            if (!(BindingContext is AssignedEmployeeModel contact))
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(contact.PhoneNo))
            {
                // With no number, no phone rows are added and lastName loses its underline.
                lastName.IsUnderlined = false;
                return;
            }
            if (contact.PhoneNo.Contains(","))
            {
                var phones = contact.PhoneNo.Split(',');
                for (int phoneNo = 0; phoneNo < phones.Length; phoneNo++)
                {
                    // Every row but the last is underlined, so "1,2,3" underlines the rows for "1"
                    // and "2" only. Parts are passed as split, with no trimming or skipping of
                    // empty parts.
                    AddPhone(phones[phoneNo], phoneNo != phones.Length - 1);
                }
            }
            else
            {
                AddPhone(contact.PhoneNo, false);
            }
        }

        private void AddPhone(string phoneNo, bool underlined)
        {
            var row = new Controls.FixedTitleWithLabelAndPhone
            {
                Title = Texts.PhoneNo,
                Text = phoneNo,
                IsUnderlined = underlined,
                PhoneNumber = phoneNo
            };
            _phoneRows.Add(row);
            layout1.Children.Add(row);
        }
    }
}
