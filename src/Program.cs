/*
 * Starts the configurator's main window. With --import-events FILE or --import-actions FILE it
 * imports that INI file instead and prints each name that failed to import, one a line.
 */
#region

using System;
using System.Windows.Forms;

#endregion

namespace Ralsavel.DVRClient.EventConfigurator
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			string[] failedNames;
			if (args.Length == 2 && args[0] == "--import-events")
				Import.ImportEvents(args[1], out failedNames);
			else if (args.Length == 2 && args[0] == "--import-actions")
				Import.ImportActions(args[1], out failedNames);
			else
			{
				Application.Run(new DeviceConfiguratorForm());
				return;
			}

			foreach (var name in failedNames)
				Console.WriteLine(name);
		}
	}
}
