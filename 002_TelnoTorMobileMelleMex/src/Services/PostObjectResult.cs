namespace TelnoTor.Mobile.MelleMex.Services
{
    /// <summary>
    /// Outcome of posting one locally stored entity, with the message shown for it.
    /// </summary>
    public class PostObjectResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
