/*
 * Carries a file's raw bytes with its name and extension.
 */
namespace TechPortal.Common.Models
{
    public class FileTransferContainer
    {
        public byte[] FileBytes { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
    }
}
