using System;
using System.Windows.Forms;

namespace Tether_Control_Fixed_Speed
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new TetherControlForm());
		}
	}
}
