namespace TelnoTor.Mobile.BusinessObjects
{
    /// <summary>
    /// It is a notification coming from a server.
    /// </summary>
    public class TechMessage
    {
        #region Properties

        /// <summary>
        /// ContentTitle, ContentText and TickerText are shown as given; none is checked for null
        /// here.
        /// </summary>
        public string ContentText { get; set; }

        public string ContentTitle { get; set; }

        /// <summary>
        /// Identifies the message, for example to tell one received message from another.
        /// </summary>
        public int MessageID { get; set; }

        public string TickerText { get; set; }

        #endregion Properties
    }
}
