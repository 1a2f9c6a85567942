/*
 * Tests that drive the tray program through its own forms, its settings key under
 * HKEY_CURRENT_USER and one call of its private timer handler. Each test reads or writes the same
 * registry keys and the shared default form instances from MyProject.Forms, so parallel runs are
 * switched off. Dispose deletes the settings key after every test, and each test rebuilds the
 * state it needs with SetActivate. Tick runs one sweep on demand, so the results can be checked
 * right after the call.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Add_in_fix.My;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Add_in_fix.Tests
{
	public class AddinFixTests : IDisposable
	{
		/// <summary>
		/// Key that holds the "Activate" string value that CreateSettings and the timer sweep read.
		/// </summary>
		private const string SettingsPath = "SOFTWARE\\BrideLio\\AddinFix";

		/// <summary>
		/// xUnit makes a new instance for each test and disposes it afterwards; false lets the
		/// delete pass quietly when the key is already gone.
		/// </summary>
		public void Dispose()
		{
			Registry.CurrentUser.DeleteSubKeyTree(SettingsPath, false);
		}

		/// <summary>
		/// CreateSubKey opens the key, or makes it when it is absent, so this works after Dispose
		/// has removed it.
		/// </summary>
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
			// Reflection calls the private handler directly with a null sender, so one sweep runs
			// at once without waiting for the interval; the next line turns tmr off so this
			// instance cannot fire again while a later test pumps messages.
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

			// Starting from no key, CreateSettings writes "1"; after SetActivate("0") a second
			// call leaves "0", so existing settings are never overwritten.
			Registry.CurrentUser.DeleteSubKeyTree(SettingsPath, false);
			Program.CreateSettings();
			Assert.Equal("1", Registry.CurrentUser.OpenSubKey(SettingsPath).GetValue("Activate"));
			SetActivate("0");
			Program.CreateSettings();
			Assert.Equal("0", Registry.CurrentUser.OpenSubKey(SettingsPath).GetValue("Activate"));
		}

		[Fact]
		public void Sweep_DeletesDisabledItemsUnderBothHivesAndShowsSelfClosingPopup()
		{
			SetActivate("0");
			// The extra value and subkey show that the whole DisabledItems tree is deleted.
			// Version 20.0 here and 10.0 under LocalMachine show that the sweep is not tied to one
			// version number.
			RegistryKey userKey = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Office\\20.0\\Outlook\\Resiliency\\DisabledItems");
			userKey.SetValue("item", new byte[] { 1 });
			userKey.CreateSubKey("sub").Close();
			userKey.Close();
			Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Office\\10.0\\Outlook\\Resiliency\\DisabledItems").Close();
			try
			{
				Tick();
				Assert.Null(Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Office\\20.0\\Outlook\\Resiliency\\DisabledItems"));
				Assert.Null(Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\10.0\\Outlook\\Resiliency\\DisabledItems"));
				Form2 popup = MyProject.Forms.Form2;
				Assert.True(popup.Visible);
				Assert.StartsWith("Outlook disabled a com add-in.", popup.Label1.Text);
				Assert.True(popup.Timer1.Enabled);
				Assert.Equal(15000, popup.Timer1.Interval);
			}
			finally
			{
				// Cleanup runs even when an assert fails, so the popup and the test Office trees
				// do not leak into later tests.
				MyProject.Forms.Form2.Close();
				Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\Office\\20.0", false);
				Registry.LocalMachine.DeleteSubKeyTree("Software\\Microsoft\\Office\\10.0", false);
			}
		}

		[Fact]
		public void Sweep_GoesOnWhenTheMachineWideKeyCannotBeDeleted()
		{
			SetActivate("0");
			Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Office\\11.0\\Outlook\\Resiliency\\DisabledItems").Close();
			Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Office\\12.0\\Outlook\\Resiliency\\DisabledItems").Close();
			// Mono keeps HKLM in files; an immutable key folder cannot be deleted, as for a user
			// without administrator rights.
			string folder = "/etc/mono/registry/LocalMachine/software/microsoft/office/11.0/outlook/resiliency/disableditems";
			// The immutable flag makes deleting this folder fail, so the LocalMachine delete
			// throws inside the sweep.
			Process.Start("chattr", "+i " + folder).WaitForExit();
			try
			{
				Tick();
				// The machine-wide key survives while the user key is still removed, so a failure
				// in one hive does not stop the other.
				Assert.NotNull(Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\11.0\\Outlook\\Resiliency\\DisabledItems"));
				Assert.Null(Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Office\\12.0\\Outlook\\Resiliency\\DisabledItems"));
			}
			finally
			{
				// The flag must be cleared first, or the DeleteSubKeyTree below fails as well.
				Process.Start("chattr", "-i " + folder).WaitForExit();
				MyProject.Forms.Form2.Close();
				Registry.CurrentUser.DeleteSubKeyTree("Software\\Microsoft\\Office\\12.0", false);
				Registry.LocalMachine.DeleteSubKeyTree("Software\\Microsoft\\Office\\11.0", false);
			}
		}

		[Fact]
		public void OutlookRepair_WithoutOutlookClearsListsOnlyWhenActivated()
		{
			NotifyIcon tray = MyProject.Forms.Form1.notifyIcon1;
			// The text is reset because an earlier test may have left the "inactive" text on the
			// shared tray icon.
			tray.Text = "Add-in-Fix";
			SetActivate("0");
			// With Activate "0", both lists keep their "Search.OutlookToolbar" entry and the tray
			// text stays as it is.
			Tick();
			Assert.Contains("Search.OutlookToolbar", Module1.stuffwedontchekagain.Cast<string>());
			Assert.Contains("Search.OutlookToolbar", Module1.stuffwedontchekagain2.Cast<string>());
			Assert.Equal("Add-in-Fix", tray.Text);

			SetActivate("1");
			// With Activate "1" and no Outlook reachable, the tick marks the tray text inactive
			// and empties both lists.
			Tick();
			Assert.Equal("Add-in-Fix (inactive, no Outlook connection.)", tray.Text);
			Assert.Empty(Module1.stuffwedontchekagain);
			Assert.Empty(Module1.stuffwedontchekagain2);
		}

		[Fact]
		public void AboutMenu_ShowsAboutBoxWithAddinListAndRestartButton()
		{
			Form1 tray = MyProject.Forms.Form1;
			// PerformClick raises Click, which the handler attached in the AboutToolStripMenuItem
			// setter receives.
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

		[Fact]
		public void Popup_ClosesWhenItsTimerFiresAndIsMadeAnewAfterwards()
		{
			Form2 popup = MyProject.Forms.Form2;
			popup.Show();
			// A 50 ms interval keeps the wait short, and the five-second deadline stops the loop
			// from hanging if the popup never closes.
			popup.Timer1.Interval = 50;
			popup.Timer1.Enabled = true;
			DateTime end = DateTime.Now.AddSeconds(5);
			while (!popup.IsDisposed && DateTime.Now < end)
			{
				Application.DoEvents();
			}
			Assert.True(popup.IsDisposed);
			// After the popup is disposed, MyProject.Forms hands out a new instance instead of the
			// closed one.
			Assert.NotSame(popup, MyProject.Forms.Form2);
		}
	}
}
