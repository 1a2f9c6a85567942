using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Add_in_fix
{
	/// <summary>
	/// Lists the detected Outlook COM add-ins and restarts the program as administrator.
	/// </summary>
	[DesignerGenerated]
	public class AboutBox1 : Form
	{
		[AccessedThroughProperty("Label2")]
		private Label _Label2;

		[AccessedThroughProperty("Button1")]
		private Button _Button1;

		[DebuggerNonUserCode]
		public AboutBox1()
		{
			this.InitializeComponent();
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.Label2 = new Label();
			this.Button1 = new Button();
			this.SuspendLayout();
			this.Label2.Location = new Point(12, 9);
			this.Label2.Name = "Label2";
			this.Label2.Size = new Size(360, 200);
			this.Label2.TabIndex = 0;
			this.Button1.Location = new Point(12, 218);
			this.Button1.Name = "Button1";
			this.Button1.Size = new Size(360, 30);
			this.Button1.TabIndex = 1;
			this.Button1.Text = "Restart Add-in-Fix as Administrator";
			this.Button1.UseVisualStyleBackColor = true;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(384, 260);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.Button1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox1";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "About Add-in-Fix";
			this.ResumeLayout(false);
		}

		internal virtual Label Label2
		{
			[DebuggerNonUserCode]
			get
			{
				return this._Label2;
			}
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			set
			{
				this._Label2 = value;
			}
		}

		internal virtual Button Button1
		{
			[DebuggerNonUserCode]
			get
			{
				return this._Button1;
			}
			[MethodImpl(MethodImplOptions.Synchronized), DebuggerNonUserCode]
			set
			{
				EventHandler value2 = new EventHandler(this.Button1_Click);
				if (this._Button1 != null)
				{
					this._Button1.Click -= value2;
				}
				this._Button1 = value;
				if (this._Button1 != null)
				{
					this._Button1.Click += value2;
				}
			}
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			CTestForATimer.RestartElevated();
		}
	}
}
