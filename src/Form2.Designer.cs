using System;
using System.CodeDom;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Add_in_fix
{
	[DesignerGenerated]
	public class Form2 : Form
	{
		private IContainer components;

		[AccessedThroughProperty("Label1")]
		private Label _Label1;

		[AccessedThroughProperty("Timer1")]
		private Timer _Timer1;

		[DebuggerNonUserCode]
		public Form2()
		{
			this.Load += new EventHandler(this.Form2_Load);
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Form2));
			this.Label1 = new Label();
			this.Timer1 = new Timer(this.components);
			this.SuspendLayout();
			this.Label1.Location = new Point(12, 9);
			this.Label1.Name = "Label1";
			this.Label1.Size = new Size(268, 366);
			this.Label1.TabIndex = 0;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(292, 395);
			this.Controls.Add(this.Label1);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "Form2";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "BrideLio Add-in-Fix";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		internal virtual Label Label1
		{
			[DebuggerNonUserCode]
			get
			{
				return this._Label1;
			}
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			set
			{
				this._Label1 = value;
			}
		}

		internal virtual Timer Timer1
		{
			[DebuggerNonUserCode]
			get
			{
				return this._Timer1;
			}
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			set
			{
				EventHandler value2 = new EventHandler(this.Timer1_Tick);
				if (this._Timer1 != null)
				{
					this._Timer1.Tick -= value2;
				}
				this._Timer1 = value;
				if (this._Timer1 != null)
				{
					this._Timer1.Tick += value2;
				}
			}
		}

		private void Timer1_Tick(object sender, EventArgs e)
		{
			this.Close();
		}

		private void Form2_Load(object sender, EventArgs e)
		{
			int x = checked(Screen.PrimaryScreen.WorkingArea.Width - 400);
			int y = checked(Screen.PrimaryScreen.WorkingArea.Height - 270);
			this.Location = new Point(x, y);
		}
	}
}
