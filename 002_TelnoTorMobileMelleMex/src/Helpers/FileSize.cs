namespace TelnoTor.Mobile.MelleMex.Helpers
{
    /// <summary>
    /// A file length in bytes, read in the largest unit that fits (1 KB = 1024 bytes): 1536 bytes
    /// give "1.5 KB".
    /// </summary>
    public struct FileSize
    {
        private const long BytesInKilobyte = 1024;
        private const long BytesInMegabyte = BytesInKilobyte * 1024;

        private readonly long _bytes;

        private FileSize(long bytes)
        {
            _bytes = bytes;
        }

        public static FileSize FromBytes(long bytes) => new FileSize(bytes);

        public bool IsMoreThen(int megabytes) => _bytes > megabytes * BytesInMegabyte;

        public override string ToString()
        {
            if (_bytes >= BytesInMegabyte)
                return $"{(double)_bytes / BytesInMegabyte:0.##} MB";

            if (_bytes >= BytesInKilobyte)
                return $"{(double)_bytes / BytesInKilobyte:0.##} KB";

            return $"{_bytes} B";
        }
    }
}
