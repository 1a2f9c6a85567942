using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Add_in_fix.My
{
	/// <summary>
	/// Hands out the program's one instance of each form.
	/// </summary>
	[StandardModule, HideModuleName]
	internal sealed class MyProject
	{
		private static readonly MyForms m_MyForms = new MyForms();

		internal static MyForms Forms
		{
			[DebuggerHidden]
			get
			{
				return MyProject.m_MyForms;
			}
		}

		/// <summary>
		/// Each property makes a new form when there is none yet or the last one was closed (disposed).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal sealed class MyForms
		{
			public AboutBox1 m_AboutBox1;

			public Form1 m_Form1;

			public Form2 m_Form2;

			public AboutBox1 AboutBox1
			{
				[DebuggerHidden]
				get
				{
					this.m_AboutBox1 = MyForms.Create__Instance__<AboutBox1>(this.m_AboutBox1);
					return this.m_AboutBox1;
				}
			}

			public Form1 Form1
			{
				[DebuggerHidden]
				get
				{
					this.m_Form1 = MyForms.Create__Instance__<Form1>(this.m_Form1);
					return this.m_Form1;
				}
			}

			public Form2 Form2
			{
				[DebuggerHidden]
				get
				{
					this.m_Form2 = MyForms.Create__Instance__<Form2>(this.m_Form2);
					return this.m_Form2;
				}
			}

			[DebuggerHidden]
			private static T Create__Instance__<T>(T Instance) where T : Form, new()
			{
				if (Instance == null || Instance.IsDisposed)
				{
					return new T();
				}
				return Instance;
			}
		}
	}
}
