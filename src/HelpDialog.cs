/*
 * Builds a set of HTML help pages from the code model of one project in the open solution. On
 * load, the form lists the solution's projects. Selecting one fills the tree with each top-level
 * namespace and the classes declared directly in it, and each class node carries its code element
 * in Tag. Build writes leftpage.htm listing those namespaces and classes, writes one page per
 * class with its access, first base, remarks and method summaries, and then opens index.htm in the
 * host. The current directory is shared state: the load handler sets it to the solution folder,
 * and createDirAddFiles later switches it to the output folder so that the relative file names
 * used while writing resolve there.
 */
namespace VShtmlhelp
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using EnvDTE;
    using System.Reflection;
    using System.IO;

    /// <summary>
    /// Summary description for HelpDialog.
    /// </summary>
    public class HelpDialog : System.Windows.Forms.Form
    {
		/// <summary>
		/// CONSTANTS
		/// </summary>
			const string imageDir = "images";
			/// <summary>
			/// Subfolder of the output folder that holds the class pages; it is also the link
			/// prefix used in leftpage.htm.
			/// </summary>
			const string classDir = "classes";
			/// <summary>
			/// File-name stem for class pages, followed by the running counter; it is also the word
			/// written after the class name in each page heading.
			/// </summary>
			const string className = "Class";
			
			/// <summary>
			/// {0} is the page title and {1} the prefix put before htmlhelp.css: empty for
			/// leftpage.htm at the output root, and "../" for pages one level down in the classes
			/// folder.
			/// </summary>
			const string HTMLHEADER = "<HTML>\n<HEAD>\n<META http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\">\n<TITLE>{0}</TITLE>\n<LINK REL=STYLESHEET HREF=\"{1}htmlhelp.css\" TYPE=\"text/css\">\n"; 
			const string TAGHEAD    = "</HEAD>\n";
			const string BODYSTART = "<BODY>\n"; 
			const string TAGBODY    = "</BODY>\n";
			const string TAGHTML    = "</HTML>\n";
			
			/// <summary>
			/// Uses a relative image path, so it resolves only for pages written at the output
			/// root, such as leftpage.htm.
			/// </summary>
			const string SPACER20 = "<img src=\"images/spacer.gif\" height=\"20\">\n";
			
			const string NAMESPACEHDR = "<DIV CLASS=\"Namespace\">\n<IMG src=\"images/plus.gif\">\n";
			const string TAGDIV              = "</DIV>\n"; 
			const string NAMESPACECHILD = "<DIV CLASS=\"NamespaceChild\" style=\"display:block; position:relative; left:35px;\">\n";
			/// <summary>
			/// {0} is the page link, such as classes/Class1.HTM, and {1} is the class name shown;
			/// the link opens in the frame named mainframe.
			/// </summary>
			const string CLASSDEFINITION = "<DIV><A HREF=\"{0}\" TARGET=\"mainframe\">{1}</A></DIV>\n";

		    /// <summary>
		    /// {0} is the full class name and {1} the className constant, so a heading reads like
		    /// MyApp.Widget Class.
		    /// </summary>
		    const string DESCRIPTION = "<DIV CLASS=\"PageHeading\">{0} {1}</DIV>\n<DIV CLASS=\"Description\">\n</DIV>\n";
			/// <summary>
			/// {0} and {1} are the folder prefixes for the left and top bar images.
			/// </summary>
			const string SIDEBARS = "<IMG src=\"{0}barleft.gif\" width=7 height=378 alt=\"\" border=\"0\" style=\"position:absolute; left:10; top:18;z-Index:2\">\n<IMG src=\"{1}bartop.gif\" width=352 height=7 alt=\"\" border=\"0\" align=\"top\" style=\"position:absolute; left:10; top:18; z-index:1\">\n";

			const string DIVREMARK = "<DIV CLASS=\"Remarks\">\n";
			const string SPANREMARKTXT = "<SPAN CLASS=\"RemarkText\">{0}</SPAN>";

			/// <summary>
			/// Opens the members table with {0} and {1} as column headings; the matching close is
			/// TAGTABLE, written after all member rows.
			/// </summary>
			const string TABLEHEADER  = "<TABLE CLASS=\"Table\" cellpadding=0 cellspacing=0>\n<TR>\n<TD height=20 width=20>&nbsp;</TD>\n<TD CLASS=\"TableDarkGreen\" width=10>&nbsp;</TD>\n<TD CLASS=\"TableDarkGreen\" width=200>{0}</TD>\n<TD CLASS=\"TableDarkGreen\">{1}</TD>\n<TD width=20>&nbsp;</TD>\n</TR>\n";
			
			const string TABLEROW         = "<TR>\n";
			const string TABLEWIDTH       = "<TD height=20 width=20>&nbsp;</TD>\n"; 
			const string TABLEINPUTSPACE  = "<TD CLASS=\"TableLightGreen\">&nbsp;</TD>\n";
			const string TABLEINPUTTOP    = "<TD valign=\"top\" CLASS=\"TableLightGreen\">{0}</TD>\n";
			/// <summary>
			/// {0} is the member's declaration line, shown in bold, and {1} is its summary text.
			/// </summary>
			const string TABLEINPUTFUN    = "<TD CLASS=\"TableLightGreen\"><strong>{0}</strong><br>{1}<br></TD>\n";
		
			const string TAGTABLE     = "</TABLE>\n";
			const string TAGTR        = "</TR>\n";
        //END OF CONSTANTS


			private int classCount = 1;

		/// <summary>
		/// Host automation object; it must be assigned before the form is shown because the load
		/// handler reads the solution from it.
		/// </summary>
		public EnvDTE._DTE dteApplication;
        /// <summary>
        /// Replaced with a new instance on each Browse click.
        /// </summary>
        protected internal System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Button closeBtn;
        private System.Windows.Forms.ListBox projectsLst;
        private System.Windows.Forms.Label projectsLbl;
        private System.Windows.Forms.TreeView filesTrv;
        private System.Windows.Forms.Label filesLbl;
        private System.Windows.Forms.Label solutionNameLbl;
        private System.Windows.Forms.Label solutionLbl;
        private System.Windows.Forms.TextBox saveTbx;
        private System.Windows.Forms.Label saveLbl;
        private System.Windows.Forms.Button browseBtn;
        private System.Windows.Forms.Button buildBtn;
        /// <summary>
        /// Designer container disposed with the form; InitializeComponent never assigns it, so it
        /// stays null here.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public HelpDialog()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HelpDialog));
            this.closeBtn = new System.Windows.Forms.Button();
            this.projectsLst = new System.Windows.Forms.ListBox();
            this.projectsLbl = new System.Windows.Forms.Label();
            this.filesTrv = new System.Windows.Forms.TreeView();
            this.filesLbl = new System.Windows.Forms.Label();
            this.solutionNameLbl = new System.Windows.Forms.Label();
            this.solutionLbl = new System.Windows.Forms.Label();
            this.saveTbx = new System.Windows.Forms.TextBox();
            this.saveLbl = new System.Windows.Forms.Label();
            this.browseBtn = new System.Windows.Forms.Button();
            this.buildBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // closeBtn
            // 
            this.closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeBtn.Location = new System.Drawing.Point(352, 400);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.TabIndex = 0;
            this.closeBtn.Text = "Close";
            // 
            // projectsLst
            // 
            this.projectsLst.Location = new System.Drawing.Point(16, 72);
            this.projectsLst.Name = "projectsLst";
            this.projectsLst.Size = new System.Drawing.Size(120, 95);
            this.projectsLst.TabIndex = 13;
            this.projectsLst.SelectedIndexChanged += new System.EventHandler(this.projectsLst_SelectedIndexChanged);
            // 
            // projectsLbl
            // 
            this.projectsLbl.Location = new System.Drawing.Point(16, 48);
            this.projectsLbl.Name = "projectsLbl";
            this.projectsLbl.Size = new System.Drawing.Size(112, 23);
            this.projectsLbl.TabIndex = 15;
            this.projectsLbl.Text = "Projects In Solution";
            // 
            // filesTrv
            // 
            this.filesTrv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.filesTrv.ImageIndex = -1;
            this.filesTrv.Indent = 25;
            this.filesTrv.Location = new System.Drawing.Point(160, 72);
            this.filesTrv.Name = "filesTrv";
            this.filesTrv.SelectedImageIndex = -1;
            this.filesTrv.Size = new System.Drawing.Size(264, 256);
            this.filesTrv.TabIndex = 16;
            // 
            // filesLbl
            // 
            this.filesLbl.Location = new System.Drawing.Point(160, 48);
            this.filesLbl.Name = "filesLbl";
            this.filesLbl.Size = new System.Drawing.Size(128, 23);
            this.filesLbl.TabIndex = 17;
            this.filesLbl.Text = "Project Structure";
            // 
            // solutionNameLbl
            // 
            this.solutionNameLbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.solutionNameLbl.Location = new System.Drawing.Point(104, 16);
            this.solutionNameLbl.Name = "solutionNameLbl";
            this.solutionNameLbl.Size = new System.Drawing.Size(320, 32);
            this.solutionNameLbl.TabIndex = 19;
            // 
            // solutionLbl
            // 
            this.solutionLbl.Location = new System.Drawing.Point(16, 16);
            this.solutionLbl.Name = "solutionLbl";
            this.solutionLbl.Size = new System.Drawing.Size(80, 23);
            this.solutionLbl.TabIndex = 18;
            this.solutionLbl.Text = "Solution Name";
            // 
            // saveTbx
            // 
            this.saveTbx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.saveTbx.Location = new System.Drawing.Point(16, 360);
            this.saveTbx.Name = "saveTbx";
            this.saveTbx.Size = new System.Drawing.Size(328, 20);
            this.saveTbx.TabIndex = 21;
            this.saveTbx.Text = "";
            // 
            // saveLbl
            // 
            this.saveLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveLbl.Location = new System.Drawing.Point(16, 336);
            this.saveLbl.Name = "saveLbl";
            this.saveLbl.Size = new System.Drawing.Size(120, 24);
            this.saveLbl.TabIndex = 20;
            this.saveLbl.Text = "Save HTML pages in:";
            // 
            // browseBtn
            // 
            this.browseBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.browseBtn.Location = new System.Drawing.Point(352, 360);
            this.browseBtn.Name = "browseBtn";
            this.browseBtn.TabIndex = 22;
            this.browseBtn.Text = "Browse";
            this.browseBtn.Click += new System.EventHandler(this.browseBtn_Click);
            // 
            // buildBtn
            // 
            this.buildBtn.Location = new System.Drawing.Point(256, 400);
            this.buildBtn.Name = "buildBtn";
            this.buildBtn.TabIndex = 23;
            this.buildBtn.Text = "Build";
            this.buildBtn.Click += new System.EventHandler(this.buildBtn_Click);
            // 
            // HelpDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(448, 438);
            this.Controls.Add(this.buildBtn);
            this.Controls.Add(this.browseBtn);
            this.Controls.Add(this.saveTbx);
            this.Controls.Add(this.saveLbl);
            this.Controls.Add(this.solutionNameLbl);
            this.Controls.Add(this.solutionLbl);
            this.Controls.Add(this.filesLbl);
            this.Controls.Add(this.filesTrv);
            this.Controls.Add(this.projectsLbl);
            this.Controls.Add(this.projectsLst);
            this.Controls.Add(this.closeBtn);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(456, 472);
            this.MinimumSize = new System.Drawing.Size(456, 472);
            this.Name = "HelpDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "HTML Help";
            this.Load += new System.EventHandler(this.HelpDialog_Load);
            this.ResumeLayout(false);

        }
		#endregion
		#region Event Handlers

		/// <summary>
		/// THE LOAD EVENT HANDLER
		/// </summary>
			private void HelpDialog_Load(object sender, System.EventArgs e)
			{
				EnvDTE.Solution solution = dteApplication.Solution;

				// The label shows the solution file's full path. Listing the projects next selects
				// the first one, which fires the selection handler and fills the tree.
				solutionNameLbl.Text = solution.FullName;

				//list the solution projects
				LoadSolutionProjects(solution);

				//get the current solution file path and store it in a textbox
				string strFsoSolution = solution.FullName;
				// Strips the file name to get the solution folder: for C:\Work\App.sln the last
				// segment is App.sln, and TrimEnd removes trailing characters found in that name,
				// stopping at the backslash, which leaves C:\Work\.
				string[] strFsoName = strFsoSolution.Split("\\".ToCharArray());
				string strFsoLastNode = strFsoName[strFsoName.Length-1];
				strFsoSolution = strFsoSolution.TrimEnd(strFsoLastNode.ToCharArray());
				
				// The solution folder becomes the current directory and the default output folder;
				// the build later appends HtmlHelp to whatever is in the text box.
				Directory.SetCurrentDirectory(strFsoSolution);
				this.saveTbx.Text = Directory.GetCurrentDirectory();
			}

		/// <summary>
		/// SELECTED PROJECTS EVENT HANDLER
		/// </summary>
			private void projectsLst_SelectedIndexChanged(object sender, System.EventArgs e)
			{
				EnvDTE.Solution prSolution = dteApplication.Solution;
				foreach (Project prj in prSolution.Projects)
				{	
					// Matches the selected entry by project name, so the first project with that
					// name is shown; ProjectItems rebuilds the tree from scratch.
					if(prj.Name == projectsLst.SelectedItem.ToString())
					{
						ProjectItems(prj,filesTrv);
						break;
					}
				}
			
			}

		/// <summary>
		/// THE BROWSE EVENT HANDLER
		/// </summary>
			private void browseBtn_Click(object sender, System.EventArgs e)
			{
				folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
				
				// If the folder dialog is cancelled, the text box keeps its previous value.
				if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
				{
					this.saveTbx.Text = folderBrowserDialog.SelectedPath;
				}
			}

		/// <summary>
		/// BUILD EVENT HANDLER
		/// </summary>
			private void buildBtn_Click(object sender, System.EventArgs e)
			{
				// Does nothing when no project was listed; otherwise the form closes after the
				// loop, whether or not a project name matched.
				if(projectsLst.Items.Count != 0)
				{
					EnvDTE.Solution prSolution = dteApplication.Solution;
					foreach (Project prj in prSolution.Projects)
					{	
						if(prj.Name == projectsLst.SelectedItem.ToString())
						{
							// The pages come from the tree as already filled for the selected
							// project, not from prj itself, so the match only decides whether
							// anything is written.
							WriteHtmlLeftPage(filesTrv);
							break;
						}
					}
		
					this.Close();
				}
			}
		#endregion
		#region Methods
		/// <summary>
		/// THIS ROUTINE WILL LIST ALL THE SOLUTION PROJECTS IN TREEVIEW
		/// <summary>
			private void LoadSolutionProjects(EnvDTE.Solution dteSolution)
			{
				// Guards the one-time selection of the first entry; selecting index 0 fires
				// projectsLst_SelectedIndexChanged, which fills the tree for that project.
				bool blnFirstProject  = false;
				foreach (EnvDTE.Project prj in dteSolution.Projects)
				{
					// Projects whose ProjectItems is null are left out of the list.
					if (prj.ProjectItems != null) 
					{
						projectsLst.Items.Add(prj.Name);    
						if(!blnFirstProject)
						{
							projectsLst.SetSelected(0, true);
							blnFirstProject = true;
						 }
					}
	
				}
			}
			
		/// <summary>
		/// RETRIVE ALL THE FILES FROM THE SELECTED PROJECT
		/// <summary>
			private void ProjectItems(Project project, TreeView filesTrv) 
			{
				// The tree is cleared first so that switching projects does not mix namespaces
				// from two projects.
				filesTrv.Nodes.Clear();

				// Automation collections are indexed from 1, hence the loop from 1 up to Count
				// inclusive.
				for(int index =1 ; index<=project.ProjectItems.Count ; index ++ )
				{
					ProjectItem projItem = project.ProjectItems.Item(index);
					FileCodeModel fileCode = projItem.FileCodeModel;
					
					if(fileCode != null)
					{
						iterateFileCodeModel(fileCode,filesTrv);
					}
					else
					{
						// An item without a code model but with children, such as a folder, has
						// its direct children scanned; items inside deeper subfolders are not
						// reached.
						if(projItem.ProjectItems.Count >0)
						{
							ProjectItem folderItem = projItem;
							for(int j=1;j<=folderItem.ProjectItems.Count ;j++)
							{
								projItem = folderItem.ProjectItems.Item(j);

								fileCode = projItem.FileCodeModel;
					
								if(fileCode != null)
								{
									iterateFileCodeModel(fileCode,filesTrv);
								}
							}
						}
						
					}
				}
		
				filesTrv.ExpandAll();
				// Nodes is empty when no namespace was found.
				if(filesTrv.Nodes.Count > 0)
					filesTrv.SelectedNode = filesTrv.Nodes[0];
			}
			
		/// <summary>
		/// SEARCH THE ELEMENTS OF THE FILES
		/// <summary>
			private void iterateFileCodeModel(EnvDTE.FileCodeModel fileCode, TreeView filesTrv)
			{
				EnvDTE.CodeElement codeElement=null;
				TreeNode tNode = null;
				
				// Only top-level elements of the file are visited, so classes outside a namespace
				// and namespaces nested in another namespace do not appear in the tree.
				for(int c=1 ; c<= fileCode.CodeElements.Count ; c++)
				{
					codeElement = fileCode.CodeElements.Item(c);
					
					//to which Namespace the the function belongs to
					if(codeElement.Kind == vsCMElement.vsCMElementNamespace)
					{
						// A namespace spread over several files shares one tree node keyed by its
						// full name; the Tag keeps the code element from the first file seen.
						int nodeExist = NameSpaceNode(codeElement.FullName,filesTrv);
						if( nodeExist == -1)
						{
							tNode = filesTrv.Nodes.Add(codeElement.FullName);
							tNode.Tag = codeElement;
						
						}
						else
						{
							//assing if already exist
							tNode = filesTrv.Nodes[nodeExist];
						}
			
						// ADD CLASS
						foreach(EnvDTE.CodeElement classElement in (((CodeNamespace)codeElement).Members) )
						{						
							// Only classes directly in the namespace are added, and other member
							// kinds are skipped. Each class node keeps its code element in Tag for
							// WriteClassDetail.
							if (classElement.Kind == vsCMElement.vsCMElementClass)
							{
								TreeNode cNode = tNode.Nodes.Add(classElement.Name);
								cNode.Tag = classElement;
							}
						}
					}
		
				}
			}
		#endregion
		
		/// <summary>
		/// OTHER METHODS
		/// </summary>

			/// <summary>
			/// FIND IF THE NAMESPACE EXISTS
			/// </summary>			
				private int NameSpaceNode(string nameSpace, TreeView filesTrv)
				{
					// Returns the index of the top-level node whose text equals the name, or -1 if
					// none; iterateFileCodeModel adds a node only after -1, so at most one node
					// matches.
					int nodeIndex = -1;

					for(int i=0 ; i<filesTrv.Nodes.Count ; i++ )
					{
						if(filesTrv.Nodes[i].Text == nameSpace)
							nodeIndex = i;
					}

					return nodeIndex;
				}

			/// <summary>
			/// WRITE THE HTML LEFT PAGE
			/// </summary>
				private void WriteHtmlLeftPage(TreeView filesTrv)
				{
					//create the directory
					string htmlHelpPath = this.saveTbx.Text + "\\HtmlHelp";
			
					// Must run before the page is opened: it creates the folders and makes
					// htmlHelpPath the current directory, which the relative leftpage.htm name and
					// the class page paths depend on.
					createDirAddFiles(htmlHelpPath);

					//write leftpage.htm
					FileStream fsLeft = new FileStream("leftpage.htm", FileMode.Create);
					StreamWriter sw = new StreamWriter(fsLeft);
					TextWriter console = Console.Out;
					// Console output is pointed at the page writer while the page is written and
					// restored after the writer is closed.
					Console.SetOut(sw);
					
					// Uses an empty stylesheet prefix because this page sits at the output root.
					sw.Write(HTMLHEADER, "htmlhelp leftframe", "");
					sw.Write(TAGHEAD);
					sw.Write(BODYSTART);
					
					sw.Write(SPACER20);
					
					// Writes the namespace list and, along the way, every class page.
					WriteProjectNameSpace(filesTrv, sw);
					
					sw.Write(TAGBODY);
					sw.Write(TAGHTML);
					sw.Close();
					Console.SetOut(console);

					// Opens the index page in the host through the View.URL command.
					dteApplication.ExecuteCommand("View.URL", htmlHelpPath + @"\index.htm");
				
				}

			/// <summary>
			/// CREATE THE IMAGE DIRECTORY IF IT DOES NOT EXIST AND COPY THE FILES
			/// </summary>		
				private void createDirAddFiles(string htmlHelpPath)
				{
					// Existing folders are kept; only missing ones are created.
					if(!Directory.Exists(htmlHelpPath))
						Directory.CreateDirectory(htmlHelpPath);

					if(!Directory.Exists(htmlHelpPath + @"\" + imageDir))
						Directory.CreateDirectory(htmlHelpPath + @"\" + imageDir);

					if(!Directory.Exists(htmlHelpPath + @"\" + classDir))
						Directory.CreateDirectory(htmlHelpPath + @"\" + classDir);

					Directory.SetCurrentDirectory(htmlHelpPath);
		
					copyCommonFiles(htmlHelpPath);
				}

			/// <summary>
			/// COPY THE FILES AND IMAGES TO HTMLHELP DIRECTORY
			/// </summary>
				private void copyCommonFiles(string htmlHelpPath)
				{
					// Each file is read from a resource embedded in this assembly, named by the
					// assembly name, a dot and the file name.
					Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
					copyImage(asm, htmlHelpPath, "bar.gif");
					copyImage(asm, htmlHelpPath, "barleft.gif");
					copyImage(asm, htmlHelpPath, "barnecourt.gif");
					copyImage(asm, htmlHelpPath, "bartop.gif");
					copyImage(asm, htmlHelpPath, "minus.gif");
					copyImage(asm, htmlHelpPath, "plus.gif");
					copyImage(asm, htmlHelpPath, "spacer.gif");

					copyFile(asm, htmlHelpPath, "index.htm");
					copyFile(asm, htmlHelpPath, "mainpage.htm");
					copyFile(asm, htmlHelpPath, "toppage.htm");
					copyFile(asm, htmlHelpPath, "htmlhelp.css");
				}

			/// <summary>
			/// SAVE THE IMAGE TO IMAGES SUBDIRECTORY
			/// </summary>
			/// <param name="assembly">VShtmlHelp assembly</param>
			/// <param name="path">create directory path</param>
			/// <param name="name">image name</param>
				private void copyImage(Assembly assembly, string path, string name)
				{
					string fileImage = path + @"\" + imageDir + @"\" + name;
					
					// An image already in the folder is not replaced, so an edited copy survives a
					// rebuild.
					if(!File.Exists(fileImage))
					{
						Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + name);
						// The resource is decoded as an image and saved again rather than copied
						// byte for byte; backslashes in the target path are turned into the
						// platform separator first.
						System.Drawing.Image image =System.Drawing.Image.FromStream(stream);
						image.Save(fileImage.Replace('\\', Path.DirectorySeparatorChar));
						image.Dispose();
						stream.Close();
					}
				}

			/// <summary>
			/// COPY THE FILE TO THE PATH SPECIFIED
			/// </summary>
				private void copyFile(Assembly assembly, string path, string name)
				{
					string strFile= path + @"\" + name;
					
					// As with images, an existing file is left untouched.
					if(!File.Exists(strFile))
					{
						StreamReader srFile = new StreamReader(assembly.GetManifestResourceStream(assembly.GetName().Name + "." + name));
						FileStream fs = new FileStream(strFile, FileMode.Create);
						StreamWriter sw = new StreamWriter(fs);
						TextWriter console = Console.Out;
						Console.SetOut(sw);
						// The whole resource is read as text and written in one step.
						sw.Write(srFile.ReadToEnd());
						sw.Close();
						srFile.Close();
						Console.SetOut(console);

					} 
				}
				
			/// <summary>
			/// WRITE THE PROJECT AND NAMESPACE
			/// <summary>
				private void WriteProjectNameSpace(TreeView filesTrv, StreamWriter sw)
				{
					TreeNodeCollection proTreeNode  = filesTrv.Nodes;
			
					foreach(TreeNode nsTreeNode in proTreeNode)
					{
						// Each top-level tree node is one namespace: a header div with its name,
						// followed by a child block listing its classes.
						sw.Write(NAMESPACEHDR);
						sw.Write(nsTreeNode.Text + "\n");
						sw.Write(TAGDIV);
						WriteProjectClass(nsTreeNode, sw);
					}
				}

			/// <summary>
			/// WRITE THE CLASSES OF THE NAMESPACE
			/// <summary>
				private void WriteProjectClass(TreeNode nameSpaceTreeNode, StreamWriter sw)
				{
					sw.Write(NAMESPACECHILD);
					string classFileNameStr;
					

					foreach(TreeNode classTreeNode in nameSpaceTreeNode.Nodes)
					{
						// classCount starts at 1 for each dialog and is not reset between
						// namespaces, so names run Class1.HTM, Class2.HTM and so on across the
						// project; an existing file with the same name is overwritten.
						classFileNameStr = className + classCount + ".HTM";
						// The link uses a forward slash for the browser, while the file itself is
						// created through a backslash path.
						sw.Write(CLASSDEFINITION, classDir + @"/" + classFileNameStr, classTreeNode.Text);
					
						// WRITE INDIVIDUAL CLASES
						WriteClassDetail(classTreeNode, classFileNameStr);

						classCount++;
					}

					// Closes the NAMESPACECHILD block opened at the top.
					sw.Write(TAGDIV);
				}

			/// <summary>
			/// WRITE THE CLASS DETAIL
			/// <summary>
				private void WriteClassDetail(TreeNode classTreeNode, string classFileNameStr)
				{
        				
					string memberDocumentation;
					string memberDeclaration;
					
					// The Tag set in iterateFileCodeModel holds the class's code element, which is
					// used here as a CodeType.
					CodeElement codeElement = (CodeElement) classTreeNode.Tag;
					CodeType classInfo = (CodeType)codeElement;
					
					// Create an edit point at the beginning of the class:
					EditPoint classEditPoint = classInfo.GetStartPoint(vsCMPart.vsCMPartHeader).CreateEditPoint();

					// Get the fully qualified class name:			
					string fullClassName = classTreeNode.Parent.Text + "." + classTreeNode.Text;
					
					// Write the topic (header and table for filename)
					
					FileStream fsRight = new FileStream(classDir + @"\" + classFileNameStr, FileMode.Create);
					// The class page is created under classes relative to the current directory,
					// which by now is the output folder.
					StreamWriter sw = new StreamWriter(fsRight);
					TextWriter console = Console.Out;
					Console.SetOut(sw);					
					
					// "../" reaches the stylesheet one folder up from classes.
					sw.Write(HTMLHEADER, fullClassName, "../");
					sw.Write(TAGHEAD);
					sw.Write(BODYSTART);


					sw.Write(DESCRIPTION, fullClassName, className);
					sw.Write(SIDEBARS, "../images/", "../images/");
					
					//DIVREMARKS
					
					sw.Write(DIVREMARK);
					sw.Write(SPANREMARKTXT, "Access: ");
					String strClassAccess;
					// Any access other than public is written as an empty string.
					if(classInfo.Access == vsCMAccess.vsCMAccessPublic)
						strClassAccess = "Public";
					else
						strClassAccess = "";
					
					sw.Write(strClassAccess);
					sw.Write(TAGDIV);

					sw.Write(DIVREMARK);
					// Only the first base is written, and Bases is indexed from 1.
					if(classInfo.Bases.Count != 0)
					{
						sw.Write(SPANREMARKTXT, "Base Classes: ");
						sw.Write(classInfo.Bases.Item(1).Name);
					}
					else
					{
						sw.Write(SPANREMARKTXT, "");
					}
					sw.Write(TAGDIV);

					sw.Write(DIVREMARK);
					sw.Write(SPANREMARKTXT, "Remarks: ");
					// The remarks text comes from the class's doc comment, between the remarks
					// tags.
					sw.Write(SearchAndCut(classInfo.DocComment, "<remarks>", "</remarks>"));
					sw.Write(TAGDIV);

					if(classInfo.Members.Count != 0)
					{
						// Write the second table header:
						sw.Write(TABLEHEADER, "Members", "Detail");

						// VISIT EACH MEMBER IN THE CLASS:
						for(int i=0; i < classInfo.Members.Count; i++)
						{
							// Members is indexed from 1, hence i+1.
							codeElement = classInfo.Members.Item(i+1);
	
							//IF IT IS A FUNCTION
							if(codeElement.Kind == vsCMElement.vsCMElementFunction)
							{
								
								// Only functions get a row. Their declaration is the single line
								// where the function header starts, read through the class edit
								// point, so a signature spread over several lines is cut at its
								// first line.
								CodeFunction codeFn = (CodeFunction)codeElement;

								// Move point to beginning of each member in the class:
								classEditPoint.MoveToPoint(codeFn.GetStartPoint(vsCMPart.vsCMPartHeader));
							
								//SEARCH FOR THE LINE DECLARATION
								memberDeclaration = classEditPoint.GetLines(classEditPoint.Line, classEditPoint.Line +1);

								//SEARCH FOR SUMMARY
								memberDocumentation = SearchAndCut(codeFn.DocComment, "<summary>", "</summary>");

								// Console output is redirected to this writer again before each
								// row.
								Console.SetOut(sw);
								sw.Write(TABLEROW);
								sw.Write(TABLEWIDTH);
								sw.Write(TABLEINPUTSPACE);
								sw.Write(TABLEINPUTTOP, codeFn.Name);									
								sw.Write(TABLEINPUTFUN, memberDeclaration, memberDocumentation);									
								sw.Write(TABLEWIDTH);
								sw.Write(TAGTR);
							}
						}

						// The table is closed only when it was opened, that is, when the class has
						// members.
						sw.Write(TAGTABLE);
					}
					sw.Write(TAGBODY);
					sw.Write(TAGHTML);
					sw.Close();
					Console.SetOut(console);
				}

			/// <summary>
			/// Returns the text of the lines strictly between the last line containing startStr and
			/// the last line containing endStr, joined with no separator, or an empty string when
			/// either marker is missing.
			/// </summary>
			private string SearchAndCut(string searchStr, string startStr, string endStr)
			{
				int startLine = 0, endLine =0;
				string[] searchArray;
				string comment="";

				searchArray = searchStr.Split("\n".ToCharArray());
				if ((searchStr.IndexOf(startStr) > -1) && (searchStr.IndexOf(endStr) > -1) )
				{
					for ( int i = 0; i < searchArray.Length; i++)
					{
						if (searchArray[i].IndexOf(startStr) > -1)
						{
							startLine = i;
						}
						if (searchArray[i].IndexOf(endStr) > -1)
						{
							endLine = i;
						}
					} 

					for (int j = endLine; j > startLine + 1; j--)
					{
						// The text after the first "///" or "'''" comment marker on the line is kept.
						string[] lineParts = searchArray[j-1].Split(new string[] {"///", "'''"}, 2, StringSplitOptions.None);
						// With no comment marker on the line, the split yields one part, so the
						// whole line is kept.
						comment = comment.Insert(0, lineParts[lineParts.Length - 1]);
					}
				
				}
				return comment;
			
			}
    }
}
