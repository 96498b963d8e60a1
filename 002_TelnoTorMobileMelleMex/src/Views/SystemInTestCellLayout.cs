/*
 * A collapsible layout that sends a public hook, not the caller's callback, as the completion
 * callback of every animation it runs.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Views
{
    internal class SystemInTestCellLayout : AreaCollapsibleUntitledLayout
    {
		public Action<double, bool> OnCollapseLayout;

		protected override void Animate(Action<double> animation, double start, double end, Action<double, bool> finished)
		{
			// The incoming finished callback is dropped and OnCollapseLayout is passed in its
			// place, so a caller's own completion callback never reaches the base.
			base.Animate(animation, start, end, OnCollapseLayout);
		}
	}
}
