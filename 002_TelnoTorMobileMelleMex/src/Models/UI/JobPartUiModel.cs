/*
 * A display model over JobPartModel, made bindable by Fody PropertyChanged. It shows the item
 * number and description on two lines, or the billing code with its resource text when either item
 * field is null.
 */
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using System;
using PropertyChanged;
using TelnoTor.Mobile.MelleMex.Helper;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    [AddINotifyPropertyChangedInterface]
    internal class JobPartUiModel : JobPartModel
    {
        public string ItemNoAndDescr => IsBillingCode ? GetBillingCodeDescription : GetItemDescription;

        public bool IsEditable { get; set; } = true;

        public string SysConfigItemNo => sysConfigItemNo;

        /// <summary>
        /// Example: disc_amt 5 and disc_rate 10 give "10%"; disc_amt 12.5 and disc_rate 0 give
        /// "$12.50".
        /// </summary>
        public string Discount => disc_amt <= disc_rate ? $"{disc_rate}%" : $"${disc_amt:0.00#}";
        private bool IsBillingCode => item_no == null || description == null;
        private string GetItemDescription => PropertyHelper.AggregateStrings(item_no, description, Environment.NewLine);
        private string GetBillingCodeDescription => PropertyHelper.AggregateStrings(billing_code,
            Enum.TryParse(billing_code, out BillingCode bcEnum) && Enum.IsDefined(typeof(BillingCode), bcEnum)
                ? bcEnum.GetResourceText()
                : string.Empty, Environment.NewLine);
    }
}
