// Stand-in for the IntraWeb .NET runtime (Torrerix.Intraweb.Units, not served by any registry): the handler that
// sends a file of the site as it is, with the content type of its name and an optional Cache-Control value.
using System.IO;
using System.Web;

namespace Torrerix.Intraweb.Units
{
    public class StaticContentHttpHandler : IHttpHandler
    {
        private string m_path;
        private string m_cacheControl;
        private string m_fileName;

        public StaticContentHttpHandler(string path, string cacheControl, string fileName)
        {
            m_path = path;
            m_cacheControl = cacheControl;
            m_fileName = fileName;
        }

        public void ProcessRequest(HttpContext context)
        {
            if (!File.Exists(m_path))
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentType = MimeMapping.GetMimeMapping(m_fileName);
            if (m_cacheControl != null && m_cacheControl != "")
                context.Response.AddHeader("Cache-Control", m_cacheControl);
            context.Response.WriteFile(m_path);
        }

        public bool IsReusable
        {
            get { return false; }
        }
    }
}
