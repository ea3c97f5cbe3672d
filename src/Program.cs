/*
 * Enables visual styles, then runs the main window until it is closed.
 */
using System;
using System.Windows.Forms;

namespace MegamicrosACQ256
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new Principale());
		}
	}
}
