/*
 * Holds one configuration entry of a system, covering point, zone, location and item details;
 * SystemNo and SyscfgSeqno always have a value, while JobNo and JobLineNo are optional.
 */
namespace TelnoTor.Mobile.BusinessObjects
{
    public class SystemConfiguration
    {
        public string Point { get; set; }
        public string Zone { get; set; }
        public string InstalledOn { get; set; }
        public string Comment { get; set; }
        public string Location { get; set; }
        public int SystemNo { get; set; }
        public short SyscfgSeqno { get; set; }
        public string ItemNo { get; set; }
        public int? JobLineNo { get; set; }
        public int? JobNo { get; set; }
        public string SerialNo { get; set; }
    }
}
