namespace TelnoTor.Mobile.BusinessObjects
{
    /// <summary>
    /// Response from a TechPortal service which is passed as a single object from a web or wcf service method
    /// </summary>
    public class TpServiceResponse
    {
        /// <summary>
        /// A new response starts as Ok, so the code must set Failed explicitly when an error
        /// occurs.
        /// </summary>
        public TpServiceResponse()
        {
            Status = TpServiceResponseStatus.Ok;
        }

        /// <summary>
        /// A flag to define if a service has been executed or an error occurred 
        /// </summary>
        public TpServiceResponseStatus Status { get; set; }

        /// <summary>
        /// The result of service call 
        /// </summary>
        public object Result { get; set; }

        /// <summary>
        /// An error or exception message to reflect which API error happened  
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// Ok is 0, so a default or unset value reads as success.
    /// </summary>
    public enum TpServiceResponseStatus
    {
        /// <summary>
        /// TechPortal Api is initialized and ready to use
        /// </summary>
        Ok = 0,

        /// <summary>
        /// TechPortal Api has failed to initialize or execute a request
        /// </summary>
        Failed
    }
}
