using System.Threading.Tasks;
using Newtonsoft.Json;

namespace TechPortal.Droid.Services
{
    /// <summary>
    /// What a native dialog shows and how it ended: true for accept, false for cancel, null when it
    /// was dismissed without a button.
    /// </summary>
    public class NullableAlertArguments
    {
        public NullableAlertArguments(string title, string message, string accept, string cancel)
        {
            Title = title;
            Message = message;
            Accept = accept;
            Cancel = cancel;
            Result = new TaskCompletionSource<bool?>();
        }

        public string Title { get; }

        public string Message { get; }

        public string Accept { get; }

        public string Cancel { get; }

        /// <summary>
        /// Left out of the JSON that identifies the popup: reading a pending task's result would
        /// block.
        /// </summary>
        [JsonIgnore]
        public TaskCompletionSource<bool?> Result { get; }

        /// <summary>
        /// The first answer wins; a cancel that follows a button press is ignored.
        /// </summary>
        public void SetResult(bool? result)
        {
            Result.TrySetResult(result);
        }
    }
}
