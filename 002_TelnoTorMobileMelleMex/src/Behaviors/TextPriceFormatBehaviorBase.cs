/*
 * Formats price text by stripping "$" and Texts.Space, parsing a decimal and writing it with two
 * decimals; unparsable text becomes empty.
 */
using System;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	internal class TextPriceFormatBehaviorBase<TInput> : DecimalTextFormatBehaviorBase<TInput> where TInput : Xamarin.Forms.BindableObject, ITextInput
	{
		protected override string Format(string text)
		{
			if (!decimal.TryParse(text?.Replace("$", string.Empty).Replace(Texts.Space, string.Empty), out var amount))
			{
				return string.Empty;
			}

			// Negatives clamp to zero, so "-3" gives "$0.00" where "." is the decimal separator.
			if (amount < 0)
			{
				amount = 0.00M;
			}

			return string.Format("${0:0.00}", amount);
		}
	}
}
