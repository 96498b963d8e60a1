/*
 * Groups job status codes as nested static classes, each pairing a one-letter Id with a display
 * Name, and declares the CommentTypes enum. Callers read values such as JobStatus.Assigned.Id and
 * JobStatus.Assigned.Name; nothing here holds state.
 */
namespace TelnoTor.Mobile.BusinessObjects
{
    /// <summary>
    /// Each nested class holds only const strings, so Id values such as "A" are compared as text,
    /// and case matters under an ordinal comparison.
    /// </summary>
    public static class JobStatus
    {
        public static class Assigned
        {
            public const string Id = "A";
            public const string Name = "Assigned";
        }

        public static class Cancelled
        {
            public const string Id = "L";
            public const string Name = "Cancelled";
        }

        public static class Cleared
        {
            public const string Id = "C";
            public const string Name = "Cleared";
        }

        public static class Completed
        {
            public const string Id = "D";
            public const string Name = "Completed";
        }

        /// <summary>
        /// Name here carries a hyphen, En-Route, while the class name EnRoute does not.
        /// </summary>
        public static class EnRoute
        {
            public const string Id = "E";
            public const string Name = "En-Route";
        }

        public static class Incomplete
        {
            public const string Id = "G";
            public const string Name = "Incomplete";
        }

        public static class OnSite
        {
            public const string Id = "O";
            public const string Name = "On-site";
        }

        public static class Open
        {
            public const string Id = "O";
            public const string Name = "Open";
        }

        public static class PartsPending
        {
            public const string Id = "P";
            public const string Name = "Parts Pending";
        }

        public static class Recalled
        {
            public const string Id = "R";
            public const string Name = "Recalled";
        }

        public static class WarehouseIssued
        {
            public const string Id = "W";
            public const string Name = "Warehouse Issued";
        }
    }

    /// <summary>
    /// JobComment is 0, the default, and SiteNote is 4.
    /// </summary>
    public enum CommentTypes
    {
        JobComment,
        AdditionalComment,
        ServicePlanComment,
        SystemComment,
        SiteNote
    }
}
