namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public interface ISystemService
    {
        /// <summary>
        /// Opens name as a URL when isUrl is true, else starts the system screen whose action is
        /// name.
        /// </summary>
        void StartIntent(string name, bool isUrl = false);

        /// <summary>
        /// Sends the document at Uri to the device's print service under FileName.
        /// </summary>
        void Print(string FileName, string Uri);
    }
}
