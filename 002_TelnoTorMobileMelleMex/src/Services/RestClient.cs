/*
 * Wraps the base client's HttpClient in typed GET and POST helpers that build the request, send it
 * with a shared cancellation token, turn the reply into a result object and log in again after a
 * 401. Every request path goes through HandleUnauthorizedResponseAsync. It pairs a send delegate
 * (SendGetRequestAsync or SendPostRequest) with a processor: GetResponseAsync for the
 * ApiResponse<T> envelope, ProcessResponse for a bare T, or ProcessSafeResponse for a
 * TpApiResponse<T> with a success flag. The WithCatchException wrappers add an outer layer that
 * reports any exception and returns default. CancelWebRequest cancels requests in flight by
 * replacing the token source they share.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public abstract class RestClient : BaseClient
    {
        /// <summary>
        /// CancelWebRequest replaces this source rather than resetting it, and each request reads
        /// its token when sent, so only requests already sent at the swap are cancelled.
        /// </summary>
        private CancellationTokenSource _webRequestCancellationTokenSource;
        /// <summary>
        /// Used by GetFromJsonAsync only: DateParseHandling.None keeps date-like strings as strings
        /// instead of DateTime, and the TimespanConverter is added to the converters.
        /// </summary>
        protected static readonly JsonSerializerSettings _jsonDeserializerSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None, Converters = { new Converters.Json.TimespanConverter() } };
        /// <summary>
        /// Used for POST bodies, so DateTime values are written in Json.NET's
        /// "\/Date(milliseconds)\/" form.
        /// </summary>
        protected static readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat
        };

        /// <summary>
        /// Some helpers prepend this to methodName: the query-string overload of
        /// GetListFromServiceAsync and the WithCatchException wrappers other than the query-string
        /// list one. The rest send methodName as given.
        /// </summary>
        protected virtual string ApiUrl { get; }

        /// <summary>
        /// On a success status it first reads the body as an ApiResponse&lt;T&gt; envelope; if that
        /// throws, it reads the body as a bare T and wraps it with IsSuccess = true. A non-success
        /// status yields a fresh ApiResponse&lt;T&gt; with nothing set here. It catches nothing
        /// around the awaited request or the fallback parse, and it uses Json.NET's default
        /// settings, not _jsonDeserializerSettings.
        /// </summary>
        private async Task<ApiResponse<T>> GetResponseAsync<T>(Task<HttpResponseMessage> responseTask)
        {
            {
                var responseMessage = await responseTask.ConfigureAwait(false);
                if (responseMessage.IsSuccessStatusCode)
                {
                    var content = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);

                    try
                    {
                        return JsonConvert.DeserializeObject<ApiResponse<T>>(content);
                    }
                    catch
                    {
                        return new ApiResponse<T>
                        {
                            Result = JsonConvert.DeserializeObject<T>(content),
                            IsSuccess = true
                        };
                    }
                }

                return new ApiResponse<T>();
            }
        }

        /// <summary>
        /// GET and POST variants that pair GetResponseAsync with the matching send method under the
        /// 401 retry logic.
        /// </summary>
        private Task<ApiResponse<T>> GetResponseFromRequestAsync<T>(string methodName, string parameters) =>
            HandleUnauthorizedResponseAsync(GetResponseAsync<T>, () => SendGetRequestAsync(methodName, parameters));

        private Task<ApiResponse<T>> GetResponseFromPostRequestAsync<T>(string methodName, JObject jsonObject) =>
            HandleUnauthorizedResponseAsync(GetResponseAsync<T>, () => SendPostRequest(methodName, jsonObject));

        /// <summary>
        /// Any exception from func, including from the retry or re-login path, is passed to
        /// ReportService.Report and swallowed; the caller gets default(T), which is null for
        /// List&lt;T&gt; results.
        /// </summary>
        private static async Task<T> GetWithCatchExceptionAsync<T>(Func<Task<T>> func)
        {
            try
            {
                return await func().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex, null);
                return default;
            }
        }

        /// <summary>
        /// Returns only response.Result; the envelope's IsSuccess is not passed on to the caller.
        /// </summary>
        protected async Task<T> GetFromServiceAsync<T>(string methodName, JObject json)
        {
            var response = await GetResponseFromPostRequestAsync<T>(methodName, json).ConfigureAwait(false);

            return response.Result;
        }

        protected async Task<T> GetFromServiceAsync<T>(string methodName, string parameters)
        {
            var response = await GetResponseFromRequestAsync<T>(methodName, parameters).ConfigureAwait(false);

            return response.Result;
        }

        /// <summary>
        /// Sends methodName exactly as given, without ApiUrl, unlike the query-string overload of
        /// GetListFromServiceAsync below.
        /// </summary>
        protected async Task<List<T>> GetListFromServiceBaseAsync<T>(string methodName, string parameters)
        {
            var response = await GetResponseFromRequestAsync<List<T>>(methodName, parameters).ConfigureAwait(false);

            return response.Result;
        }

        protected async Task<List<T>> GetListFromServiceAsync<T>(string methodName, string parameters = null)
        {
            // Example: with ApiUrl "api/" and methodName "Items", "api/Items" is passed as the
            // method name that SendGetRequestAsync formats into RequestToService.
            var response = await GetResponseFromRequestAsync<List<T>>(ApiUrl + methodName, parameters)
                .ConfigureAwait(false);

            return response.Result;
        }

        protected async Task<List<T>> GetListFromServiceAsync<T>(string methodName, JObject json)
        {
            var response = await GetResponseFromPostRequestAsync<List<T>>(methodName, json).ConfigureAwait(false);
            return response.Result;
        }

        protected Task<T> GetObjectFromServiceWithCatchExceptionAsync<T>(string methodName, string parameters) =>
            GetWithCatchExceptionAsync(() => GetFromServiceAsync<T>(ApiUrl + methodName, parameters));

        protected Task<List<T>> GetResponseWithListFromServiceWithCatchExceptionAsync<T>(
            string methodName,
            JObject json) => GetWithCatchExceptionAsync(() => GetListFromServiceAsync<T>(ApiUrl + methodName, json));

        protected Task<List<T>> GetResponseWithListFromServiceWithCatchExceptionAsync<T>(
            string methodName,
            string parameters) => GetWithCatchExceptionAsync(() => GetListFromServiceBaseAsync<T>(methodName, parameters));

        protected Task<T> GetResponseWithFromServiceWithCatchExceptionAsync<T>(
            string methodName,
            JObject json) => GetWithCatchExceptionAsync(() => GetFromServiceAsync<T>(ApiUrl + methodName, json));

        /// <summary>
        /// Reads the current source on each access, so a request sent after CancelWebRequest gets
        /// the new, uncancelled token.
        /// </summary>
        protected CancellationToken CancellationToken => _webRequestCancellationTokenSource.Token;

        /// <summary>
        /// Creates the first token source so CancellationToken is usable before any cancel.
        /// </summary>
        public RestClient()
        {
            _webRequestCancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Deserializes on the thread pool with _jsonDeserializerSettings; both ProcessResponse and
        /// ProcessSafeResponse parse through this virtual method.
        /// </summary>
        protected virtual Task<T> GetFromJsonAsync<T>(string json) => Task.Run(()
            => JsonConvert.DeserializeObject<T>(
                json,
                _jsonDeserializerSettings));

        protected Task<HttpResponseMessage> SendGetRequestAsync(
                            string methodName,
                            string parameters,
            string baseParameters = null)
        {
            // A null baseParameters falls back to BaseQueryParamsToService; an empty string is
            // kept as is.
            baseParameters = baseParameters ?? BaseQueryParamsToService;

            // Each call gets a new operationId, so each retry is a distinct operation. Leading '&'
            // characters are stripped before one is added back: "&&id=5" and "id=5" both give
            // "&operationId=<guid>&id=5", and null or whitespace parameters add nothing.
            var queryParameters = $"&operationId={Guid.NewGuid()}" +
                (string.IsNullOrWhiteSpace(parameters)
                    ? ""
                    : $"&{parameters.TrimStart("&".ToCharArray())}");

            // RequestToService receives methodName, baseParameters and the query string as format
            // arguments 0, 1 and 2.
            var httpQuery = string.Format(RequestToService,
                methodName,
                baseParameters,
                queryParameters);

            return HttpClient.GetAsync(httpQuery, CancellationToken);
        }

        protected Task<HttpResponseMessage> SendPostRequest(string methodName, JObject json)
        {
            // Writes the identity fields into the caller's JObject itself, overwriting any keys
            // with these names; a retry reuses the same object and writes them again with the
            // values current at that moment.
            json["empNo"] = JToken.FromObject(EmpNo);
            json["empId"] = JToken.FromObject(EmpId);
            json["branchNo"] = JToken.FromObject(BranchNo);
            json["roleId"] = JToken.FromObject(RoleId);
            json["guidString"] = JToken.FromObject(GuidString);
            json["MachineOS"] = JToken.FromObject(MachineOs);
            json["devicePhone"] = JToken.FromObject(DevicePhone);
            json["appVersion"] = JToken.FromObject(AppVersion);

            var content = new StringContent(JsonConvert.SerializeObject(json, _jsonSerializerSettings), Encoding.UTF8, MediaTypeJson);
            // The operation id is joined with '?', so methodName is expected to carry no query
            // string of its own.
            return HttpClient.PostAsync($"{methodName}?operationId={Guid.NewGuid()}", content, CancellationToken);
        }

        public void CancelWebRequest()
        {
            // The new source is swapped in atomically before the old one is cancelled, so requests
            // started after this call are not hit by the cancel.
            var oldCancellationTokenSource = Interlocked.Exchange(ref _webRequestCancellationTokenSource, new CancellationTokenSource());

            oldCancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Sends through the delegate and hands the pending task to the processor. If the request
        /// completed with 401, it logs in again and repeats the whole send-and-process with times +
        /// 1. With RetryGettingTokenCount = 2 this allows up to three requests and two re-logins,
        /// and the last attempt's result is returned. Exceptions from the processor or ReLoginAsync
        /// are not caught here.
        /// </summary>
        private async Task<T> HandleUnauthorizedResponseAsync<T>(
            Func<Task<HttpResponseMessage>, Task<T>> processResponseFunc,
            Func<Task<HttpResponseMessage>> sendRequestDelegate,
            int times = 0)
        {
            var responseTask = sendRequestDelegate();
            var result = await processResponseFunc(responseTask).ConfigureAwait(false);

            // The processor has already awaited the task, so it is finished; a faulted or
            // cancelled request that the processor swallowed is returned without a retry.
            if (responseTask.Status != TaskStatus.RanToCompletion)
            {
                return result;
            }

            // The task is already complete, so this only reads the response for the status check.
            var response = await responseTask.ConfigureAwait(false);

            if (!response.IsSuccessStatusCode
                && response.StatusCode == HttpStatusCode.Unauthorized
                && times < Configuration.ClientOptions.RetryGettingTokenCount)
            {
                await LoginHelper.ReLoginAsync(
                    App.DataClient,
                    DependencyResolutionManager.Resolve<ILoginServiceClient>(),
                    DependencyResolutionManager.Resolve<AppService>(),
                    DependencyService.Get<IInfoService>()).ConfigureAwait(false);

                result = await HandleUnauthorizedResponseAsync(
                    processResponseFunc,
                    sendRequestDelegate,
                    times + 1).ConfigureAwait(false);
            }

            return result;
        }
        /// <summary>
        /// These pair ProcessResponse (bare T) or ProcessSafeResponse (TpApiResponse&lt;T&gt;) with
        /// a GET or POST send, each under the 401 retry.
        /// </summary>
        protected Task<T> ProcessGetRequest<T>(string methodName, string parameters, string baseParameters = null) =>
            HandleUnauthorizedResponseAsync(ProcessResponse<T>, () => SendGetRequestAsync(methodName, parameters, baseParameters));

        protected Task<TpApiResponse<T>> ProcessSafeGetRequest<T>(string methodName, string parameters, string baseParameters = null) =>
            HandleUnauthorizedResponseAsync(ProcessSafeResponse<T>, () => SendGetRequestAsync(methodName, parameters, baseParameters));

        protected Task<T> ProcessPostRequest<T>(string methodName, JObject json) =>
            HandleUnauthorizedResponseAsync(ProcessResponse<T>, () => SendPostRequest(methodName, json));

        protected Task<TpApiResponse<T>> ProcessSafePostRequest<T>(string methodName, JObject json) =>
            HandleUnauthorizedResponseAsync(ProcessSafeResponse<T>, () => SendPostRequest(methodName, json));

        /// <summary>
        /// Returns the body parsed by GetFromJsonAsync when the status is a success and the body is
        /// not blank. On any other status, a blank body or cancellation, it returns a new T from
        /// its parameterless constructor, e.g. an empty List&lt;T&gt;. HttpClient timeouts count as
        /// cancellation because they surface as TaskCanceledException. When T has no such
        /// constructor, e.g. string, it returns default(T). Other exceptions, such as network or
        /// JSON errors, propagate.
        /// </summary>
        protected async Task<T> ProcessResponse<T>(Task<HttpResponseMessage> responseTask)
        {
            try
            {
                var response = await responseTask.ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    if (!string.IsNullOrWhiteSpace(content))
                    {
                        return await GetFromJsonAsync<T>(content).ConfigureAwait(false);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }

            try
            {
                return Activator.CreateInstance<T>();
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Unlike ProcessResponse, it wraps the result: a success status gives Success = true with
        /// the parsed body, even a blank one. Any other status, or cancellation, gives a fresh
        /// TpApiResponse&lt;T&gt; with nothing set here. Other exceptions propagate.
        /// </summary>
        protected async Task<TpApiResponse<T>> ProcessSafeResponse<T>(Task<HttpResponseMessage> responseTask)
        {
            try
            {
                var response = await responseTask.ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    var safeResponse = new TpApiResponse<T>
                    {
                        Response = await GetFromJsonAsync<T>(content).ConfigureAwait(false),
                        Success = true
                    };
                    return safeResponse;
                }
            }
            catch (OperationCanceledException)
            {
            }

            return new TpApiResponse<T>();
        }

        /// <summary>
        /// Virtual entry points for subclasses. Overloads taking a query string send GET, those
        /// taking a JObject send POST, and the Safe variants return the TpApiResponse&lt;T&gt;
        /// wrapper; methodName is passed on without ApiUrl.
        /// </summary>
        protected virtual Task<List<T>> GetListFromService<T>(string methodName, string parameters = null) =>
            ProcessGetRequest<List<T>>(methodName, parameters);

        protected virtual Task<TpApiResponse<List<T>>> GetSafeListFromService<T>(string methodName, string parameters = null) =>
            ProcessSafeGetRequest<List<T>>(methodName, parameters);

        protected virtual Task<List<T>> GetListFromService<T>(string methodName, JObject json) =>
            ProcessPostRequest<List<T>>(methodName, json);

        protected virtual Task<T> GetObjectFromService<T>(string methodName, string parameters = null, string baseParameters = null) =>
            ProcessGetRequest<T>(methodName, parameters, baseParameters);

        protected virtual Task<TpApiResponse<T>> GetSafeObjectFromService<T>(string methodName, string parameters, string baseParameters = null) =>
            ProcessSafeGetRequest<T>(methodName, parameters, baseParameters);
        
        protected virtual Task<T> PostObjectToService<T>(string methodName, JObject json) =>
            ProcessPostRequest<T>(methodName, json);

        protected virtual Task<TpApiResponse<T>> PostSafeObjectToService<T>(string methodName, JObject json) =>
            ProcessSafePostRequest<T>(methodName, json);
    }
}
