/*
 * Android image helpers behind IImageService. They resize image files and byte arrays, shrink a
 * file under a byte limit by decoding it at coarser sample sizes, and turn gallery picks into file
 * paths. LoadImage compares the file size with the limit and picks either a plain copy or
 * CropImage. OpenGallery starts a chooser, and the picked result comes back through
 * MainActivity.OnActivityResult into HandleMultipleImageSelection. That method resolves each
 * content URI through GetRealPathFromURI, GetPathForImage and GetImagePathFromUri, then broadcasts
 * the paths of existing files through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Provider;
using Android.Util;
using AndroidX.Core.App;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;
using Size = System.Drawing.Size;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.ImageService))]
namespace TechPortal.Droid
{
	public class ImageService : IImageService
	{
		const string DownloadFolderUriString = "content://downloads/public_downloads";
		const string ExternalStorage = "com.android.externalstorage.documents";
		const string DonwloadFolder = "com.android.providers.downloads.documents";
		const string Primary = "primary";

		/// <summary>
		/// Does nothing when the target already exists or the source is missing, so an existing
		/// target is never rewritten. Exceptions are reported and not thrown.
		/// </summary>
		public void ResizeImage(string sourceFile, string targetFile, float maxWidth, float maxHeight)
		{
			try
			{
				if (!File.Exists(targetFile) && File.Exists(sourceFile))
				{
					var options = new BitmapFactory.Options
					{
						InJustDecodeBounds = false,
						InPurgeable = true
					};

					using (var image = BitmapFactory.DecodeFile(sourceFile, options))
					{
						if (image != null)
						{
							Size originalSize = new Size((int)image.GetBitmapInfo().Width,
							 (int)image.GetBitmapInfo().Height);
							// The smaller ratio keeps both sides within the limits. For example,
							// 2000x1000 into 800x800 gives min(0.4, 0.8) = 0.4, which is 800x400.
							float scaleFactor = Math.Min((float)maxWidth / originalSize.Width,
												 (float)maxHeight / originalSize.Height);

							var pathName = System.IO.Path.GetDirectoryName(targetFile);

							if (!Directory.Exists(pathName))
								Directory.CreateDirectory(pathName);

							// Any factor above 0.9 copies the original bytes unchanged. That
							// includes factors above 1 for images already inside the limits, so
							// images are never enlarged.
							if (scaleFactor > 0.9f)
							{
								File.Copy(sourceFile, targetFile);
							}
							else
							{

								int width = (int)(scaleFactor * originalSize.Width);
								int height = (int)(scaleFactor * originalSize.Height);

								using (var scaledImage = Bitmap.CreateScaledBitmap(image, width, height, filter: true))
								{
									using (Stream destination = File.Create(targetFile))
									{
										// The suffix check ignores case and picks lossless PNG.
										// Every other name is written as JPEG at quality 95.
										if (targetFile.ToLower().EndsWith("png"))
										{
											scaledImage.Compress(Bitmap.CompressFormat.Png, 100, destination);
										}
										else
										{
											scaledImage.Compress(Bitmap.CompressFormat.Jpeg, 95, destination);
										}
									}
									scaledImage.Recycle();
								}
							}

							image.Recycle();
						}
						else
						{
							Log.Debug("image service warning", "Image scaling failed: " + sourceFile);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
			}
		}

		public byte[] ResizeImage(byte[] bytes, float maxWidth, float maxHeight)
		{
			try
			{
				// For an undecodable array DecodeByteArray returns null, so the next line throws
				// and the catch returns the input unchanged.
				var originalBitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
				// An image within both limits comes back as the same array, without being encoded
				// again.
				if (originalBitmap.Width <= maxWidth && originalBitmap.Height <= maxHeight)
				{
					return bytes;
				}
				var (width, height) = ImageHelper.CalculateScaledImageSize(originalBitmap.Width, originalBitmap.Height, maxWidth, maxHeight);
				var scaledBitmap = Bitmap.CreateScaledBitmap(originalBitmap, (int)width, (int)height, filter: true);
				originalBitmap.Recycle();

				using (var ms = new MemoryStream())
				{
					// Scaled output is always PNG, whatever format the input was.
					scaledBitmap.Compress(Bitmap.CompressFormat.Png, 100, ms);
					scaledBitmap.Recycle();

					return ms.ToArray();
				}
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
				return bytes;
			}
		}

		public bool CheckImageSize(string path, long size)
		{
			try
			{
				FileInfo fi = new FileInfo(path);
				// The comparison is strict, so a file of exactly size bytes counts as too big. For
				// a missing file Length throws, which is reported and gives false.
				return fi.Length < size;
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
				return false;
			}
		}

		/// <summary>
		/// Decodes at sample sizes 2, 4, 8, 16 and 32 in turn, each side shrinking by that factor:
		/// 4000x3000 gives about 2000x1500, then 1000x750. Each decode is compressed to JPEG at
		/// quality 90, and the first stream smaller than maxSize is returned. The result is null if
		/// even 32 stays too large.
		/// </summary>
		public async Task<MemoryStream> CropImage(string pathName, long maxSize)
		{
			Bitmap bitmap = null;
			MemoryStream ms = null;
			try
			{
				var options = new BitmapFactory.Options
				{
					InSampleSize = 2
				};

				while (options.InSampleSize <= 32)
				{
					// A failed attempt, such as running out of memory on a large decode, is
					// logged, and the next, coarser sample size is tried.
					try
					{
						bitmap = await BitmapFactory.DecodeFileAsync(pathName, options);
						ms = new MemoryStream();
						await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, 90, ms);
						if (ms.Length < maxSize)
						{
							bitmap.Recycle();
							bitmap.Dispose();
							bitmap = null;

							// The Java and .NET collections run right after the bitmap is
							// released, so its native memory is reclaimed before the next
							// allocation.
							Java.Lang.JavaSystem.Gc();
							System.GC.Collect();
							return ms;
						}

						ms.Dispose();
						ms = null;
						// The loop ends once 32 doubles to 64, so at most five decodes run.
						options.InSampleSize = IncreaseScaleFactor(options.InSampleSize);

						bitmap.Recycle();
						bitmap.Dispose();
						bitmap = null;

						Java.Lang.JavaSystem.Gc();
						System.GC.Collect();
					}
					catch (Exception ex)
					{
						Log.Debug(nameof(ImageService) + ".Droid." + nameof(CropImage), ex.Message);
						options.InSampleSize = IncreaseScaleFactor(options.InSampleSize);

						if (bitmap != null)
						{
							bitmap.Recycle();
							bitmap.Dispose();
							bitmap = null;
						}

						if (ms != null)
						{
							ms.Dispose();
							ms = null;
						}

						Java.Lang.JavaSystem.Gc();
						System.GC.Collect();
					}
				}

			}
			catch (Exception ex)
			{
				ReportService.Report(ex);

				if (bitmap != null)
				{
					bitmap.Recycle();
					bitmap.Dispose();
					bitmap = null;
				}

				if (ms != null)
				{
					ms.Dispose();
					ms = null;
				}

				Java.Lang.JavaSystem.Gc();
				System.GC.Collect();
			}
			return null;
		}

		int IncreaseScaleFactor(int initial)
		{
			return initial * 2;
		}

		/// <summary>
		/// Copies the whole file into memory. CopyToAsync leaves the stream's position at its end,
		/// so readers must seek to 0 first.
		/// </summary>
		public async Task<MemoryStream> GetMemoryStream(string path)
		{
			using (var fs = File.OpenRead(path))
			{
				MemoryStream ms = new MemoryStream();
				await fs.CopyToAsync(ms);

				return ms;
			}
		}

		/// <summary>
		/// A file under maxSize is passed through byte for byte. A larger one goes through
		/// CropImage, and its null result, when nothing got small enough, is returned as is.
		/// </summary>
		public async Task<MemoryStream> LoadImage(string pathName, long maxSize)
		{
			try
			{
				MemoryStream fileStream = null;

				if (CheckImageSize(pathName, maxSize))
				{
					fileStream = await GetMemoryStream(pathName);
				}
				else
				{
					fileStream = await CropImage(pathName, maxSize);
				}

				return fileStream;
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
				return null;
			}
		}

		public void OpenGallery()
		{
			try
			{
				Intent intent = new Intent(Intent.ActionPick);
				intent.SetType("image/*");
				intent.PutExtra(Intent.ExtraAllowMultiple, true);
				intent.SetAction(Intent.ActionGetContent);

				var activity = (Activity)Forms.Context;
				// Request code 100 is not checked on return. MainActivity.OnActivityResult
				// forwards any result whose URIs contain the image or document marker text.
				activity.StartActivityForResult(
					Intent.CreateChooser(intent, Texts.SelectImage), 100);
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
			}
		}

		public void HandleMultipleImageSelection(object data)
		{
			// Anything that is not an Intent, null included, is ignored, and no message is sent.
			if (!(data is Intent intent))
				return;

			var filePathList = new List<string>();
			ClipData clipData = intent.ClipData;
			// A multiple selection arrives as ClipData, and a single pick only in Data. URIs that
			// resolve to no path, or to a file that doesn't exist, are dropped without notice.
			if (clipData != null)
			{
				for (var i = 0; i < clipData.ItemCount; i++)
				{
					var item = clipData.GetItemAt(i);
					var filePath = GetRealPathFromURI(item.Uri);
					if (!string.IsNullOrEmpty(filePath)
						&& File.Exists(filePath))
						filePathList.Add(filePath);
				}
			}
			else
			{ // in case it uploads a single photo or document
				var filePath = GetRealPathFromURI(intent.Data);
				if (!string.IsNullOrEmpty(filePath)
					&& File.Exists(filePath))
					filePathList.Add(filePath);
			}

			// More than ten paths only triggers a suggestion, and the full list is still sent
			// below.
			if (filePathList.Count > 10)
				PopupService.ShowAlert(Texts.SuggestionToUpload10ImagesOrLess);

			MessagingCenter.Send(filePathList, MessagingActionType.MultiImageSelect);
		}

		string GetRealPathFromURI(Android.Net.Uri contentURI)
		{
			// A null URI gives null and a failure gives an empty string. The caller's
			// IsNullOrEmpty check filters out both.
			if (contentURI == null) return null;

			try
			{
				return GetPathForImage(contentURI);
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
			}

			return string.Empty;
		}
		private string GetPathForImage(Android.Net.Uri baseUri)
		{
			var filePath = string.Empty;

			if (IsExternalStorageDocument(baseUri))
			{
				// External storage document ids have the form "primary:DCIM/a.jpg", and the part
				// after the colon is appended to the primary storage root. Ids for other volumes
				// leave the path empty.
				string[] docId = DocumentsContract.GetDocumentId(baseUri)?.Split(':');
				var type = docId?.ElementAtOrDefault(0);
				if (Primary.Equals(type, StringComparison.InvariantCultureIgnoreCase)
							 && docId.Length > 1)
				{
					filePath = Android.OS.Environment.ExternalStorageDirectory + "/" + docId[1];
				}
			}
			else
			{
				filePath = GetImagePathFromUri(baseUri);
			}

			return filePath;
		}

		string GetImagePathFromUri(Android.Net.Uri baseUri)
		{
			Context currContext = Android.App.Application.Context;
			var id = string.Empty;
			using (var cursor = currContext.ContentResolver.Query(baseUri, null, null, null, null))
			{
				// The first column of the first row is taken as the document id, and only the part
				// after its last colon is kept: "image:42" gives "42".
				cursor.MoveToFirst();
				var docId = cursor.GetString(0);
				id = docId.Substring(docId.LastIndexOf(":") + 1);
			}
			Android.Net.Uri contentUri;

			if (IsDownloadsDocument(baseUri))
			{
				// A non-numeric downloads id is returned as the path itself. For example,
				// "raw:/storage/emulated/0/Download/a.pdf" yields
				// "/storage/emulated/0/Download/a.pdf" after the split.
				if (!long.TryParse(id, out long newid))
					return id;
				contentUri = ContentUris.WithAppendedId(Android.Net.Uri.Parse(DownloadFolderUriString), newid);
			}
			else
			{
				// For a non-numeric id long.Parse throws here. GetRealPathFromURI catches the
				// exception and returns an empty string.
				contentUri = ContentUris.WithAppendedId(
					MediaStore.Images.Media.ExternalContentUri,
					long.Parse(id));
			}

			var cursorLoader = currContext.ContentResolver.Query(contentUri, null, null, null, null);
			try
			{
				if (cursorLoader == null)
					return string.Empty;
				cursorLoader.MoveToFirst();

				// The DATA column holds the file system path. If the provider lacks that column,
				// GetColumnIndexOrThrow throws, which also ends in an empty result upstream.
				var columnIndex = cursorLoader.GetColumnIndexOrThrow(MediaStore.Images.ImageColumns.Data);

				return cursorLoader.GetString(columnIndex);
			}
			finally
			{
				cursorLoader?.Dispose();
			}
		}

		bool IsExternalStorageDocument(Android.Net.Uri uri)
		{
			return ExternalStorage.Equals(uri.Authority);
		}

		bool IsDownloadsDocument(Android.Net.Uri uri)
		{
			return DonwloadFolder.Equals(uri.Authority);
		}

	}

	/// <summary>
	/// Size arithmetic for resizing images.
	/// </summary>
	internal static class ImageHelper
	{
		/// <summary>
		/// Scales both sides by one factor, the smaller of the two limits' ratios, so the result fits
		/// both limits and keeps the aspect ratio: 4000x3000 within 1000x1000 gives 1000x750.
		/// </summary>
		public static (float width, float height) CalculateScaledImageSize(int width, int height, float maxWidth, float maxHeight)
		{
			float scaleFactor = Math.Min(maxWidth / width, maxHeight / height);
			return (width * scaleFactor, height * scaleFactor);
		}
	}

	/// <summary>
	/// Names of the MessagingCenter messages that the image service sends.
	/// </summary>
	internal static class MessagingActionType
	{
		/// <summary>
		/// Sent with the list of file paths picked in the gallery.
		/// </summary>
		public const string MultiImageSelect = nameof(MultiImageSelect);
	}
}
