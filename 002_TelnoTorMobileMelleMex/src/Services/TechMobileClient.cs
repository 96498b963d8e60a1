/*
 * Wraps the inherited REST calls so each request goes to a path under the "TechMobileJson.svc/"
 * root and is bracketed by a track record, with failures reported through ReportService. Each
 * wrapper builds the URL from ApiUrl plus the method name and takes a track record before the
 * request. It saves that record afterwards, in most methods inside a finally block so it is also
 * saved on failure. Most wrappers swallow exceptions and return a fallback: an empty list,
 * default(T), a new response, or a caller-supplied errorValue. Two methods return default(T)
 * without any request when App.CheckConnection reports no connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.Services
{
    /// <summary>
    /// Subclasses pass bare method names, and this class prefixes them with ApiUrl.
    /// </summary>
    public abstract class TechMobileClient : RestClient
    {
        /// <summary>
        /// Joined as ApiUrl + methodName, so "GetX" becomes "TechMobileJson.svc/GetX"; the trailing
        /// slash is what separates the two parts.
        /// </summary>
        protected override string ApiUrl => "TechMobileJson.svc/";

        protected override Task<T> GetFromJsonAsync<T>(string json)
        {
            try
            {
                return base.GetFromJsonAsync<T>(json);
            }
            catch (Exception ex)
            {
                // Records the raw JSON and the target type name with the exception, then rethrows
                // with a bare throw, which keeps the original stack trace.
                ReportService.Report(ex, new Dictionary<string, string>{{"json", json }, { "typeof(T)", typeof(T).Name } });
                throw;
            }
           
        }

        protected override async Task<List<T>> GetListFromService<T>(string methodName, string parameters = null)
        {
            var url = ApiUrl + methodName;
            // Taken before the request so the saved record spans the whole call.
            var trackRecord = GetTrackRecord(methodName);
            try
            {
                var result =  await base.GetListFromService<T>(url, parameters).ConfigureAwait(false);

                return result;
                
            }
            catch (Exception ex)
            {
                // Logs the method name and query parameters, then returns an empty list instead of
                // propagating, so callers cannot tell a failure from an empty result.
                ReportService.Report(ex, new Dictionary<string, string>{{"methodName", methodName}, {"parameters", parameters}});
                return new List<T>();
            }
            finally
            {
                // Runs in finally, so the track record is saved on success and on failure alike.
                await SaveTrackRecord(trackRecord).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Same flow as the override above, but on failure it returns the caller's errorValue cast
        /// to List&lt;T&gt;; passing null, for example, lets a caller tell a failure from an empty
        /// list.
        /// </summary>
        protected async Task<List<T>> GetListFromService<T>(string methodName, string parameters, object errorValue)
        {
            var url = ApiUrl + methodName;
            var trackRecord = GetTrackRecord(methodName);
            try
            {
                var result = await base.GetListFromService<T>(url, parameters).ConfigureAwait(false);

                return result;

            }
            catch (Exception ex)
            {
                ReportService.Report(ex, new Dictionary<string, string> { { "methodName", methodName }, { "parameters", parameters } });
                return (List<T>)errorValue;
            }
            finally
            {
                await SaveTrackRecord(trackRecord).ConfigureAwait(false);
            }
        }

        protected override async Task<List<T>> GetListFromService<T>(string methodName, JObject json)
        {
            var url = ApiUrl + methodName;
            var trackRecord = GetTrackRecord(methodName);
            try
            {
                var result =  await base.GetListFromService<T>(url, json).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                // No context dictionary is passed here, unlike the string-parameter overload.
                ReportService.Report(ex, null);
                return new List<T>();
            }
            finally
            {
                await SaveTrackRecord(trackRecord).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Has no catch, so exceptions from the base call reach the caller and skip
        /// SaveTrackRecord.
        /// </summary>
        protected override async Task<TpApiResponse<T>> GetSafeObjectFromService<T>(string methodName, string parameters, string baseParameters = null)
        {
            var url = ApiUrl + methodName;
            var trackRecord = GetTrackRecord(methodName);
            var resp = await base.GetSafeObjectFromService<T>(url, parameters, baseParameters).ConfigureAwait(false);
            await SaveTrackRecord(trackRecord).ConfigureAwait(false);
            return resp;
        }

        protected override async Task<T> GetObjectFromService<T>(string methodName, string parameters = null, string baseParameters = null)
        {
            // When offline, returns default(T) without sending a request or creating a track
            // record.
            if(!App.CheckConnection())
            {
                var t = default(T);
                // default(T) is null only for reference and nullable types, so the trace fires for
                // T = string but not for T = int, whose default is 0.
                if(t == null)
                {
                    ReportService.TrackWithStackTrace($"Possible issue in offline due to null: {methodName} for {typeof(T).Name}");
                }
                return default(T);
            }

            var url = ApiUrl + methodName;
            var trackRecord = GetTrackRecord(methodName);
            try
            {
                var result = await base.GetObjectFromService<T>(url, parameters, baseParameters).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                ReportService.Report(ex, null);
                return default(T);
            }
            finally
            {
                await SaveTrackRecord(trackRecord).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Performs no connection check; on failure it returns errorValue cast to T.
        /// </summary>
        protected async Task<T> GetObjectFromService<T>(string methodName, string parameters, object errorValue, string baseParameters = null)
        {
            var url = ApiUrl + methodName;
            var trackRecord = GetTrackRecord(methodName);
            try
            {
                var result = await base.GetObjectFromService<T>(url, parameters, baseParameters).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                ReportService.Report(ex, null);
                return (T)errorValue;
            }
            finally
            {
                await SaveTrackRecord(trackRecord).ConfigureAwait(false);
            }
        }

        protected override async Task<TpApiResponse<T>> PostSafeObjectToService<T>(string methodName, JObject json)
        {
            var url = ApiUrl + methodName;
            var trackRecord = GetTrackRecord(methodName);
            try
            {
                var result = await base.PostSafeObjectToService<T>(url, json).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                ReportService.Report(ex, null);
                // A freshly constructed response is returned on failure instead of propagating the
                // exception.
                return new TpApiResponse<T>();
            }
            finally
            {
                await SaveTrackRecord(trackRecord).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// apiUrl lets a caller target another service root; an empty or null value falls back to
        /// ApiUrl.
        /// </summary>
        protected async Task<T> PostObjectToSrvice<T>(string methodName, JObjectWithStatus json, string apiUrl = "")
        {
            if (!App.CheckConnection())
            {
                return default(T);
            }

            // For example, methodName "Save" with apiUrl "" gives "TechMobileJson.svc/Save", and
            // with apiUrl "Other.svc/" gives "Other.svc/Save".
            var url = $"{(string.IsNullOrEmpty(apiUrl) ? ApiUrl : apiUrl )}{methodName}";
            var trackRecord = GetTrackRecord(methodName);
            try
            {
                var result = await base.PostObjectToService<T>(url, json).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                ReportService.Report(ex, null);
                return default(T);
            }
            finally
            {
                await SaveTrackRecord(trackRecord).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Like the overload above but without the connection check or the apiUrl override; on
        /// failure it returns errorValue cast to T.
        /// </summary>
        protected async Task<T> PostObjectToSrvice<T>(string methodName, JObjectWithStatus json, object errorValue)
        {
            var url = ApiUrl + methodName;
            var trackRecord = GetTrackRecord(methodName);
            try
            {
                var result = await base.PostObjectToService<T>(url, json).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                ReportService.Report(ex, null);
                return (T)errorValue;
            }
            finally
            {
                await SaveTrackRecord(trackRecord).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Sends the stream as the request body and carries the job number, site and comment in the
        /// URL path.
        /// </summary>
        protected async Task<T> PostStreamToSrvice<T>(string jobNo, string methodName, int site, string comment, Stream stream)
        {
            var url = ApiUrl + methodName;
            var trackRecord = GetTrackRecord(methodName);
            try
            {
                // The comment is Base64-encoded and then escaped, because Base64 output can
                // contain '/', '+' and '='; a raw '/' would split the path segment.
                var commentEncode = Uri.EscapeDataString(BinaryHelper.Base64Encode(comment));

                var response =
                    HttpClient.PostAsync(
                        $"{url}/{jobNo}/{site}/{commentEncode}",
                        new StreamContent(stream));

                // The post task is handed to ProcessResponse without being awaited first, and
                // ProcessResponse's result is returned as T.
                return await ProcessResponse<T>(response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex, null);
                return default(T);
            }
            finally
            {
                await SaveTrackRecord(trackRecord).ConfigureAwait(false);
            }
        }
    }
}
