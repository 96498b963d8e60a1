/*
 * Extension methods that read and add errors on a TpApiResponse, where each error is a KeyValue
 * whose key is the numeric error code as text.
 */
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using System;
using System.Linq;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class TpApiResponseHelper
    {
        public static bool IsErrorExist(this TpApiResponse response, TpApiError error)
        {
            return response.Errors?.Any(x => x.Key.Equals(((int)error).ToString())) == true;
        }

        public static void AddErrorToResponse(this TpApiResponse response, TpApiError error, string message = null)
        {
            response.AddErrorToResponse((int)error, message);
        }

        public static void AddErrorToResponse(this TpApiResponse response, int errorCode, string message)
        {
            // Code 0 is ignored, and the error list is created on first use.
            if (errorCode == 0) return;

            if (response.Errors == null)
                response.Errors = new System.Collections.Generic.List<KeyValue>();
            response.Errors.Add(new KeyValue { Key = errorCode.ToString(), Value = message });
        }

        public static bool IsSuccessOrOfflineMode(this TpApiResponse response)
        {
            // Counts as success when Success is true and there are no errors, or when an
            // OfflineMode error is present whatever Success says; a null response gives false.
            return (response?.Success == true && (response.Errors == null || response.Errors?.Count == 0))
                || response?.IsErrorExist(TpApiError.OfflineMode) == true;
        }
    }
}   
