// Stand-in for the IntraWeb .NET runtime (Torrerix.Intraweb.Units, not served by any registry): the ASP.NET handler
// factory that a site's web.config names. It runs InitializeApplication once, then hands each request to GetHandler.
// The runtime's own GetHandler renders an IntraWeb form; this plain stand-in only resolves the form through the
// reference service and writes its type name.
using System.Web;

namespace Torrerix.Intraweb.Units
{
    public class TDotNETFactory : IHttpHandlerFactory
    {
        private bool initialized;

        protected virtual void InitializeApplication()
        {
        }

        public virtual IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            return new FormHttpHandler(System.IO.Path.GetFileNameWithoutExtension(pathTranslated));
        }

        public virtual void ReleaseHandler(IHttpHandler handler)
        {
        }

        IHttpHandler IHttpHandlerFactory.GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            lock (this)
            {
                if (!initialized)
                {
                    InitializeApplication();
                    initialized = true;
                }
            }
            return GetHandler(context, requestType, url, pathTranslated);
        }

        private class FormHttpHandler : IHttpHandler
        {
            private string m_name;

            public FormHttpHandler(string name)
            {
                m_name = name;
            }

            public void ProcessRequest(HttpContext context)
            {
                object form = null;
                if (NETPageModeWebDispatcherModule.GReferenceService != null)
                    form = NETPageModeWebDispatcherModule.GReferenceService.GetReference(m_name);
                if (form == null)
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                context.Response.ContentType = "text/html";
                context.Response.Write("<html><body>" + HttpUtility.HtmlEncode(form.GetType().FullName) + "</body></html>");
            }

            public bool IsReusable
            {
                get { return false; }
            }
        }
    }
}
