/*
 * Builds the CoC form web address from the job number and employee number. On iOS, the constructor
 * opens that address in the system browser straight away.
 */
using System;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
	internal class CocFormWebViewModel : JobStateBaseViewModel
	{
		public CocFormWebViewModel(TechJobModel job)
		{
			techJob = job;

			if (Device.RuntimePlatform == Device.iOS)
			{
				Device.OpenUri(new Uri($"{CocFormUrl}"));
			}
		}

		public string CocFormUrl => $"http://wcf.example/COCTest/coc/details/{techJob.JobNo}?empNo={empNo}";
	}
}
