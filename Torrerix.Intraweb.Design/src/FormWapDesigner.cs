/*
 * Acts as the form designer for WAP forms: the toolbox filters allow items tagged AppFormWAP and
 * block other form kinds, printing and Windows Forms items. Toolbox setup runs the base
 * initialization first, then adds items for types in the base object's module that match the two
 * WAP interfaces, and finally selects the WAP category.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Torrerix.Intraweb.Design;
using System.ComponentModel.Design;

namespace Torrerix.Intraweb.Design
{
    [ToolboxItemFilter("AppFormWAP", ToolboxItemFilterType.Allow)]
    [ToolboxItemFilter("AppForm", ToolboxItemFilterType.Prevent)]
    [ToolboxItemFilter("System.Drawing.Printing", ToolboxItemFilterType.Prevent)]
    [ToolboxItemFilter("AppForm32", ToolboxItemFilterType.Prevent)]
    [ToolboxItemFilter("System.Windows.Forms", ToolboxItemFilterType.Prevent)]
    public class FormWapDesigner : IWFormDesigner
    {
        #region Constructors

        public FormWapDesigner()
            : base()
        { }

        #endregion

        protected override void InitializeToobox(Type baseObjectType)
        {
            base.InitializeToobox(baseObjectType);

            // Components are added before controls, each through FindTypes with InterfaceFilter on
            // the given interface name.
            Type[] iwComponent = baseObjectType.Module.FindTypes(InterfaceFilter, "Torrerix.Intraweb.IIWBaseWAPComponent");
            CreateToolBoxItems(iwComponent);

            Type[] iwControl = baseObjectType.Module.FindTypes(InterfaceFilter, "Torrerix.Intraweb.IIWBaseWAPControl");
            CreateToolBoxItems(iwControl);

            // Chooses the category that is shown once the items exist.
            ToolboxService.SelectedCategory = "Intraweb WAP"; 
        }
    }
}
