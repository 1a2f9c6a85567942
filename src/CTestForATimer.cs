/*
 * Polls every 15 seconds to bring back Outlook COM add-ins that Outlook has switched off. Each
 * tick first deletes any Resiliency\DisabledItems key for Office versions 10.0 to 20.0, both
 * machine-wide and per-user, and shows Form2 when it finds one. If the per-user setting Activate
 * is "1", it then attaches to a running Outlook through late binding and lists every add-in's
 * ProgID on AboutBox1. For each add-in that is not connected, it sets the per-user LoadBehavior
 * and connects the add-in. Two shared lists in Module1 record the ProgIDs already handled or
 * failed, so these are skipped until the Outlook connection is lost.
 */
using System;
using System.CodeDom;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;

namespace Add_in_fix
{
	public class CTestForATimer
	{
		/// <summary>
		/// Windows Forms timer, so ticks run on the UI thread and can touch the forms directly; it
		/// stays off until startTimer is called.
		/// </summary>
		private Timer tmr;

		public CTestForATimer()
		{
			this.tmr = new Timer();
			this.tmr.Tick += new EventHandler(this.tmr_Tick);
			// One pass every 15 seconds once started.
			this.tmr.Interval = 15000;
		}

		public void startTimer()
		{
			this.tmr.Enabled = true;
		}

