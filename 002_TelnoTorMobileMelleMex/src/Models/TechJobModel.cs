using System;
using SQLite;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// A job of the technician as the app keeps it: the business object, with its status dates
    /// as dates and the values the job list works out for it.
    /// </summary>
    public class TechJobModel : TechJob, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public new int EmpNo
        {
            get => base.EmpNo;
            set => base.EmpNo = value;
        }

        [Indexed]
        public new int JobNo
        {
            get => base.JobNo;
            set => base.JobNo = value;
        }

        [Indexed]
        public new DateTime assign_date { get; set; }

        public new DateTime? enroute_date { get; set; }

        public new DateTime? onsite_date { get; set; }

        public new DateTime? clear_date { get; set; }

        /// <summary>
        /// ScheduledDate read as a date, for sorting.
        /// </summary>
        public DateTime ScheduledDateOrder { get; set; }

        /// <summary>
        /// Place of the job in the job list, as the server sorts it.
        /// </summary>
        public int Order => sortField ?? 0;

        public bool IsAdtJob => IsBraranixJob;

        public bool IsResidentialCustomer => SiteKind == TechPortal.Common.Constants.SiteKind.Residential;

        public bool PriceIsVisible => !PartBehaviorOptions.HasFlag(JobPartBehaviorOptions.ShowPriceDenied);

        public bool PartCanBeAdded => !PartBehaviorOptions.HasFlag(JobPartBehaviorOptions.AddPartDenied);

        /// <summary>
        /// Worked out from the truck stock each time the list is loaded.
        /// </summary>
        [Ignore]
        public bool IsMissingInventory { get; set; }

        [Ignore]
        public bool MaybeMissingInventory { get; set; }

        [Ignore]
        public bool Locked { get; set; }

        /// <summary>
        /// The latest comment on the job, when the server sends one.
        /// </summary>
        [Ignore]
        public JobComment JobCommentUiModel { get; set; }
    }
}
