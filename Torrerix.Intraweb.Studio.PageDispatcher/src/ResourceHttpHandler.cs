/*
 * Serves one manifest resource from this assembly, named at construction, as the response body.
 * The whole stream is read into a byte array sized to its length and written with BinaryWrite.
 */
using System;
using System.IO;
using System.Web;
using System.Reflection;

namespace Torrerix.Intraweb.Studio.PageDispatcher
{
    public class ResourceHttpHandler : IHttpHandler
    {
        private String m_resourceName;

        public ResourceHttpHandler(String AResourceName)
        {
            m_resourceName = AResourceName;
        }

        #region IHttpHandler Members

        public void ProcessRequest(HttpContext context)
        {
            Stream strm = this.GetType().Assembly.GetManifestResourceStream(m_resourceName);

            byte[] ba = new byte[strm.Length];

            strm.Read(ba, 0, ba.Length);

            strm.Close();

            // Only names ending in ".png", in any case, get a content type; other resources keep
            // the response's default.
            if (m_resourceName.ToLower().EndsWith(".png"))
            {
                context.Response.ContentType = "image/png";
            }            

            context.Response.BinaryWrite(ba);
        }

        public bool IsReusable
        {
            get { return false; }
        }

        #endregion
    }
}
