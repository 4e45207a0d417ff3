// Stands in for Visual Studio: its code model of a C# file, parsed with Roslyn, with only the
// members that the VShtmlhelp add-in reads.
namespace EnvDTE {
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Microsoft.CodeAnalysis;
	using Microsoft.CodeAnalysis.CSharp;
	using Microsoft.CodeAnalysis.CSharp.Syntax;
	using Microsoft.CodeAnalysis.Text;

	public enum vsCMElement { vsCMElementOther, vsCMElementNamespace, vsCMElementClass, vsCMElementFunction, vsCMElementVariable, vsCMElementProperty }
	public enum vsCMAccess { vsCMAccessPublic, vsCMAccessProject }
	public enum vsCMPart { vsCMPartHeader }

	public class FileCodeModel {
		public readonly CodeElements CodeElements;

		internal FileCodeModel(string fileName) {
			CodeElements = new CodeElements(((CompilationUnitSyntax)CSharpSyntaxTree.ParseText(File.ReadAllText(fileName)).GetRoot()).Members);
		}
	}

	public class CodeElements : Collection<CodeElement> {
		internal CodeElements(IEnumerable<SyntaxNode> nodes) {
			foreach (SyntaxNode node in nodes) {
				if (node is BaseNamespaceDeclarationSyntax)
					items.Add(new CodeNamespace(node));
				else if (node is TypeDeclarationSyntax)
					items.Add(new CodeType(node));
				else
					items.Add(node is BaseMethodDeclarationSyntax ? new CodeFunction(node) : new CodeElement(node));
			}
		}
	}

	public class CodeElement {
		internal readonly SyntaxNode node;

		internal CodeElement(SyntaxNode node) {
			this.node = node;
		}

		SyntaxToken Identifier { get { return node.ChildTokens().FirstOrDefault(token => token.IsKind(SyntaxKind.IdentifierToken)); } }

		/// <summary>
		/// Structs, interfaces, enums and delegates read as Other in this stub, where Visual Studio
		/// gives them kinds of their own.
		/// </summary>
		public vsCMElement Kind {
			get {
				if (node is BaseNamespaceDeclarationSyntax) return vsCMElement.vsCMElementNamespace;
				if (node is ClassDeclarationSyntax) return vsCMElement.vsCMElementClass;
				if (node is BaseMethodDeclarationSyntax) return vsCMElement.vsCMElementFunction;
				if (node is BaseFieldDeclarationSyntax) return vsCMElement.vsCMElementVariable;
				if (node is BasePropertyDeclarationSyntax) return vsCMElement.vsCMElementProperty;
				return vsCMElement.vsCMElementOther;
			}
		}

		// A namespace's name is dotted; a base's is its type as written.
		public string Name {
			get {
				if (node is BaseNamespaceDeclarationSyntax) return ((BaseNamespaceDeclarationSyntax)node).Name.ToString();
				if (node is BaseTypeSyntax) return ((BaseTypeSyntax)node).Type.ToString();
				return Identifier.Text;
			}
		}

		/// <summary>
		/// This stub returns the bare name, where Visual Studio qualifies FullName with the
		/// enclosing namespace and types.
		/// </summary>
		public string FullName { get { return Name; } }

		/// <summary>The lines of the /// comment above the declaration.</summary>
		public string DocComment { get { return string.Concat(node.GetLeadingTrivia().Where(trivia => trivia.IsKind(SyntaxKind.SingleLineDocumentationCommentTrivia)).Select(trivia => trivia.ToFullString())); } }

		/// <summary>A point at the line of the declaration's name.</summary>
		public TextPoint GetStartPoint(vsCMPart part) {
			SyntaxToken identifier = Identifier;
			TextSpan name = identifier.RawKind != 0 ? identifier.Span : node.Span;
			return new TextPoint { text = node.SyntaxTree.GetText(), Line = node.SyntaxTree.GetLineSpan(name).StartLinePosition.Line + 1 };
		}
	}

	public class CodeNamespace : CodeElement {
		internal CodeNamespace(SyntaxNode node) : base(node) { }
		public CodeElements Members { get { return new CodeElements(((BaseNamespaceDeclarationSyntax)node).Members); } }
	}

	public class CodeType : CodeElement {
		internal CodeType(SyntaxNode node) : base(node) { }
		TypeDeclarationSyntax Type { get { return (TypeDeclarationSyntax)node; } }
		public CodeElements Members { get { return new CodeElements(Type.Members); } }
		public CodeElements Bases { get { return new CodeElements(Type.BaseList?.Types.Cast<SyntaxNode>() ?? Enumerable.Empty<SyntaxNode>()); } }
		/// <summary>
		/// Any type not marked public reads as project access here, where Visual Studio also
		/// reports private, protected and the other levels.
		/// </summary>
		public vsCMAccess Access { get { return Type.Modifiers.Any(SyntaxKind.PublicKeyword) ? vsCMAccess.vsCMAccessPublic : vsCMAccess.vsCMAccessProject; } }
	}

	public class CodeFunction : CodeElement {
		internal CodeFunction(SyntaxNode node) : base(node) { }
	}

	/// <summary>A line of a file, counted from 1.</summary>
	public class TextPoint {
		internal SourceText text;
		public int Line { get; internal set; }

		public EditPoint CreateEditPoint() {
			return new EditPoint { text = text, Line = Line };
		}
	}

	public class EditPoint : TextPoint {
		public void MoveToPoint(TextPoint point) {
			text = point.text;
			Line = point.Line;
		}

		/// <summary>The lines from startLine up to, not including, endLine.</summary>
		public string GetLines(int startLine, int endLine) {
			return string.Join("\n", Enumerable.Range(startLine, endLine - startLine).Select(line => text.Lines[line - 1].ToString()));
		}
	}
}
