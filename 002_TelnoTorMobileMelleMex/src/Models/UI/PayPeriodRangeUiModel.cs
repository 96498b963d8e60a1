/*
 * Shows a pay period as formatted "start - end" dates; the constructor sets only End, and Start
 * keeps whatever the base constructor gives it.
 */
using TelnoTor.Mobile.MelleMex.Helper;
using System;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	public class PayPeriodRangeUiModel : PayPeriodRange
	{
		public string PeriodRange => TimeHelper.FormatDateValue(Start) + " - " + TimeHelper.FormatDateValue(End);

		public PayPeriodRangeUiModel(DateTime end) : base()
		{
			End = end;
		}
	}
}
