using TelnoTor.Mobile.MelleMex.Data;

namespace TelnoTor.Mobile.MelleMex.Managers.Base
{
    /// <summary>
    /// Base of the managers that keep their data in the local database given to them.
    /// </summary>
    public abstract class BaseManager
    {
        protected BaseManager(SQLiteClient storageClient)
        {
            StorageClient = storageClient;
        }

        protected SQLiteClient StorageClient { get; }
    }
}
