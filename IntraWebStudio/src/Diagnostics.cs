/*
 * Renders a CodeDom type, compile unit or namespace as C# source and shows the text in a message
 * box. There is one overload for each CodeDom level, and each one builds its own generator and
 * writer.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.IO;





namespace IntraWebStudio
{
	public class Diagnostics
	{

		public Diagnostics()
		{
		}

		// Для отладки
		// Выводит представление CodeDom в виде КОДА
		public static void DumpCodeDom(CodeTypeDeclaration ctd )
		{
			CSharpCodeProvider codeProvider = new CSharpCodeProvider();
			ICodeGenerator generator = codeProvider.CreateGenerator();  
			
			StringWriter sw = new StringWriter();
			// Default CodeGeneratorOptions apply, so indentation and bracing follow the
			// generator's defaults.
			generator.GenerateCodeFromType(ctd, sw, new CodeGeneratorOptions());
			// MessageBox.Show blocks the caller until the box is closed.
			MessageBox.Show(sw.ToString());
		}
		public static void DumpCodeDom(CodeCompileUnit ccu)
		{
			CSharpCodeProvider codeProvider = new CSharpCodeProvider();
			ICodeGenerator generator = codeProvider.CreateGenerator();  
			
			StringWriter sw = new StringWriter();
			// A compile unit's output includes all its namespaces, so the text can be long.
			generator.GenerateCodeFromCompileUnit(ccu, sw, new CodeGeneratorOptions());
			MessageBox.Show(sw.ToString());
		}
		public static void DumpCodeDom(CodeNamespace cn)
		{
			CSharpCodeProvider codeProvider = new CSharpCodeProvider();
			ICodeGenerator generator = codeProvider.CreateGenerator();  
			
			StringWriter sw = new StringWriter();
			// Only this namespace and the types in it are written.
			generator.GenerateCodeFromNamespace(cn, sw, new CodeGeneratorOptions());
			MessageBox.Show(sw.ToString());
		}
	}

	
}
