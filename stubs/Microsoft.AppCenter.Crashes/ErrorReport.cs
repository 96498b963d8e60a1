// Stand-in for App Center Crashes (package Microsoft.AppCenter.Crashes): the report of a crash.
namespace Microsoft.AppCenter.Crashes
{
    public class ErrorReport
    {
        public string StackTrace { get; set; }
    }
}
