/*
 * Result of creating a job: the new job number and flags for whether it was assigned and whether
 * an unassigned comment was added.
 */
using Newtonsoft.Json;

namespace TechPortal.Common.Models
{
    public class JobCreationResponse
    {
        [JsonProperty("Job_No")]
        public int JobNo { get; set; }

        [JsonProperty("Is_Job_Assigned")]
        public bool IsJobAssigned { get; set; }

        [JsonProperty("Is_Unassigned_Comment_Added")]
        public bool IsUnassignedCommentAdded { get; set; }
    }
}
