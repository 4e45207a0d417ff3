namespace VShtmlhelp {
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.Office.Core;
	using Extensibility;
	using EnvDTE;
	using System.Windows.Forms;

	/// <summary>The object for implementing an Add-in.</summary>
	/// <seealso class='IDTExtensibility2' />
	[GuidAttribute("C1A118EF-F65C-4444-8345-83AE617EF538"), ProgId("VShtmlhelp.Connect")]
	public class Connect : IDTExtensibility2, IDTCommandTarget {
		private _DTE applicationObject;
		private AddIn addInInstance;

		/// <summary>Implements the constructor for the Add-in object.</summary>
		public Connect() {
		}

		/// <summary>Implements the OnConnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being loaded.</summary>
		/// <param term='application'>Root object of the host application.</param>
		/// <param term='connectMode'>Describes how the Add-in is being loaded.</param>
		/// <param term='addInInst'>Object representing this Add-in.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref System.Array custom) {
			// The host passes these as plain objects; the command and dialog below rely on both
			// casts having succeeded here.
			applicationObject = (_DTE)application;
			addInInstance = (AddIn)addInInst;

			// The command and its Tools menu control are created only during the one-time UI setup
			// load, not on every startup.
			if (connectMode == ext_ConnectMode.ext_cm_UISetup) {
				object [] contextGUIDS = new object[] { };
				Commands commands = applicationObject.Commands;
				_CommandBars commandBars = applicationObject.CommandBars;

				// AddNamedCommand throws if the command already exists, so failures are swallowed
				// to let a repeated setup load continue.
				try {

					//Add a command to the Commands collection:
					Command command = commands.AddNamedCommand(addInInstance, "VShtmlhelp", "VShtmlhelp", "Executes the command for VShtmlhelp", true, 59, ref contextGUIDS, (int)vsCommandStatus.vsCommandStatusSupported + (int)vsCommandStatus.vsCommandStatusEnabled);

					//Add a control for the command to the tools menu:
					CommandBar oToolsMenuBar = commandBars["Tools"];
					// Position 1 puts the control first on the Tools menu.
					command.AddControl(oToolsMenuBar, 1);
				} catch (System.Exception) {

				}
			}
		}

		/// <summary>Implements the OnDisconnection method of the IDTExtensibility2 interface. Receives notification that the Add-in is being unloaded.</summary>
		/// <param term='disconnectMode'>Describes how the Add-in is being unloaded.</param>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnDisconnection(ext_DisconnectMode disconnectMode, ref System.Array custom){}

		/// <summary>Implements the OnAddInsUpdate method of the IDTExtensibility2 interface. Receives notification when the collection of Add-ins has changed.</summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />		
		public void OnAddInsUpdate (ref System.Array custom){}

		/// <summary>Implements the OnStartupComplete method of the IDTExtensibility2 interface. Receives notification that the host application has completed loading.</summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnStartupComplete(ref System.Array custom){}

		/// <summary>Implements the OnBeginShutdown method of the IDTExtensibility2 interface. Receives notification that the host application is being unloaded.</summary>
		/// <param term='custom'>Array of parameters that are host application specific.</param>
		/// <seealso class='IDTExtensibility2' />
		public void OnBeginShutdown(ref System.Array custom){}
		
		/// <summary>Implements the QueryStatus method of the IDTCommandTarget interface. This is called when the command's availability is updated</summary>
		/// <param term='commandName'>The name of the command to determine state for.</param>
		/// <param term='neededText'>Text that is needed for the command.</param>
		/// <param term='status'>The state of the command in the user interface.</param>
		/// <param term='commandText'>Text requested by the neededText parameter.</param>
		/// <seealso class='Exec' />
		public void QueryStatus(string commandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText)  {
			// Only state requests are answered; requests for name or status text leave the ref
			// arguments unchanged.
			if(neededText == vsCommandStatusTextWanted.vsCommandStatusTextWantedNone) {
				// The full command name is the ProgId followed by the name given to
				// AddNamedCommand.
				if(commandName == "VShtmlhelp.Connect.VShtmlhelp") {
					status = vsCommandStatus.vsCommandStatusSupported|vsCommandStatus.vsCommandStatusEnabled;
				}
			}
		}

		/// <summary>Implements the Exec method of the IDTCommandTarget interface. This is called when the command is invoked.</summary>
		/// <param term='commandName'>The name of the command to execute.</param>
		/// <param term='executeOption'>Describes how the command should be run.</param>
		/// <param term='varIn'>Parameters passed from the caller to the command handler.</param>
		/// <param term='varOut'>Parameters passed from the command handler to the caller.</param>
		/// <param term='handled'>Informs the caller if the command was handled or not.</param>
		/// <seealso class='Exec' />
		public void Exec(string commandName, vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled) {
			// Stays false for any other command or execute option, so the host can route it
			// elsewhere.
			handled = false;
			if(executeOption == vsCommandExecOption.vsCommandExecOptionDoDefault) {
				if(commandName == "VShtmlhelp.Connect.VShtmlhelp") {
                    HelpDialog dlg = new HelpDialog();
                    WinWrapper wrap = new WinWrapper();
                    wrap.applicationObject = this.applicationObject;
                    dlg.dteApplication = this.applicationObject;

                    //the solution must be open in order for the add-in to run
                    if(!applicationObject.Solution.IsOpen){
                        MessageBox.Show("A valid project must be open in order for the htmlHelp add-in to run");
                    }
                    else{
                        // HelpDialog_Load reads the solution path, so the dialog is shown only
                        // when a solution is open.
                        dlg.ShowDialog(wrap);
                    }
                    dlg.Dispose();
					handled = true;
					return;
				}
			}
		}

        /// <summary>
        /// Exposes the IDE main window handle as an IWin32Window that Windows Forms can use as a
        /// dialog owner.
        /// </summary>
        public class WinWrapper : System.Windows.Forms.IWin32Window
        {
            public _DTE applicationObject;
            IntPtr System.Windows.Forms.IWin32Window.Handle
            {
                get
                {
                    // HWnd is read on every access, so the handle follows the current main window.
                    return new System.IntPtr(this.applicationObject.MainWindow.HWnd);
                }
            }
        }
	}
}
