/*
 * Carries a job and its non-productive hours for a time card detail view; both are set once in the
 * constructor and OtherHours cannot be replaced afterwards.
 */
using System.Collections.Generic;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.ViewModels.TimeCard;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    class TimeCardDetailOtherHoursViewModel : TimeCardStateBaseViewModel
    {
        public TimeCardDetailOtherHoursViewModel(TechJobModel job, IEnumerable<NonProdHours> otherHours)
        {
            this.techJob = job;
            OtherHours = otherHours;
        }

        public IEnumerable<NonProdHours> OtherHours { get; }
    }
}
