/*
 * Minimal site binding a component to a container, always in design mode, keeping its name locally
 * and forwarding every service request to the designer host.
 */
using System;

using System.ComponentModel;

using System.ComponentModel.Design;

using System.ComponentModel.Design.Serialization;



namespace IntraWebStudio

{

  public class PropertyGridSite:ISite

  {

  private IComponent _component;

  private IContainer _container;

  private DesignerHost _designerHost;

  /// <summary>
  /// Null until set; nothing here checks other components for the same name.
  /// </summary>
  private string _name;



  public PropertyGridSite(IContainer container, IComponent component, DesignerHost designerHost)
  {
    _component = component;
    _container = container;
    _designerHost = designerHost;
  }

  public IComponent Component
  {
    get { return _component; }
  }

  public IContainer Container
  {
    get { return _container; }
  }

  public bool DesignMode
  {
    get { return true; }
  }

  public string Name
  {
    get { return _name; }
    set { _name = value; }
  }

  public object GetService(Type serviceType)
  {
    return _designerHost.GetService(serviceType);
  }
  }

}
