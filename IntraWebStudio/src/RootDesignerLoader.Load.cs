using System;
using System.CodeDom;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Windows.Forms.Design;

namespace IntraWebStudio
{
  public partial class RootDesignerLoader
  {
    /// <summary>Root of a new (empty) document: the web form of the runtime library (its stand-in assembly), found by name.</summary>
    private const string NewDocumentRootTypeName = "Torrerix.Intraweb.IWAppForm, Torrerix.Intraweb";

    /// <summary>Puts the root and its components into the host: from the initial SOAP CodeDom, or a new root for empty content.</summary>
    public override void BeginLoad(IDesignerLoaderHost host)
    {
      _host = host;
      _isLoading = true;
      ArrayList _errors = new ArrayList();
      try
      {
        RootComponentCodeDomSerializationManager _manager = new RootComponentCodeDomSerializationManager(host);
        if (_initalCodeDom == null || _initalCodeDom.Length == 0)
        {
          Type _rootType = _manager.GetType(NewDocumentRootTypeName);
          if (_rootType == null)
            throw new TypeLoadException("Type of a new document not found: " + NewDocumentRootTypeName);
          host.CreateComponent(_rootType, Path.GetFileNameWithoutExtension(_documentName));
        }
        else
        {
          SoapFormatter _deserializer = new SoapFormatter();
          CodeNamespace _namespace = (CodeNamespace)_deserializer.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(_initalCodeDom)));
          CodeTypeDeclaration _ctd = _namespace.Types[0];
          Type _rootType = _manager.GetType(_ctd.BaseTypes[0].BaseType);
          _manager.getRootSerializer(_rootType).Deserialize(_manager, _ctd);
          _manager.OnSerializationComplete();
        }
      }
      catch (Exception e)
      {
        _errors.Add(e);
        IUIService _ui = (IUIService)host.GetService(typeof(IUIService));
        if (_ui != null)
          _ui.ShowError(e.Message);
      }
      finally
      {
        _isLoading = false;
      }
      host.EndLoad(_documentName, _errors.Count == 0, _errors);
    }
  }
}
