/*
 * Turns the designer root component into CodeDOM and then into C# text, a SOAP-serialized CodeDOM
 * string or a compiled DLL. SerializeRoot runs the root serializer through a manager bound to the
 * host, renames the class, puts it in a fixed namespace and adds a public constructor calling
 * InitializeComponent. GenerateCode and CompileAssembly are static so the loader can reuse them on
 * CodeDOM it reads back from SOAP without a live designer.
 */
using System;
using System.Text;
using System.ComponentModel.Design;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Serialization.Formatters.Soap;

using Microsoft.CSharp;

namespace IntraWebStudio
{
    public class RootComponentCodeDomGenerator
  {
        private IDesignerHost _designerHost;

        public RootComponentCodeDomGenerator(IDesignerHost host)
        {
            _designerHost = host;
        }

        internal CodeNamespace SerializeRoot(string className)
        {

            RootComponentCodeDomSerializationManager _seriliazationManager = new RootComponentCodeDomSerializationManager(_designerHost);

            // The result is cast to CodeTypeDeclaration, so the serializer must produce a type
            // declaration.
            CodeTypeDeclaration _ctd = (CodeTypeDeclaration)_seriliazationManager.getRootSerializer(_designerHost.RootComponent.GetType()).
                                     Serialize(_seriliazationManager, _designerHost.RootComponent);
            _seriliazationManager.OnSerializationComplete();

            // Accepts a file name or path: "Form1.cs" or a full path ending in it both give the
            // class name "Form1".
            _ctd.Name = Path.GetFileNameWithoutExtension(className);

            CodeNamespace _namespace = new CodeNamespace("IntraWebStudio");
            _namespace.Types.Add(_ctd);

            CodeConstructor _constructor = new CodeConstructor();

            _constructor.Attributes = MemberAttributes.Public;
            _ctd.Members.Add(_constructor);
            // The generated statement "this.InitializeComponent();" is matched by exact text later
            // in RootDesignerLoader to insert the license call.
            _constructor.Statements.Add(
                new CodeExpressionStatement(
                 new CodeMethodInvokeExpression(
                      new CodeThisReferenceExpression(), "InitializeComponent", new CodeExpression[] { })));

            return _namespace;
        }

        public string GenerateCS(string className)
        {
            return GenerateCode(SerializeRoot(className));
        }

        internal static string GenerateCode(CodeNamespace _namespace)
        {
            CSharpCodeProvider _provider = new CSharpCodeProvider();
            ICodeGenerator _generator = _provider.CreateGenerator();

            CodeGeneratorOptions _options = new CodeGeneratorOptions();
            _options.BracingStyle = "C#";
            StringWriter _writer = new StringWriter();

            _generator.GenerateCodeFromNamespace(_namespace, _writer, _options);
            // The using directives, including the IW alias, are prepended as raw text; they are
            // not in the CodeDOM, so the SOAP output does not carry them.
            return @"using System; using IW=Torrerix.Intraweb; using Torrerix.Intraweb.Units;" + _writer.ToString();
        }

        public string GenerateSOAP(string className)
        {
            CodeNamespace _namespace = SerializeRoot(className);
            SoapFormatter _generator = new SoapFormatter();

            MemoryStream _memStream = new MemoryStream();
            // The SOAP text holds the whole CodeDOM namespace graph so GenerateAssemblyFromCodeDom
            // can deserialize and compile it later.
            _generator.Serialize(_memStream, _namespace);

            return Encoding.UTF8.GetString(_memStream.ToArray());
        }

        public void GenerateAssembly(string className, string pathToResultAssembly)
        {
            CompileAssembly(this.GenerateCS(className), pathToResultAssembly);
        }

        internal static void CompileAssembly(string _code, string outPath)
        {
            CSharpCodeProvider csc = new CSharpCodeProvider();
            ICodeCompiler cc = csc.CreateCompiler();

            String appDir = AppDomain.CurrentDomain.BaseDirectory;
            CompilerParameters _params = new CompilerParameters();
            _params.GenerateExecutable = false;
            _params.ReferencedAssemblies.Add("System.dll");
            _params.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            _params.ReferencedAssemblies.Add("System.Drawing.dll");
            // The library DLL is expected in a Bin folder under the application's base directory.
            _params.ReferencedAssemblies.Add(Path.Combine(Path.Combine(appDir, "Bin"), "Torrerix.Intraweb.dll"));
         
            _params.OutputAssembly = outPath;

            cc.CompileAssemblyFromSource(_params, _code);
        }



    }

    public class RootComponentCodeDomSerializationManager:DesignerSerializationManager
    {
        public RootComponentCodeDomSerializationManager(IDesignerHost host):
            base(host, host.Container)
        {

        }
    }
}
