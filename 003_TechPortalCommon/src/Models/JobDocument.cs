/*
 * A document attached to a job: file content as a string, its code and description, and job,
 * document and entity numbers, each mapped to a snake-case JSON key.
 */
using System;
using Newtonsoft.Json;

namespace TechPortal.Common.Models
{
    public class JobDocument
    {
        /// <summary>
        /// File content is a string here, not bytes as in FileTransferContainer.
        /// </summary>
        [JsonProperty("File_Cont_String")]
        public string DocContentString { get; set; }

        [JsonProperty("File_Name")]
        public string FileName { get; set; }

        [JsonProperty("Doc_Code")]
        public int DocCode { get; set; }
        [JsonProperty("Doc_Descr")]
        public string DocDescr { get; set; }
        /// <summary>
        /// Not nullable, so a missing date reads as DateTime.MinValue.
        /// </summary>
        [JsonProperty("Doc_Change_Date")]
        public DateTime DocChangeDate { get; set; }
        /// <summary>
        /// The blank lines between attributes and properties make no difference; each attribute
        /// still applies to the property that follows it.
        /// </summary>
        [JsonProperty("Comment")]

        public string Comments { get; set; }
        [JsonProperty("Job_No")]

        public int JobNo { get; set; }
        [JsonProperty("Job_Seq_No")]

        public int JobSeqNo { get; set; }
        [JsonProperty("Doc_Seq_No")]

        public int DocSeqNo { get; set; }
        [JsonProperty("Entity_Code_No")]

        public int EntityCodeNo { get; set; }
        [JsonProperty("Entity_No")]

        public int EntityNo { get; set; }
    }
}
