namespace TelnoTor.Mobile.BusinessObjects
{
    using System;

    /// <summary>
    /// This replacement is necessary to support SQLite
    /// </summary>
    public class SqlDateTime
    {
        /// <summary>
        /// Earliest date SQL Server's datetime type accepts; used in place of DateTime.MinValue.
        /// </summary>
        public static readonly DateTime MinValue = new DateTime(1753, 1, 1);
        /// <summary>
        /// One day short of DateTime.MaxValue's date.
        /// </summary>
        public static readonly DateTime MaxValue = new DateTime(9999, 12, 30);
    }
}
