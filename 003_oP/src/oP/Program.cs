using System;
using System.IO;
using System.Windows.Forms;

namespace oP
{
	static class Program
	{
		/// <summary>
		/// oP.exe [-minimized] [data file]; without a file, data.xml in an oP folder under the
		/// user's application data. A file that does not exist yet starts from the shipped document.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			bool minimized = false;
			string file_name = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "oP", "data.xml");
			foreach (string arg in args)
			{
				if (arg == "-minimized")
					minimized = true;
				else
					file_name = arg;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file_name)));
			string open_name = File.Exists(file_name) ? file_name : Path.Combine(Application.StartupPath, "data.xml");
			Application.Run(new MainForm(open_name, file_name, minimized));
		}
	}
}
