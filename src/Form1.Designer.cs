using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Add_in_fix
{
	/// <summary>
	/// Holds the tray icon and its menu; the form itself is never shown.
	/// </summary>
	[DesignerGenerated]
	public class Form1 : Form
	{
		private IContainer components;

		[AccessedThroughProperty("notifyIcon1")]
		private NotifyIcon _notifyIcon1;

		[AccessedThroughProperty("ContextMenuStrip1")]
		private ContextMenuStrip _ContextMenuStrip1;

		[AccessedThroughProperty("AboutToolStripMenuItem")]
		private ToolStripMenuItem _AboutToolStripMenuItem;

		[AccessedThroughProperty("ExitToolStripMenuItem")]
		private ToolStripMenuItem _ExitToolStripMenuItem;

		[DebuggerNonUserCode]
		public Form1()
		{
			this.InitializeComponent();
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && this.components != null)
				{
					this.components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
			this.notifyIcon1 = new NotifyIcon(this.components);
			this.ContextMenuStrip1 = new ContextMenuStrip(this.components);
			this.AboutToolStripMenuItem = new ToolStripMenuItem();
			this.ExitToolStripMenuItem = new ToolStripMenuItem();
			this.ContextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			this.notifyIcon1.ContextMenuStrip = this.ContextMenuStrip1;
			this.notifyIcon1.Icon = (Icon)resources.GetObject("notifyIcon1.Icon");
			this.notifyIcon1.Text = "Add-in-Fix";
			this.notifyIcon1.Visible = true;
			this.ContextMenuStrip1.Items.AddRange(new ToolStripItem[]
			{
				this.AboutToolStripMenuItem,
				this.ExitToolStripMenuItem
			});
			this.ContextMenuStrip1.Name = "ContextMenuStrip1";
			this.AboutToolStripMenuItem.Name = "AboutToolStripMenuItem";
			this.AboutToolStripMenuItem.Text = "About";
			this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
			this.ExitToolStripMenuItem.Text = "Exit";
			this.Name = "Form1";
			this.Text = "Add-in-Fix";
			this.ContextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		internal virtual NotifyIcon notifyIcon1
		{
			[DebuggerNonUserCode]
			get
			{
				return this._notifyIcon1;
			}
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			set
			{
				this._notifyIcon1 = value;
			}
		}

		internal virtual ContextMenuStrip ContextMenuStrip1
		{
			[DebuggerNonUserCode]
			get
			{
				return this._ContextMenuStrip1;
			}
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			set
			{
				this._ContextMenuStrip1 = value;
			}
		}

		internal virtual ToolStripMenuItem AboutToolStripMenuItem
		{
			[DebuggerNonUserCode]
			get
			{
				return this._AboutToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			set
			{
				EventHandler value2 = new EventHandler(this.AboutToolStripMenuItem_Click);
				if (this._AboutToolStripMenuItem != null)
				{
					this._AboutToolStripMenuItem.Click -= value2;
				}
				this._AboutToolStripMenuItem = value;
				if (this._AboutToolStripMenuItem != null)
				{
					this._AboutToolStripMenuItem.Click += value2;
				}
			}
		}

		internal virtual ToolStripMenuItem ExitToolStripMenuItem
		{
			[DebuggerNonUserCode]
			get
			{
				return this._ExitToolStripMenuItem;
			}
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			set
			{
				EventHandler value2 = new EventHandler(this.ExitToolStripMenuItem_Click);
				if (this._ExitToolStripMenuItem != null)
				{
					this._ExitToolStripMenuItem.Click -= value2;
				}
				this._ExitToolStripMenuItem = value;
				if (this._ExitToolStripMenuItem != null)
				{
					this._ExitToolStripMenuItem.Click += value2;
				}
			}
		}

		private void AboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			My.MyProject.Forms.AboutBox1.Show();
		}

		private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.notifyIcon1.Visible = false;
			Application.Exit();
		}
	}
}
