// Stands in for Visual Studio: the IDE's root object, its commands and Tools menu, and the
// add-in interfaces, with only the members that the VShtmlhelp add-in and devenv call.
namespace EnvDTE {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using Microsoft.Office.Core;

	public enum vsCommandStatus { vsCommandStatusUnsupported = 0, vsCommandStatusSupported = 1, vsCommandStatusEnabled = 2 }
	public enum vsCommandStatusTextWanted { vsCommandStatusTextWantedNone, vsCommandStatusTextWantedName }
	public enum vsCommandExecOption { vsCommandExecOptionDoDefault }

	public interface IDTCommandTarget {
		void QueryStatus(string commandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText);
		void Exec(string commandName, vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled);
	}

	/// <summary>A collection of the IDE's, indexed from 1.</summary>
	public class Collection<T> : IEnumerable {
		internal readonly List<T> items = new List<T>();
		public int Count { get { return items.Count; } }
		public T Item(int index) { return items[index - 1]; }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public class _DTE {
		public readonly Commands Commands = new Commands();
		public readonly _CommandBars CommandBars = new _CommandBars();
		public readonly Solution Solution = new Solution();
		public readonly Window MainWindow = new Window();

		/// <summary>
		/// Unlike Visual Studio, which opens a View.URL address in its web browser, this stub only
		/// writes the address to the console.
		/// </summary>
		public void ExecuteCommand(string commandName, string commandArgs) {
			if (commandName == "View.URL") {
				Console.WriteLine("View.URL " + commandArgs);
				return;
			}
			Command command = Commands.named[commandName];
			IDTCommandTarget target = (IDTCommandTarget)command.AddIn.Object;
			vsCommandStatus status = vsCommandStatus.vsCommandStatusUnsupported;
			object text = null, varIn = commandArgs, varOut = null;
			bool handled = false;
			target.QueryStatus(commandName, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref text);
			if ((status & vsCommandStatus.vsCommandStatusEnabled) == 0)
				throw new InvalidOperationException("Command \"" + commandName + "\" is not available.");
			target.Exec(commandName, vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);
		}
	}

	public class Window {
		// The stand-in has no window of its own, so dialogs get no owner.
		public readonly int HWnd = 0;
	}

	public class AddIn {
		public readonly object Object;
		public readonly string ProgID;

		public AddIn(object addInObject) {
			Object = addInObject;
			ProgID = ((ProgIdAttribute)Attribute.GetCustomAttribute(addInObject.GetType(), typeof(ProgIdAttribute))).Value;
		}
	}

	public class Commands {
		internal readonly Dictionary<string, Command> named = new Dictionary<string, Command>();

		/// <summary>
		/// This stub uses only the add-in and the name. The button text, tooltip, bitmap, context
		/// GUIDs and flags that Visual Studio applies to the command are ignored.
		/// </summary>
		public Command AddNamedCommand(AddIn addInInstance, string name, string buttonText, string tooltip, bool msoButton, int bitmap, ref object[] contextUIGUIDs, int disableFlags) {
			string fullName = addInInstance.ProgID + "." + name;
			if (named.ContainsKey(fullName))
				throw new ArgumentException("A command named " + fullName + " already exists.");
			return named[fullName] = new Command(fullName, addInInstance);
		}
	}

	public class Command {
		public readonly string Name;
		internal readonly AddIn AddIn;

		internal Command(string name, AddIn addIn) {
			Name = name;
			AddIn = addIn;
		}

		public void AddControl(object owner, int position) {
			((CommandBar)owner).Controls.Insert(position - 1, this);
		}
	}
}

namespace Microsoft.Office.Core {
	using System.Collections.Generic;
	using EnvDTE;

	public class CommandBar {
		public readonly List<Command> Controls = new List<Command>();
	}

	public class _CommandBars {
		/// <summary>
		/// Only a bar named Tools exists in this stub, and any other name throws, where Visual
		/// Studio has many named bars.
		/// </summary>
		readonly Dictionary<object, CommandBar> bars = new Dictionary<object, CommandBar> { { "Tools", new CommandBar() } };
		public CommandBar this[object index] { get { return bars[index]; } }
	}
}

namespace Extensibility {
	using System;

	public enum ext_ConnectMode { ext_cm_Startup, ext_cm_UISetup }
	public enum ext_DisconnectMode { ext_dm_HostShutdown }

	public interface IDTExtensibility2 {
		void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom);
		void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom);
		void OnAddInsUpdate(ref Array custom);
		void OnStartupComplete(ref Array custom);
		void OnBeginShutdown(ref Array custom);
	}
}
