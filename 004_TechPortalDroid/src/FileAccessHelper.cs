/*
 * Resolves files in the app's personal folder. GetLocalDbFilePath copies a missing database in
 * from the bundled asset of the same name through CopyFile, then DeleteFiles removes the other
 * files that share the database prefix. WriteLocalFile overwrites a file there with the given
 * bytes. Failures are reported through ReportService instead of being thrown, except a missing
 * asset in GetLocalDbFilePath.
 */
using System;
using System.IO;
using Android.Content.Res;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

namespace TechPortal.Droid
{
	public class FileAccessHelper
	{
		static Environment.SpecialFolder PersonalFolder => Environment.SpecialFolder.Personal;
		public static string DocumentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		public static string GetLocalDbFilePath(string filename)
		{
			string docFolder = Environment.GetFolderPath(PersonalFolder);
			string sqldbPath = Path.Combine(docFolder, filename);

			if (!File.Exists(sqldbPath))
			{
				// If the copy fails and leaves no file, the cleanup below is skipped and the
				// returned path points to nothing.
				CopyFile(sqldbPath, Android.App.Application.Context.Assets.Open(filename));

				if (File.Exists(sqldbPath))
					DeleteFiles(sqldbPath);
			}
			return sqldbPath;
		}

		public static void CopyFile(string destPath, Stream source)
		{
			if (!source.CanRead)
				return;
			// This is set only after CreateNew has made the file, so a failure deletes only a
			// partial copy written by this call. CreateNew throws on a file that already exists,
			// so such a file is never deleted.
			bool created = false;
			try
			{
				using (var br = new BinaryReader(source))
				{
					using (var fs = new FileStream(destPath, FileMode.CreateNew))
					{
						created = true;
						using (var bw = new BinaryWriter(fs))
						{
							var buffer = new byte[2048];
							int length;

							while ((length = br.Read(buffer, 0, buffer.Length)) > 0)
							{
								bw.Write(buffer, 0, length);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
				if (created)
				{
					try { File.Delete(destPath); } catch (Exception delEx) { ReportService.Report(delEx); }
				}
			}
		}
		private static void DeleteFiles(string dbPath)
		{
			try
			{
				// The wildcard also matches files with a suffix, such as
				// "TechPortalLocalData.db3-journal". Only the exact dbPath survives.
				var records = Directory.GetFiles(Environment.GetFolderPath(PersonalFolder), "TechPortalLocalData.db3*");
				foreach (var sFile in records)
				{
					if (sFile != dbPath)
						File.Delete(sFile);
				}
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
			}
		}
		public static bool WriteLocalFile(string fileName, byte[] data)
		{
			try
			{
				AssetManager assets = Android.App.Application.Context.Assets;

				string[] lst = Directory.GetFiles(DocumentPath);

				string strFilePath = Path.Combine(DocumentPath, fileName);
				if (File.Exists(strFilePath))
				{
					File.Delete(strFilePath);
				}

				File.WriteAllBytes(strFilePath, data);
				return true;
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
				return false;
			}
		}
	}
}
