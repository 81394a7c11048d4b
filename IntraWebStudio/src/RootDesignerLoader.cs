/*
 * Designer loader for a form document that both produces output from the live designer and
 * rebuilds an assembly from stored SOAP CodeDOM. The Result properties and GenerateAssembly each
 * create a fresh generator over the loader host and serialize the current root under DocumentName.
 * GenerateAssemblyFromCodeDom deserializes saved CodeDOM, regenerates C#, splices in a license
 * method and its call by string replacement, then compiles.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;
using System.CodeDom;
using Microsoft.CSharp;
using System.CodeDom.Compiler;

namespace IntraWebStudio
{
  public partial class RootDesignerLoader : DesignerLoader
  {
    private IDesignerLoaderHost _host;
    private FormDesignerHost _form;
    private string _initalCodeDom;
    private bool _isLoading = false;
    /// <summary>
    /// Becomes the generated class name, so "Form1" yields class Form1.
    /// </summary>
    private string _documentName = "Form1";

    public RootDesignerLoader(FormDesignerHost form)
      : base()
    {
      _form = form;
    }

    public override void Dispose()
    {
    }

    public bool IsDirty
    {
      get { return true; }
    }

    public string DocumentName
    {
      get { return _documentName; }
      set { _documentName = value; }
    }

    public override bool Loading
    {
      get { return _isLoading; }
    }

    public override void Flush()
    {
      // Flushing is delegated entirely to the form host.
      _form.FlushData();
    }

    public string InitalSoapCodeDom
    {
      set { _initalCodeDom = value; }
    }

    public string ResultCSCode
    {
      get
      {
        RootComponentCodeDomGenerator _generator = new RootComponentCodeDomGenerator(_host);
        return _generator.GenerateCS(_documentName);
      }
    }

    public string ResultDocumentContent
    {
      get
      {
        RootComponentCodeDomGenerator _generator = new RootComponentCodeDomGenerator(_host);
        return _generator.GenerateSOAP(_documentName);
      }
    }

    public void GenerateAssembly(string pathToResultAssembly)
    {
      RootComponentCodeDomGenerator _generator = new RootComponentCodeDomGenerator(_host);
      _generator.GenerateAssembly(_documentName, pathToResultAssembly);
    }

    internal static string GenerateLicense(string licPath)
    {
      string _licenseKey = "";
      if (File.Exists(licPath))
      {
        using (Stream _licStream = File.OpenRead(licPath))
          _licenseKey = new StreamReader(_licStream).ReadToEnd();
      }
      // Line breaks are removed and quotes escaped so the key fits inside one C# string literal; a
      // missing file yields an empty key.
      _licenseKey = _licenseKey.Replace("\r", "").Replace("\n", "").Replace("\"", "\\\"");
      return "public void InitLicense(){Torrerix.Intraweb.Units.Global.SetLicenseKey(\"" + _licenseKey + "\");}";
    }

    internal static void GenerateAssemblyFromCodeDom(string codeDom, string licPath, string outPath)
    {
      byte[] _byte = System.Text.Encoding.UTF8.GetBytes(codeDom);

      MemoryStream _memStream = new MemoryStream(_byte);
      SoapFormatter _deserializer = new SoapFormatter();
      CodeNamespace _namespace = (CodeNamespace)_deserializer.Deserialize(_memStream);
      string _code = RootComponentCodeDomGenerator.GenerateCode(_namespace);

      // Works only if the generated constructor contains this exact text; otherwise no InitLicense
      // call is inserted.
      _code = _code.Replace("this.InitializeComponent();", "this.InitLicense();\r\nthis.InitializeComponent();");
      // Places the InitLicense method just before the InitializeComponent declaration in the same
      // class.
      string _licenseDvc = _code.Replace("private void InitializeComponent()", GenerateLicense(licPath) + "private void InitializeComponent()");
      RootComponentCodeDomGenerator.CompileAssembly(_licenseDvc, outPath);
    }
  }
}
