namespace VShtmlhelp.Tests {
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using EnvDTE;
	using Extensibility;
	using Xunit;

	[ProgId("Other.AddIn")]
	public class OtherAddIn { }

	public class ConnectTests {
		[Fact]
		public void UISetupPutsTheCommandFirstOnToolsOnce() {
			_DTE dte = new _DTE();
			object[] none = new object[0];
			// Another add-in's control fills Tools position 1 first, so the last assertion proves
			// the add-in's command goes in front of existing controls.
			dte.Commands.AddNamedCommand(new AddIn(new OtherAddIn()), "Other", "Other", "", true, 0, ref none, 0).AddControl(dte.CommandBars["Tools"], 1);

			// Startup mode must leave the bar alone, with only the other add-in's control on it.
			Ide.Connect(dte, ext_ConnectMode.ext_cm_Startup);
			Assert.Single(dte.CommandBars["Tools"].Controls);

			Ide.Connect(dte, ext_ConnectMode.ext_cm_UISetup);
			// Connecting in UISetup a second time must not add a second control.
			Ide.Connect(dte, ext_ConnectMode.ext_cm_UISetup);
			Assert.Equal(new[] { Ide.Command, "Other.AddIn.Other" }, dte.CommandBars["Tools"].Controls.Select(control => control.Name));
		}

		[Fact]
		public void QueryStatusAnswersOnlyItsCommandsState() {
			Connect connect = new Connect();
			vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
			object text = null;

			// After a query that wants the name text and a query about another add-in's command,
			// status must still be Unsupported.
			connect.QueryStatus(Ide.Command, vsCommandStatusTextWanted.vsCommandStatusTextWantedName, ref status, ref text);
			connect.QueryStatus("Other.AddIn.Other", vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			Assert.Equal(vsCommandStatus.vsCommandStatusUnsupported, status);

			connect.QueryStatus(Ide.Command, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			Assert.Equal(vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled, status);
		}

		[Fact]
		public void ExecHandlesOnlyItsCommandAndNeedsASolution() {
			_DTE dte = new _DTE();
			Connect connect = Ide.Connect(dte, ext_ConnectMode.ext_cm_UISetup);
			object none = null;
			bool handled = true;

			// handled starts true, so the assertion proves Exec clears it for a command that is
			// not its own.
			connect.Exec("Other.AddIn.Other", vsCommandExecOption.vsCommandExecOptionDoDefault, ref none, ref none, ref handled);
			Assert.False(handled);

			// With no solution open, a message box shows instead of the dialog.
			Ide.Use(() => connect.Exec(Ide.Command, vsCommandExecOption.vsCommandExecOptionDoDefault, ref none, ref none, ref handled),
				form => { Assert.IsNotType<HelpDialog>(form); form.DialogResult = DialogResult.OK; });
			Assert.True(handled);
		}
	}
}
