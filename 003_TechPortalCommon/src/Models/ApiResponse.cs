/*
 * Response envelope: ApiResponseBase carries the success flag and error list, and ApiResponse<T>
 * adds the typed result that ApiResponseHelper reads.
 */
using System.Collections.Generic;

namespace TechPortal.Common.Models
{
    public class ApiResponse<T> : ApiResponseBase
    {
        public T Result { get; set; }
    }

    public abstract class ApiResponseBase
    {
        public bool IsSuccess { get; set; }

        /// <summary>
        /// CreateSuccessResponse leaves this null.
        /// </summary>
        public List<KeyValue> Errors { get; set; }
    }
}
