/*
 * Relative service paths. Each one ends with a slash and none starts with one, so an operation
 * name can be appended directly.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    public static class ServiceApiUrl
    {
        public const string JobDocumentUrl = "api/JobDocument.svc/";
        public const string JobServiceUrl = "api/Job.svc/";
        public const string SiteServiceUrl = "api/Site.svc/";
        public const string Resolution = "api/Resolution.svc/";
        public const string SystemDetail = "api/SystemDetail.svc/";
    }
}
