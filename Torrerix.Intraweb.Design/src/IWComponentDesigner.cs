/*
 * Acts as the designer for non-visual components. On initialization it wraps the component in a
 * ComponentProxy and adds that proxy to the component tray of the root form's designer, then
 * exposes the proxy through ComponentProxy. The property and event filters only forward to the
 * base.
 */
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using Torrerix.Intraweb.Design;

namespace Torrerix.Intraweb.Design 
{
    /// <summary>
    /// Classe base do designer para componentes não visuais
    /// </summary>
    public class IWComponentDesigner : IWBaseDesigner
    {
        #region Constructors

        /// <summary>
        /// Construtor
        /// </summary>
        public IWComponentDesigner() {
        }

        #endregion

        #region IDesigner interface

        /// <summary>
        /// Inicializador do designer
        /// </summary>
        /// <param name="component">o componente</param>
        public override void Initialize(IComponent component)
        {
            // Base initialization runs first, before DesignerHost is read below.
            base.Initialize(component);
          
            // The root component's designer is cast directly, so a root designer that is not an
            // IWFormDesigner raises InvalidCastException.
            IWFormDesigner frmDsgn = (IWFormDesigner)DesignerHost.GetDesigner(DesignerHost.RootComponent);
            IWComponentTray cpnTray = frmDsgn.DesignSurface.ComponentTray;
            
            // The proxy is built around the component cast to TPlatformComponent and is added to
            // the tray immediately, which relays out the tray.
            this.componentProxy = new ComponentProxy(frmDsgn, this, (TPlatformComponent)component);
            cpnTray.addComponent(this.componentProxy);
        }

        private ComponentProxy componentProxy;
        public ComponentProxy ComponentProxy 
        {
            get { return this.componentProxy; }
        }

        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
        }

        protected override void PreFilterEvents(IDictionary events)
        {
            base.PreFilterEvents(events);
        }

        #endregion
    }
}
