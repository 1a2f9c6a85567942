using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Add_in_fix.My;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Add_in_fix.Tests
{
	public class JobTests : IDisposable
	{
		private const string SettingsPath = "SOFTWARE\\BrideLio\\AddinFix";

		public void Dispose()
		{
			Registry.CurrentUser.DeleteSubKeyTree(SettingsPath, false);
		}

		private static void SetActivate(string value)
		{
			RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey(SettingsPath);
			settingsKey.SetValue("Activate", value);
			settingsKey.Close();
		}

		/// <summary>One tick of the program's own timer, which is then stopped.</summary>
		private static void Tick()
		{
			CTestForATimer timer = new CTestForATimer();
			typeof(CTestForATimer).GetMethod("tmr_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(timer, new object[] { null, EventArgs.Empty });
			((Timer)typeof(CTestForATimer).GetField("tmr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(timer)).Enabled = false;
		}

		[Fact]
		public void Start_ShowsTrayIconAndCreatesSettingsOnlyWhenAbsent()
		{
			NotifyIcon tray = MyProject.Forms.Form1.notifyIcon1;
			Assert.True(tray.Visible);
			Assert.Equal("Add-in-Fix", tray.Text);
			Assert.NotNull(tray.Icon);
			Assert.Equal(new[] { "About", "Exit" }, tray.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text));

			Registry.CurrentUser.DeleteSubKeyTree(SettingsPath, false);
			Program.CreateSettings();
			Assert.Equal("1", Registry.CurrentUser.OpenSubKey(SettingsPath).GetValue("Activate"));
			SetActivate("0");
			Program.CreateSettings();
			Assert.Equal("0", Registry.CurrentUser.OpenSubKey(SettingsPath).GetValue("Activate"));
		}

		[Fact]
		public void OutlookRepair_WithoutOutlookClearsListsOnlyWhenActivated()
		{
			NotifyIcon tray = MyProject.Forms.Form1.notifyIcon1;
			tray.Text = "Add-in-Fix";
			SetActivate("0");
			Tick();
			Assert.Contains("Search.OutlookToolbar", Module1.stuffwedontchekagain.Cast<string>());
			Assert.Contains("Search.OutlookToolbar", Module1.stuffwedontchekagain2.Cast<string>());
			Assert.Equal("Add-in-Fix", tray.Text);

			SetActivate("1");
			Tick();
			Assert.Equal("Add-in-Fix (inactive, no Outlook connection.)", tray.Text);
			Assert.Empty(Module1.stuffwedontchekagain);
			Assert.Empty(Module1.stuffwedontchekagain2);
		}

		[Fact]
		public void AboutMenu_ShowsAboutBoxWithAddinListAndRestartButton()
		{
			Form1 tray = MyProject.Forms.Form1;
			tray.notifyIcon1.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "About").PerformClick();
			AboutBox1 about = MyProject.Forms.AboutBox1;
			try
			{
				Assert.True(about.Visible);
				Assert.Contains(about.Label2, about.Controls.Cast<Control>());
				Assert.Contains(about.Button1, about.Controls.Cast<Control>());
			}
			finally
			{
				about.Close();
			}
		}
	}
}
