/*
 * Adds a design-time "Name" property to every component, reading and writing the name kept on the
 * component's site.
 */
using System.ComponentModel;

namespace IntraWebStudio
{
  [ProvidePropertyAttribute("Name", typeof(IComponent))]
  public class NameExtenderProvider:IExtenderProvider
  {
    public NameExtenderProvider()
    {
    }

    [DesignOnly(true)]
    [Category("Design")]
    public string GetName(IComponent component)
    {
      // A component without a site throws NullReferenceException here.
      return component.Site.Name;
    }

    public void SetName(IComponent component, string name)
    {
        component.Site.Name = name;
    }

    public bool CanExtend(object extendee)
    {
      return extendee is IComponent;
    }
  }
}
