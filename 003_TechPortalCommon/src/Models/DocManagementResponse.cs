/*
 * Result of a document operation: a message plus the document sequence number and file name under
 * snake-case JSON keys.
 */
using Newtonsoft.Json;

namespace TechPortal.Common.Models
{
    public class DocManagementResponse
    {
        public string Message { get; set; }

        [JsonProperty("Doc_Seq_No")]
        public int DocSeqNo { get; set; }

        [JsonProperty("File_Name")]
        public string FileName { get; set; }
    }
}
