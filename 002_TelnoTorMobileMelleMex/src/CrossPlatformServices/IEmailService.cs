namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// Hands an e-mail to the device's mail app.
    /// </summary>
    public interface IEmailService
    {
        /// <summary>
        /// Copies a local database file to where the mail app can attach it and returns that path.
        /// </summary>
        string PreparePrivateFileToSend(string fileName);

        void Send(string subject, string text, string[] recipients);

        void SendWithAttachment(string filePath, string fileMimeType, string subject, string text, string[] recipients);
    }
}
