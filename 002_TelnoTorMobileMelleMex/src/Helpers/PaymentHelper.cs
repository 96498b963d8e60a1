/*
 * Translates between PaymentTypes values and the pay type strings configured in the client
 * options. Each enum member's DisplayAttribute ShortName names the PayTypeClientOption property
 * that holds its string, and a lazily built dictionary maps those strings back to members, with
 * Check as the fallback in both directions.
 */
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel.DataAnnotations;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class PaymentHelper
    {
        /// <summary>
        /// The dictionary is built once, on first use, from the client options current at that
        /// time, so later option changes do not reach the lookup. ToDictionary throws if two
        /// members resolve to the same pay type string.
        /// </summary>
        private static readonly Lazy<Dictionary<string, PaymentTypes>> Dictionary = new Lazy<Dictionary<string, PaymentTypes>>(() => Enum.GetValues(typeof(PaymentTypes))
            .Cast<PaymentTypes>()
            .ToDictionary(pt => pt.GetPayType()));

        public static PaymentTypes GetPaymentTypeByPayTypeId(string payTypeId)
        {
            // An unknown id falls back to Check rather than failing.
            return !Dictionary.Value.ContainsKey(payTypeId) ? PaymentTypes.Check : Dictionary.Value[payTypeId];
        }

        public static Models.ClientOptions.PayTypeClientOption GetDefaultPayTypes()
        {
            return new Models.ClientOptions.PayTypeClientOption
            {
                Check = Models.ClientOptions.PaymentClientOptionDefault.CheckPayType,
                ECheck = Models.ClientOptions.PaymentClientOptionDefault.ECheckPayType,
                CreditCard = Models.ClientOptions.PaymentClientOptionDefault.CreditCardPayType
            };
        }

        public static string GetPayTypeFromEnumValue(PaymentTypes value)
        {
            // A member without a DisplayAttribute gives null here, and the Check property is then
            // used below.
            DisplayAttribute attr = (DisplayAttribute)value.GetType().GetRuntimeField(value.ToString()).GetCustomAttributes(typeof(DisplayAttribute), false).SingleOrDefault();
            var prop = typeof(Models.ClientOptions.PayTypeClientOption).GetProperty(attr?.ShortName ?? "Check");

            // A ShortName that names no property gives the default check pay type instead of a
            // configured value.
            return prop != null ? prop.GetValue(Configuration.ClientOptions.PaymentTypes).ToString() : Models.ClientOptions.PaymentClientOptionDefault.CheckPayType;
        }

        public static string GetPayType(this PaymentTypes value)
        {
            return GetPayTypeFromEnumValue(value);
        }
    }
}
