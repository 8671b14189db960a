/*
 * On startup, checks for a marker file beside the executable; if it is missing, shows a notice,
 * copies both start-menu files into a backup folder and then writes the marker, so the backup runs
 * only once before the main window opens.
 */
using System;
using System.IO;

using System.Windows.Forms;
using System.Reflection; // for startup path

namespace VelviNo
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[MTAThread]
		static void Main()
		{
			isInstalled();
			Application.Run(new MainWindow());
		}

		static void isInstalled()
		{
			string f = "install.dat";
			// CodeBase is a URI, so LocalPath turns it into a file path before the directory is
			// taken.
			string p = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath;
			p = Path.GetDirectoryName(p);
			startuppath = p;
			string final = Path.Combine(p, f);
			if (!File.Exists(final))
			{
				MessageBox.Show("It looks like it's your first time to" +
					" use GALROVIA Armids. Armids will now backup your " +
					"Portrait and Lanscape Start Menu Form"
				);
				CopyToCache(portraitpath);
				CopyToCache(landscapepath);
				// The marker is written only after both copies, so a copy that throws leaves no
				// marker and the backup runs again next start.
				using (var writer = new StreamWriter(final))
				{
					writer.Write("noypi");
				}
			}
		}

		public static void CopyToCache(string file)
		{
			string p = "\\Windows\\GALROVIAAppData";
			if (!Directory.Exists(p))
			{
				Directory.CreateDirectory(p);
			}
			string p1 = Assembly.GetExecutingAssembly().GetName().CodeBase;
			p1 = Path.GetDirectoryName(p1);
			// Takes the last segment of the executable's folder, e.g. a directory ending in Armids
			// gives Armids.
			p1 = Path.GetFileNameWithoutExtension(p1);
			p = Path.Combine(p, p1);
			if (!Directory.Exists(p))
			{
				Directory.CreateDirectory(p);
			}

			string final = Path.Combine(p, Path.GetFileName(file));
			// File.Copy without overwrite throws when the target exists, so an older copy is
			// deleted first.
			if (File.Exists(final))
			{
				File.Delete(final);
			}
			File.Copy(file, final);
		}

		public static string startuppath = "";
		public static string portraitpath = "\\Windows\\StartMenu_Portrait_192DPI.cpr";
		public static string landscapepath = "\\Windows\\StartMenu_Landscape_192DPI.cpr";
	}
}
