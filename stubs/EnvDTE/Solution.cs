// Stands in for Visual Studio: a solution opened from its .sln file, its projects and their
// items, the files and folders beside each project file.
namespace EnvDTE {
	using System;
	using System.IO;
	using System.Linq;
	using System.Text.RegularExpressions;

	public class Solution {
		public readonly Collection<Project> Projects = new Collection<Project>();
		public string FullName { get; private set; } = "";
		public bool IsOpen { get { return FullName != ""; } }

		public void Open(string fileName) {
			string path = Path.GetFullPath(fileName), folder = Path.GetDirectoryName(path);
			foreach (Match project in Regex.Matches(File.ReadAllText(path), "^Project\\(\"[^\"]*\"\\)\\s*=\\s*\"([^\"]*)\",\\s*\"([^\"]*)\"", RegexOptions.Multiline))
				Projects.items.Add(new Project(project.Groups[1].Value, Path.Combine(folder, project.Groups[2].Value.Replace('\\', Path.DirectorySeparatorChar))));
			// The IDE gives Windows paths, which the add-in splits on backslashes.
			FullName = path.Replace(Path.DirectorySeparatorChar, '\\');
		}
	}

	public class Project {
		public readonly string Name;
		readonly string fileName;

		internal Project(string name, string fileName) {
			Name = name;
			this.fileName = fileName;
		}

		// A solution folder or other entry that is no project file has no items.
		public ProjectItems ProjectItems { get { return File.Exists(fileName) ? new ProjectItems(Path.GetDirectoryName(fileName)) : null; } }
	}

	public class ProjectItems : Collection<ProjectItem> {
		// A file's collection is empty.
		internal ProjectItems(string folder) {
			if (Directory.Exists(folder))
				items.AddRange(Directory.GetFileSystemEntries(folder).OrderBy(path => path, StringComparer.Ordinal).Select(path => new ProjectItem(path)));
		}
	}

	public class ProjectItem {
		readonly string path;

		internal ProjectItem(string path) {
			this.path = path;
		}

		public ProjectItems ProjectItems { get { return new ProjectItems(path); } }
		public FileCodeModel FileCodeModel { get { return path.EndsWith(".cs") ? new FileCodeModel(path) : null; } }
	}
}
