using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Emit;
using Microsoft.CodeAnalysis.VisualBasic;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// The VB.NET compiler of the scripts, in process (Roslyn, package
	/// Microsoft.CodeAnalysis.VisualBasic): Mono's VBCodeProvider runs vbnc, which this system does not
	/// have. Only compiling sources to an assembly is offered. A reference without a folder is taken
	/// from the framework folder; mscorlib and the VB runtime are referenced as vbc does. Errors and
	/// warnings come back as CompilerErrors with 1-based line and column.
	/// </summary>
	public class VBScriptCodeProvider : CodeDomProvider
	{
		public override string FileExtension
		{
			get { return "vb"; }
		}

		[Obsolete]
		public override ICodeGenerator CreateGenerator()
		{
			throw new NotSupportedException();
		}

		[Obsolete]
		public override ICodeCompiler CreateCompiler()
		{
			throw new NotSupportedException();
		}

		public override CompilerResults CompileAssemblyFromSource(CompilerParameters options, params string[] sources)
		{
			List<string> names = new List<string> { "mscorlib.dll", "Microsoft.VisualBasic.dll" };
			foreach (string name in options.ReferencedAssemblies)
			{
				names.Add(name);
			}
			List<MetadataReference> references = new List<MetadataReference>();
			foreach (string name in names)
			{
				references.Add(MetadataReference.CreateFromFile(Path.IsPathRooted(name) ? name : Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), name)));
			}
			List<SyntaxTree> trees = new List<SyntaxTree>();
			foreach (string source in sources)
			{
				trees.Add(VisualBasicSyntaxTree.ParseText(source, path: "script.vb"));
			}
			VisualBasicCompilation compilation = VisualBasicCompilation.Create("Script" + Guid.NewGuid().ToString("N"), trees, references,
				new VisualBasicCompilationOptions(options.GenerateExecutable ? OutputKind.ConsoleApplication : OutputKind.DynamicallyLinkedLibrary));

			CompilerResults results = new CompilerResults(options.TempFiles);
			using (MemoryStream image = new MemoryStream())
			{
				EmitResult emitted = compilation.Emit(image);
				foreach (Diagnostic d in emitted.Diagnostics)
				{
					if (d.Severity < DiagnosticSeverity.Warning) continue;
					FileLinePositionSpan span = d.Location.GetLineSpan();
					CompilerError error = new CompilerError(span.Path, span.StartLinePosition.Line + 1, span.StartLinePosition.Character + 1, d.Id, d.GetMessage());
					error.IsWarning = d.Severity == DiagnosticSeverity.Warning;
					results.Errors.Add(error);
				}
				if (emitted.Success)
				{
					results.CompiledAssembly = Assembly.Load(image.ToArray());
				}
			}
			return results;
		}
	}
}
