using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;

namespace Add_in_fix
{
	/// <summary>
	/// The start: the settings key, the tray icon and the 15-second timer, running until "Exit".
	/// </summary>
	[StandardModule]
	internal sealed class Program
	{
		[STAThread]
		public static void Main()
		{
			Program.CreateSettings();
			// Making Form1 puts its icon in the tray; the form itself is never shown.
			Form1 trayIcon = My.MyProject.Forms.Form1;
			CTestForATimer timer = new CTestForATimer();
			timer.startTimer();
			Application.Run();
		}

		/// <summary>
		/// Creates the settings key that every tick reads, with Activate = "1" when that value is absent.
		/// </summary>
		public static void CreateSettings()
		{
			RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\BrideLio\\AddinFix");
			if (settingsKey.GetValue("Activate") == null)
			{
				settingsKey.SetValue("Activate", "1");
			}
			settingsKey.Close();
		}
	}
}
