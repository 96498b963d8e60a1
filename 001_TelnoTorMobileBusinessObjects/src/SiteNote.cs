/*
 * Holds one site note: its text, author, start date and optional end date, keyed by site, CsNo and
 * a short SeqNo.
 */
using System;

namespace TelnoTor.Mobile.BusinessObjects
{
    public class SiteNote
    {
        public int SiteNo { get; set; }
        public string CsNo { get; set; }
        public short SeqNo { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Note { get; set; }
        public string Author { get; set; }
        public bool Offline { get; set; }
    }
}
