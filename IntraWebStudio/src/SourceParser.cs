/*
 * Feeds C# source to the C# CodeDOM provider's parser and passes the compile unit to a diagnostics
 * dump; ParseSource returns null whatever it parses.
 */
using Microsoft.CSharp;
using System.IO;
using System.CodeDom;
using System.CodeDom.Compiler;

namespace IntraWebStudio
{
  public class SourceParser
  {
    public SourceParser()
    {
    }

    internal CodeTypeDeclaration ParseSource(string sourceCode)
    {
      StringReader _reader = new StringReader(sourceCode);
      CSharpCodeProvider _provider = new CSharpCodeProvider();
      ICodeParser _parser = _provider.CreateParser();

      CodeCompileUnit _unit = _parser.Parse(_reader);
      Diagnostics.DumpCodeDom(_unit);

      return null;
    
    }

  }
}
