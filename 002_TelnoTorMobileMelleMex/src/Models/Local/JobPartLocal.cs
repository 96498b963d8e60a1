namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued new or changed part line of a job; a line not yet numbered by the server has a
    /// number of zero or below. It carries the part's fields, which are posted as the job part.
    /// </summary>
    public class JobPartLocal : LocallyStoredEntity
    {
        public int job_no { get; set; }

        public short jobline_no { get; set; }

        public short? syscfg_seqno { get; set; }

        public string item_no { get; set; }
        public string description { get; set; }
        public decimal quantity { get; set; }
        public string item_disposition { get; set; }
        public decimal charged_amount { get; set; }
        public string billing_code { get; set; }
        public decimal disc_amt { get; set; }
        public decimal disc_rate { get; set; }
        public string zone_id { get; set; }
        public int? systemNo { get; set; }
        public bool? IsCompleted { get; set; }
        public bool IsReadOnly { get; set; }
        public string orderstat_id { get; set; }
        public string invloc_id { get; set; }
        public string sysConfigItemNo { get; set; }
        public string newItemSerialNo { get; set; }
        public string oldItemSerialNo { get; set; }
        public string mfgPartIssue { get; set; }
        public string mfgPartIssueType { get; set; }
        public bool RequiresInventory { get; set; }
        public TelnoTor.Mobile.BusinessObjects.JobPartBehaviorOptions PartBehaviorOptions { get; set; }
    }
}
