// The tests share the console, the current directory and the forms' thread.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace VShtmlhelp.Tests {
	using System;
	using System.Runtime.ExceptionServices;
	using System.Windows.Forms;
	using EnvDTE;
	using Extensibility;
	using Xunit;

	/// <summary>Joins the add-in to the stand-in IDE, and acts on a form its command shows as a user would.</summary>
	static class Ide {
		internal const string Command = "VShtmlhelp.Connect.VShtmlhelp";

		internal static Connect Connect(_DTE dte, ext_ConnectMode mode) {
			Connect connect = new Connect();
			Array custom = new object[0];
			connect.OnConnection(dte, mode, new AddIn(connect), ref custom);
			return connect;
		}

		/// <summary>Runs <paramref name="run"/>; once it shows a form, acts on it, which must close it.</summary>
		internal static void Use(Action run, Action<Form> act) {
			Exception failure = null;
			bool shown = false;
			EventHandler idle = null;
			idle = (sender, e) => {
				if (Application.OpenForms.Count == 0) return;
				Application.Idle -= idle;
				Form form = Application.OpenForms[0];
				bool closing = false;
				form.FormClosing += (f, args) => closing = true;
				shown = true;
				try {
					act(form);
					Assert.True(closing, "the form stayed open");
				} catch (Exception ex) {
					failure = ex;
					form.Close();
				}
			};
			Application.Idle += idle;
			try {
				run();
			} finally {
				Application.Idle -= idle;
			}
			if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
			Assert.True(shown, "no form was shown");
		}
	}
}
