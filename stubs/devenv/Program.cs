// Stands in for Visual Studio: a plain IDE that opens a solution, loads the VShtmlhelp add-in,
// lists its Tools menu and runs the add-in's command as a user choosing it there would.
namespace devenv {
	using System;
	using EnvDTE;
	using Extensibility;

	class Program {
		[STAThread]
		static void Main(string[] args) {
			_DTE dte = new _DTE();
			if (args.Length > 0)
				dte.Solution.Open(args[0]);

			VShtmlhelp.Connect connect = new VShtmlhelp.Connect();
			Array custom = new object[0];
			connect.OnConnection(dte, ext_ConnectMode.ext_cm_UISetup, new AddIn(connect), ref custom);
			connect.OnStartupComplete(ref custom);

			Microsoft.Office.Core.CommandBar tools = dte.CommandBars["Tools"];
			foreach (Command control in tools.Controls)
				Console.WriteLine("Tools > " + control.Name);
			dte.ExecuteCommand(tools.Controls[0].Name, "");

			connect.OnBeginShutdown(ref custom);
			connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
		}
	}
}
