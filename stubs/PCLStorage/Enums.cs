// Stand-in for PCLStorage (package PCLStorage): the options and answers of the file calls.
namespace PCLStorage
{
    public enum FileAccess
    {
        Read,
        ReadAndWrite,
    }

    public enum CreationCollisionOption
    {
        ReplaceExisting,
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists,
    }
}