		private void tmr_Tick(object sender, EventArgs e)
		{
			// skip becomes true only after GetObject has reached a running Outlook; the outer
			// catch uses it to tell a missing Outlook apart from a failure later in the pass.
			bool skip = false;
			// Kept off for the whole pass and turned back on at the end, because the DoEvents
			// loops below pump messages and would otherwise let another tick start inside this
			// one.
			this.tmr.Enabled = false;
			// Added on every tick so that both lists keep this ProgID out of the LoadBehavior and
			// Connect steps, even after the outer catch has cleared them.
			Module1.stuffwedontchekagain.Add("Search.OutlookToolbar");
			Module1.stuffwedontchekagain2.Add("Search.OutlookToolbar");
			// Tries each version key from 10.0 through 20.0, eleven in all; a version with no key
			// is simply passed over.
			int officeVersion = 10;
			string disabledItemsPath;
			do
			{
				disabledItemsPath = "Software\\Microsoft\\Office\\" + Conversions.ToString(officeVersion) + ".0\\Outlook\\Resiliency\\DisabledItems";
				RegistryKey disabledItemsKey = Registry.LocalMachine.OpenSubKey(disabledItemsPath);
				if (disabledItemsKey != null)
				{
					// Closed before deletion since the handle only served to test that the key
					// exists.
					disabledItemsKey.Close();
					// Without administrator rights the machine-wide key cannot be deleted; the tick
					// then goes on without the pop-up, and the next tick tries again.
					try
					{
						Registry.LocalMachine.DeleteSubKeyTree(disabledItemsPath);
						My.MyProject.Forms.Form2.Label1.Text = "";
						My.MyProject.Forms.Form2.Label1.Text = "Outlook disabled a com add-in. Add-in fix re-enabled it. You will however have to restart Outlook";
						My.MyProject.Forms.Form2.Label1.Refresh();
						// The pop-up shows, and Form2's own timer closes it when it fires, so this sets
						// a 15-second auto-close.
						My.MyProject.Forms.Form2.Timer1.Interval = 15000;
						My.MyProject.Forms.Form2.Timer1.Enabled = true;
						My.MyProject.Forms.Form2.Show();
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						ProjectData.ClearProjectError();
					}
				}
				officeVersion = checked(officeVersion + 1);
			}
			while (officeVersion <= 20);
			// Same scan over HKEY_CURRENT_USER for versions 10.0 to 20.0, with the same pop-up
			// when a key is removed.
			int userOfficeVersion = 10;
			do
			{
				string userDisabledItemsPath = "Software\\Microsoft\\Office\\" + Conversions.ToString(userOfficeVersion) + ".0\\Outlook\\Resiliency\\DisabledItems";
				RegistryKey userDisabledItemsKey = Registry.CurrentUser.OpenSubKey(userDisabledItemsPath);
				if (userDisabledItemsKey != null)
				{
					userDisabledItemsKey.Close();
					Registry.CurrentUser.DeleteSubKeyTree(userDisabledItemsPath);
					My.MyProject.Forms.Form2.Label1.Text = "";
					My.MyProject.Forms.Form2.Label1.Text = "Outlook disabled a com add-in. Add-in fix re-enabled it. You will however have to restart Outlook";
					My.MyProject.Forms.Form2.Label1.Refresh();
					My.MyProject.Forms.Form2.Timer1.Interval = 15000;
					My.MyProject.Forms.Form2.Timer1.Enabled = true;
					My.MyProject.Forms.Form2.Show();
				}
				userOfficeVersion = checked(userOfficeVersion + 1);
			}
			while (userOfficeVersion <= 20);
			RegistryKey settingsKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\BrideLio\\AddinFix");
			// The start creates the settings key when it is absent, so OpenSubKey finds it here.
			string activate = Conversions.ToString(settingsKey.GetValue("Activate"));
			settingsKey.Close();
			// Only the exact string "1", compared as binary, turns on the add-in repair; any other
			// value ends the pass after the registry cleanup.
			if (activate != null && Operators.CompareString(activate, "1", false) == 0)
			{
				int switchedOn = 0;
				try
				{
					My.MyProject.Forms.Form1.notifyIcon1.Text = "Add-in-Fix connecting to Outlook";
					// GetObject with no path attaches to an Outlook that is already running and
					// throws if none is, which lands in the outer catch while skip is still false.
					object outlook = RuntimeHelpers.GetObjectValue(Interaction.GetObject(null, "Outlook.Application"));
					skip = true;
					My.MyProject.Forms.Form1.notifyIcon1.Text = "Add-in-Fix (monitoring Outlook)";
					int i = 1;
					string addinList = "detected Outlook com Add-ins\r\n";
					My.MyProject.Forms.AboutBox1.Label2.Refresh();
					// The COM collection is indexed from 1, so the loop runs while i differs from
					// Count + 1 and re-reads Count each round; with Count = 3 it visits 1, 2 and 3
					// and stops at 4.
					while (Operators.ConditionalCompareObjectNotEqual(i, Operators.AddObject(NewLateBinding.LateGet(NewLateBinding.LateGet(outlook, null, "COMAddIns", new object[0], null, null, null), null, "Count", new object[0], null, null, null), 1), false))
					{
						string listSoFar = addinList + "\r\n";
						object comAddIns = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(outlook, null, "comaddins", new object[0], null, null, null));
						object[] itemArgs = new object[1];
						itemArgs[0] = i;
						// copyBack marks the argument as by-reference; if the late-bound call
						// reports it was passed that way, the value it may have changed is copied
						// back into i.
						bool[] copyBack = new bool[1];
						copyBack[0] = true;
						object addin = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(comAddIns, null, "item", itemArgs, null, null, copyBack));
						if (copyBack[0])
						{
							i = Conversions.ToInteger(itemArgs[0]);
						}
						// Each round adds a line break and the next ProgID, so the heading is
						// followed by a blank line and then one ProgID per line.
						addinList = Conversions.ToString(Operators.ConcatenateObject(listSoFar, NewLateBinding.LateGet(addin, null, "progid", new object[0], null, null, null)));
						i = checked(i + 1);
					}
					i = 1;
					My.MyProject.Forms.AboutBox1.Label2.Text = addinList;
					My.MyProject.Forms.AboutBox1.Label2.Refresh();
					while (Operators.ConditionalCompareObjectNotEqual(i, Operators.AddObject(NewLateBinding.LateGet(NewLateBinding.LateGet(outlook, null, "COMAddIns", new object[0], null, null, null), null, "Count", new object[0], null, null, null), 1), false))
					{
						object comAddIns = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(outlook, null, "COMAddIns", new object[0], null, null, null));
						object[] itemArgs = new object[1];
						itemArgs[0] = i;
						bool[] copyBack = new bool[1];
						copyBack[0] = true;
						object addin = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(comAddIns, null, "Item", itemArgs, null, null, copyBack));
						if (copyBack[0])
						{
							i = Conversions.ToInteger(itemArgs[0]);
						}
						// Only add-ins whose Connect property is False go through the two repair
						// steps below; connected ones are left alone.
						if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(addin, null, "Connect", new object[0], null, null, null), false, false))
						{
							object disabledAddIns = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(outlook, null, "COMAddIns", new object[0], null, null, null));
							object[] disabledArgs = new object[1];
							disabledArgs[0] = i;
							bool[] disabledCopyBack = new bool[1];
							disabledCopyBack[0] = true;
							object disabledAddin = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(disabledAddIns, null, "Item", disabledArgs, null, null, disabledCopyBack));
							if (disabledCopyBack[0])
							{
								i = Conversions.ToInteger(disabledArgs[0]);
							}
							string progId = Conversions.ToString(NewLateBinding.LateGet(disabledAddin, null, "progid", new object[0], null, null, null));
							string outlookVersion = Strings.Left(Conversions.ToString(NewLateBinding.LateGet(outlook, null, "version", new object[0], null, null, null)), 4);
							// Per-user add-in key named by the ProgID; if it doesn't exist,
							// OpenSubKey returns null and the registry step is skipped without
							// recording the ProgID.
							string addinKeyPath = "Software\\Microsoft\\Office\\Outlook\\Addins\\" + progId;
							try
							{
								int j = 0;
								bool alreadyHandled = false;
								// Linear scan of the handled list; with Count 0, last is -1 and
								// the loop body never runs.
								int last = checked(Module1.stuffwedontchekagain.Count - 1);
								while (j <= last)
								{
									if (Operators.ConditionalCompareObjectEqual(Module1.stuffwedontchekagain[j], progId, false))
									{
										alreadyHandled = true;
									}
									j = checked(j + 1);
								}
								if (!alreadyHandled)
								{
									RegistryKey addinKey = Registry.CurrentUser.OpenSubKey(addinKeyPath, true);
									if (addinKey != null)
									{
										// LoadBehavior 3 asks Office to load the add-in at
										// startup, so it returns after Outlook restarts; the
										// ProgID is then recorded so later ticks skip it.
										addinKey.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
										addinKey.Close();
										switchedOn = checked(switchedOn + 1);
										Module1.stuffwedontchekagain.Add(progId);
									}
								}
							}
							catch (Exception ex)
							{
								ProjectData.SetProjectError(ex);
								// Recording the ProgID on failure keeps this message from coming
								// back on every tick.
								Module1.stuffwedontchekagain.Add(progId);
								My.MyProject.Forms.Form2.Label1.Text = "";
								My.MyProject.Forms.Form2.Label1.Text = string.Concat(new string[]
								{
									"BrideLio Add-in-Fix tried to make sure that the add-in ",
									progId,
									" would load after a restart of Outlook by adjusting the registry but adjusting the registry was not possible. Please report the error message to BrideLio so we can investigate the issue. The error is ",
									ex.ToString()
								});
								My.MyProject.Forms.Form2.Show();
								My.MyProject.Forms.Form2.Label1.Refresh();
								// Holds the pass until the user closes Form2, pumping messages so
								// the form stays usable; the polling timer is off meanwhile.
								while (My.MyProject.Forms.Form2.Visible)
								{
									Application.DoEvents();
								}
								ProjectData.ClearProjectError();
							}
							checked
							{
								try
								{
									int j = 0;
									bool alreadyConnected = false;
									int last = Module1.stuffwedontchekagain2.Count - 1;
									while (j <= last)
									{
										if (Operators.ConditionalCompareObjectEqual(Module1.stuffwedontchekagain2[j], progId, false))
										{
											alreadyConnected = true;
										}
										j++;
									}
									if (!alreadyConnected)
									{
										// Second step: sets Connect to True on the live add-in so
										// it works in the running Outlook without a restart; this
										// is tracked separately in stuffwedontchekagain2.
										object connectAddIns = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(outlook, null, "COMAddIns", new object[0], null, null, null));
										object[] connectArgs = new object[1];
										connectArgs[0] = i;
										bool[] connectCopyBack = new bool[1];
										connectCopyBack[0] = true;
										object connectAddin = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(connectAddIns, null, "Item", connectArgs, null, null, connectCopyBack));
										if (connectCopyBack[0])
										{
											i = Conversions.ToInteger(connectArgs[0]);
										}
										object[] connectValue = new object[1];
										connectValue[0] = true;
										NewLateBinding.LateSetComplex(connectAddin, null, "Connect", connectValue, null, null, false, true);
										switchedOn++;
										Module1.stuffwedontchekagain2.Add(progId);
									}
								}
								catch (Exception ex)
								{
									ProjectData.SetProjectError(ex);
									Module1.stuffwedontchekagain2.Add(progId);
									My.MyProject.Forms.Form2.Label1.Text = "";
									My.MyProject.Forms.Form2.Label1.Text = string.Concat(new string[]
									{
										"BrideLio Add-in-Fix tried to activate the add-in: ",
										progId,
										" because it is currently disabled, Had it succeeded, the add-in would have worked without you having to restart Outlook first. If you keep getting this message, about the same Add-in ",
										progId,
										", after restarting Outlook try this: Close Outlook, right click the Outlook Icon, select 'Run As Administrator' Also restart Add-in-Fix as Administrator (click the button in the 'About' menu of Add-in-Fix. This may enable Add-in-Fix to solve the problem for you. The error message we got while trying to activate the addin is: ",
										ex.ToString()
									});
									My.MyProject.Forms.Form2.Show();
									My.MyProject.Forms.Form2.Label1.Refresh();
									while (My.MyProject.Forms.Form2.Visible)
									{
										Application.DoEvents();
									}
									ProjectData.ClearProjectError();
								}
								// Runs after each disconnected add-in whether or not either step
								// succeeded; Update asks Outlook to refresh its COMAddIns
								// collection.
								NewLateBinding.LateCall(NewLateBinding.LateGet(outlook, null, "COMAddIns", new object[0], null, null, null), null, "update", new object[0], null, null, null, true);
							}
						}
						i = checked(i + 1);
					}
					// switchedOn counts successful steps, so one add-in whose LoadBehavior was set
					// and which was then connected adds 2.
					if (switchedOn > 0)
					{
						My.MyProject.Forms.Form2.Label1.Text = "";
						My.MyProject.Forms.Form2.Label1.Text = Conversions.ToString(switchedOn) + " Add-in(s) were switched On in Outlook. A restart of Outlook may be required before the add-ins work again";
						My.MyProject.Forms.Form2.Show();
						My.MyProject.Forms.Form2.Label1.Refresh();
					}
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					// Only a failure before Outlook was reached resets the tray text and clears
					// both lists, so every ProgID is tried again once Outlook runs; errors after
					// connecting keep the lists.
					if (!skip)
					{
						My.MyProject.Forms.Form1.notifyIcon1.Text = "Add-in-Fix (inactive, no Outlook connection.)";
						Module1.stuffwedontchekagain.Clear();
						Module1.stuffwedontchekagain2.Clear();
					}
					ProjectData.ClearProjectError();
				}
			}
			// Turns polling back on after every outcome the catches above handle.
			this.tmr.Enabled = true;
		}

		/// <summary>
		/// Asks Windows through the shell's runas verb to start this executable elevated with the
		/// given arguments, then exits so only the elevated copy keeps running; when already
		/// elevated, it does nothing.
		/// </summary>
		public static void RestartElevated(string args = "")
		{
			if (!IsRunningAsAdmin())
			{
				ProcessStartInfo processStartInfo = new ProcessStartInfo();
				processStartInfo.UseShellExecute = true;
				processStartInfo.WorkingDirectory = Environment.CurrentDirectory;
				processStartInfo.FileName = Application.ExecutablePath;
				processStartInfo.Verb = "runas";
				processStartInfo.Arguments = args;
				try
				{
					Process.Start(processStartInfo);
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
					return;
				}
				Application.Exit();
			}
		}

		/// <summary>
		/// Under UAC this is true only for an elevated token, not just for an account in the
		/// Administrators group.
		/// </summary>
		public static bool IsRunningAsAdmin()
		{
			WindowsIdentity current = WindowsIdentity.GetCurrent();
			WindowsPrincipal windowsPrincipal = new WindowsPrincipal(current);
			return windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
		}
	}
}
