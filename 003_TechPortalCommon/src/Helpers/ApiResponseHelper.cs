/*
 * Builds and reads ApiResponse wrappers: a success response carries the value, and a read falls
 * back to the type's default when the call did not succeed.
 */
using TechPortal.Common.Models;

namespace TechPortal.Common.Helpers
{
    public static class ApiResponseHelper
    {
        public static ApiResponse<T> CreateSuccessResponse<T>(T value)
        {
            return new ApiResponse<T>
            {
                Result = value,
                IsSuccess = true,
            };
        }

        /// <summary>
        /// Returns default(T), such as null or 0, when the response is null or IsSuccess is false,
        /// so a failed response never yields its Result.
        /// </summary>
        public static T GetResultValue<T>(this ApiResponse<T> response)
        {
            return response?.IsSuccess == true
                ? response.Result
                : default(T);
        }
    }
}
