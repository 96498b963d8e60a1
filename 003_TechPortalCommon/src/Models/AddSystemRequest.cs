/*
 * Request body for adding a system to a site; JsonProperty names map each C# property to its key
 * in the JSON payload.
 */
using Newtonsoft.Json;

namespace TechPortal.Common.Models
{
    public class AddSystemRequest
    {
        [JsonProperty("Sys_Type_Id")]
        public string SysTypeId { get; set; }
        /// <summary>
        /// Serialized as DevDescr, not Description.
        /// </summary>
        [JsonProperty("DevDescr")]
        public string Description { get; set; }
        [JsonProperty("Emp_No")]
        public int EmpNo { get; set; }

        [JsonProperty("Site_No")]
        public int SiteNo { get; set; }
    }
}
