namespace VShtmlhelp.Tests {
	using System;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	using EnvDTE;
	using Extensibility;
	using Xunit;

	/// <summary>The dialog on a solution written to a temp folder, run from the stand-in IDE.</summary>
	public class HelpDialogTests : IDisposable {
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own GUID-named folder,
		/// and Dispose deletes only that folder.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		/// <summary>
		/// These are read before the dialog changes them, so that Dispose can put them back.
		/// </summary>
		readonly string currentDirectory = Directory.GetCurrentDirectory();
		readonly TextWriter stdout = Console.Out;
		readonly StringWriter ide = new StringWriter();
		readonly _DTE dte;

		public HelpDialogTests() {
			dte = new _DTE();
			Ide.Connect(dte, ext_ConnectMode.ext_cm_UISetup);
		}

		// The dialog points the console at its pages and moves the current directory.
		public void Dispose() {
			Console.SetOut(stdout);
			Directory.SetCurrentDirectory(currentDirectory);
			Directory.Delete(folder, true);
		}

		void Write(string path, string text) {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, path)));
			File.WriteAllText(Path.Combine(folder, path), text);
		}

		void Open(bool withProjects) {
			// The tests expect Docs, an entry with no project file, to be left off the list. They
			// expect Gamma, whose one class has no namespace, to show an empty tree.
			Write("Demo.sln", "Project(\"{2150E333-8FDC-42A3-9474-1A3956D46DE8}\") = \"Docs\", \"Docs\", \"{1}\"\nEndProject\n" + (withProjects ?
				"Project(\"{9A19103F-16F7-4668-BE54-9A1E7A4F7556}\") = \"Alpha\", \"Alpha\\Alpha.csproj\", \"{2}\"\nEndProject\n" +
				"Project(\"{9A19103F-16F7-4668-BE54-9A1E7A4F7556}\") = \"Beta\", \"Beta\\Beta.csproj\", \"{3}\"\nEndProject\n" +
				"Project(\"{9A19103F-16F7-4668-BE54-9A1E7A4F7556}\") = \"Gamma\", \"Gamma\\Gamma.csproj\", \"{4}\"\nEndProject\n" : ""));
			Write("Alpha/Alpha.csproj", "");
			// Circle has a summary, remarks, a field, a constructor and two methods. Shape has no
			// access modifier, and its page is expected to show an empty Access.
			Write("Alpha/Shapes.cs", "namespace Alpha.Shapes {\n" +
				"    /// <summary>\n    /// A circle.\n    /// </summary>\n    /// <remarks>\n    /// Circles are round.\n    /// </remarks>\n" +
				"    public class Circle : Shape, System.IDisposable {\n        int radius;\n" +
				"        public Circle(int r) { radius = r; }\n" +
				"        /// <summary>\n        /// The circle's area, pi/4 of d squared.\n        /// </summary>\n        public override double Area() { return 3; }\n" +
				"        public void Dispose() { }\n    }\n" +
				"    class Shape { public virtual double Area() { return 0; } }\n}\n");
			Write("Alpha/Model/Store.cs", "namespace Alpha.Data { public class Store { } }");
			// Hidden lies two folders below the project, and the expected tree has no Alpha.Deep,
			// so it must not be listed.
			Write("Alpha/Model/Deep/Hidden.cs", "namespace Alpha.Deep { public class Hidden { } }");
			Write("Beta/Beta.csproj", "");
			Write("Beta/Tool.cs", "namespace Beta { public class Tool { } }");
			Write("Gamma/Gamma.csproj", "");
			Write("Gamma/Loose.cs", "public class Loose { }");
			dte.Solution.Open(Path.Combine(folder, "Demo.sln"));
		}

		/// <summary>
		/// Runs the command the way the IDE does. ExecuteCommand needs QueryStatus to report
		/// Enabled before it calls Exec.
		/// </summary>
		void Use(Action<Form> act) {
			Ide.Use(() => dte.ExecuteCommand(Ide.Command, ""), act);
		}

		static string[] Tree(Form dialog) {
			// Each entry reads namespace, colon, then the classes under it, for example
			// "Alpha.Shapes: Circle Shape".
			return ((TreeView)dialog.Controls["filesTrv"]).Nodes.Cast<TreeNode>().Select(ns => ns.Text + ":" + string.Concat(ns.Nodes.Cast<TreeNode>().Select(c => " " + c.Text))).ToArray();
		}

		[Fact]
		public void ListsTheProjectsAndTheChosenProjectsClasses() {
			Open(true);
			Use(dialog => {
				ListBox projects = (ListBox)dialog.Controls["projectsLst"];
				Assert.Equal(dte.Solution.FullName, dialog.Controls["solutionNameLbl"].Text);
				Assert.Equal(folder, dialog.Controls["saveTbx"].Text);
				Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, projects.Items.Cast<string>());
				Assert.Equal(new[] { "Alpha.Data: Store", "Alpha.Shapes: Circle Shape" }, Tree(dialog));

				projects.SelectedIndex = 1;
				Assert.Equal(new[] { "Beta: Tool" }, Tree(dialog));
				projects.SelectedIndex = 2;
				Assert.Empty(Tree(dialog));
				dialog.Close();
			});
		}

		[Fact]
		public void BuildWritesThePagesKeepsTheStylesheetAndOpensIndex() {
			// A stylesheet already in HtmlHelp must survive the build unchanged.
			Write("HtmlHelp/htmlhelp.css", "kept");
			Open(true);
			// The IDE stub prints View.URL requests to the console, so this capture shows which
			// page the build opened.
			Console.SetOut(ide);
			Use(dialog => ((Button)dialog.Controls["buildBtn"]).PerformClick());

			string help = Path.Combine(folder, "HtmlHelp");
			Assert.Equal("kept", File.ReadAllText(Path.Combine(help, "htmlhelp.css")));
			Assert.All(new[] { "index.htm", "mainpage.htm", "toppage.htm" }, file => Assert.True(File.Exists(Path.Combine(help, file)), file));
			Assert.Equal(7, Directory.GetFiles(Path.Combine(help, "images"), "*.gif").Length);

			string left = File.ReadAllText(Path.Combine(help, "leftpage.htm"));
			// Classes are numbered across the solution in tree order: Store in Alpha.Data is
			// Class1, Circle is Class2 and Shape is Class3.
			Assert.Contains("<DIV><A HREF=\"classes/Class1.HTM\" TARGET=\"mainframe\">Store</A></DIV>", left);
			Assert.Contains("<DIV><A HREF=\"classes/Class3.HTM\" TARGET=\"mainframe\">Shape</A></DIV>", left);

			string circle = File.ReadAllText(Path.Combine(help, "classes", "Class2.HTM"));
			Assert.Contains("<DIV CLASS=\"PageHeading\">Alpha.Shapes.Circle Class</DIV>", circle);
			Assert.Contains("Access: </SPAN>Public</DIV>", circle);
			Assert.Contains("Base Classes: </SPAN>Shape</DIV>", circle);
			Assert.Contains("Remarks: </SPAN> Circles are round.</DIV>", circle);
			// Splitting on the member cell and taking the text before each next tag gives the
			// member names in order. The field radius must not appear.
			Assert.Equal(new[] { "Circle", "Area", "Dispose" }, circle.Split(new[] { "<TD valign=\"top\" CLASS=\"TableLightGreen\">" }, 0).Skip(1).Select(row => row.Split('<')[0]));
			// The declaration line is shown as written, leading spaces included, followed by its
			// summary text.
			Assert.Contains("<strong>        public override double Area() { return 3; }</strong><br> The circle's area, pi/4 of d squared.<br>", circle);
			Assert.Contains("Access: </SPAN></DIV>", File.ReadAllText(Path.Combine(help, "classes", "Class3.HTM")));

			// The path ends in backslashes because the solution stub reports its name with Windows
			// separators.
			Assert.Equal("View.URL " + folder + "\\HtmlHelp\\index.htm", ide.ToString().Trim());
		}

		[Fact]
		public void WithNoProjectBuildWritesNothingAndCloseCloses() {
			Open(false);
			Use(dialog => {
				((Button)dialog.Controls["buildBtn"]).PerformClick();
				// With no projects, a build click must leave DialogResult at None, so the dialog
				// stays open.
				Assert.Equal(DialogResult.None, dialog.DialogResult);
				((Button)dialog.Controls["closeBtn"]).PerformClick();
			});
			Assert.False(Directory.Exists(Path.Combine(folder, "HtmlHelp")));
		}
	}
}
