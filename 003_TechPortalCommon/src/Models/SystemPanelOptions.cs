/*
 * Cellular and network settings of a system panel, sent with employee and system numbers under the
 * Emp_No and Sys_No JSON keys.
 */
using Newtonsoft.Json;

namespace TechPortal.Common.Models
{
    public class SystemPanelOptions
    {
        public string CellVendor { get; set; }
        public string CellIdentifier { get; set; }
        public string NetworkCarrier { get; set; }
        public string NetworkType { get; set; }
        [JsonProperty("Emp_No")]
        public int EmpNo { get; set; }
        [JsonProperty("Sys_No")]
        public int SystemNo { get; set; }
    }
}
