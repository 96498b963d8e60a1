/*
 * Locates and manages the app's local files: the database path under the documents folder, and
 * downloaded or uploaded documents written into the PCLStorage local storage root. Writes go
 * through the MemoryStream overload of SaveFileAsync, and callers then build the resulting path
 * with GetFilePathFromRoot, so both depend on the same CurrentFileSystem. Failures in saving,
 * deleting and report download are sent to ReportService rather than thrown, so callers learn of
 * them only through an empty path or a missing file. The format and size helpers classify a file
 * name or byte length without touching storage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using PCLStorage;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class FileHelper
    {
        /// <summary>
        /// Returns the Database full file path.
        /// </summary>
        public static string GetFullDatabasePath(int databaseVersion = 97)
        {
            // SpecialFolderOption.Create asks the platform to create the documents folder if it is
            // missing; the TechPortal/Databases subfolders are created on the next line.
            var directoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create), "TechPortal", "Databases");

            // CreateDirectory does nothing when the folder already exists, so repeated calls are
            // fine.
            Directory.CreateDirectory(directoryPath);

            // The version is prefixed to the configured name, so version 3 gives
            // 3_<DatabaseFileName>; a different version points at a separate file rather than at
            // the earlier one.
            return Path.Combine(directoryPath, $"{databaseVersion}_{Configuration.DatabaseFileName}");
        }

        /// <summary>
        /// Get the File Format from the file name
        /// </summary>
        public static FileFormat GetFileFormat(string FileName)
        {
            if (string.IsNullOrWhiteSpace(FileName))
                return FileFormat.OTHER;

            // The dot is trimmed and the text upper-cased, so "scan.pdf" becomes "PDF" and matches
            // only a FileFormat member spelled in capitals; a name with no extension gives an
            // empty string, which fails to parse and yields OTHER.
            string ext = Path.GetExtension(FileName).Trim('.').ToUpper();

            if (!Enum.TryParse(ext, out FileFormat format))
                return FileFormat.OTHER;

            return format;
        }

        /// <summary>
        /// Get the readable file size string
        /// </summary>
        public static string GetFileSizeString(int FileLenght)
        {
            FileSize fSize = FileSize.FromBytes(FileLenght);
            return fSize.ToString();
        }

        /// <summary>
        /// Validates the file size to be under a max size
        /// </summary>
        public static bool FileSizeValidation(int FileLenght, int MaxSizeInMegabytes)
        {
            FileSize fSize = FileSize.FromBytes(FileLenght);
            // The result is the negation of IsMoreThen, so true means the length is within
            // MaxSizeInMegabytes.
            return !fSize.IsMoreThen(MaxSizeInMegabytes);
        }

        public static string GetBase64String(string filePath)
        {
            // The whole file is read into memory before encoding, and the Base64 text is about
            // four thirds of the byte length; for example, 3 bytes become 4 characters.
            return Convert.ToBase64String(File.ReadAllBytes(filePath));
        }

        public static async Task<string> GetPdfSsrsReport(int jobNo, SsrsReportType reportType, string reportMode)
        {
            string filePath = string.Empty;

            try
            {
                IMiscServiceClient _miscService = DependencyResolutionManager.Resolve<IMiscServiceClient>();

                // The name combines the job number and mode, so job 123 in mode "X" saves as
                // cci123X.PDF and replaces any earlier copy of the same report.
                string fileName = $"cci{jobNo}{reportMode}.PDF";
                var fileBytes = await _miscService.GetSsrsReport(jobNo, reportType, reportMode);

                // SaveFileAsync reports its own errors without throwing, so the path below is
                // returned whenever the download itself succeeds.
                await SaveFileAsync(fileName, fileBytes).ConfigureAwait(false);

                filePath = GetFilePathFromRoot(fileName);
            }
            catch (Exception ex)
            {
                // On a resolve or download failure the error is reported and the empty path is
                // returned, which callers must treat as no report.
                ReportService.Report(ex);
            }

            return filePath;
        }

        public static async Task<Stream> GetFileStreamAsync(string filePath)
        {
            var file = await CurrentFileSystem.GetFileFromPathAsync(filePath);
            // OpenAsync is started only when the file was found; a missing file gives a null task
            // and so a null stream rather than an exception, and the caller must dispose a stream
            // it does receive.
            var task = file?.OpenAsync(PCLStorage.FileAccess.Read);
            return task is null ? null : await task;
        }

        public static async Task SaveFileAsync(string fileName, MemoryStream inputStream)
        {
            try
            {
                // Create a file in local storage
                var file = await CurrentFileSystem.LocalStorage.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

                // Open the file and get the stream
                using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                {
                    // WriteTo copies the whole buffer of the MemoryStream regardless of its
                    // Position, so a stream already read to its end is still written in full.
                    inputStream.WriteTo(stream);
                }
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        public static void DeleteFile(string fileName)
        {
            try
            {
                var filePath = GetFilePathFromRoot(fileName);
                // The path is built from the PCLStorage root but deleted with System.IO;
                // File.Delete does not throw for a missing file, so errors here come from a bad
                // path or from access problems.
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        public static async Task SaveFileAsync(string fileName, byte[] byteArray)
        {
            // The bytes are wrapped without being copied and passed to the stream overload, which
            // also does the error reporting.
            MemoryStream stream = new MemoryStream(byteArray);
            await SaveFileAsync(fileName, stream);
        }

        public static string GetFilePathFromRoot(string fileName)
        {
            // Files saved by name in local storage live under this root, so a saved file is found
            // at this combined path.
            return Path.Combine(CurrentFileSystem.LocalStorage.Path, fileName);
        }

        public static async Task<bool> ExistsAsync(string fileName)
        {
            // Only a file counts; a folder with the same name gives false.
            return await CurrentFileSystem.LocalStorage.CheckExistsAsync(fileName) == ExistenceCheckResult.FileExists;
        }

        public static async Task<string> SaveUploadedFileAsync(byte[] documentBytes, string fileName)
        {
            // An existing file takes precedence: its path is returned and documentBytes is not
            // written, even if the content differs.
            if (await ExistsAsync(fileName).ConfigureAwait(false))
            {
                //If the same file exists in the app directory return the path immediately
                return GetFilePathFromRoot(fileName);
            }

            // Empty bytes save nothing and give an empty path; a null array throws here.
            if (documentBytes.Length > 0)
            {
                var stream = new MemoryStream(documentBytes);

                await SaveFileAsync(fileName, stream).ConfigureAwait(false);

                //Return the path after it is saved
                return GetFilePathFromRoot(fileName);
            }
            
            return string.Empty;
        }

        #region Properties

        /// <summary>
        /// Every storage call in this class goes through this property, so assigning another
        /// IFileSystem redirects saving, reading, existence checks and path building together.
        /// </summary>
        public static IFileSystem CurrentFileSystem { get; set; } = PCLStorage.FileSystem.Current;

        #endregion Properties
    }
}
