namespace TelnoTor.Mobile.BusinessObjects
{
    using System;

    /// <summary>
    /// Access to Resolution table in TechPort.
    /// </summary>
    public class TPResolution 
    {
        /// <summary>
        /// ResType and ResId are text codes; Id is the numeric key.
        /// </summary>
        public int Id { get; set; }

        public string ResType { get; set; }

        public string ResId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// ChangeDate can be compared to spot changed rows during a sync.
        /// </summary>
        public DateTime ChangeDate { get; set; }
    }
}
