/*
 * Produces an error page for one request. The status code, message and request path are captured
 * at construction. ProcessRequest then sets the response status, fills an HTML template embedded
 * in the assembly with those values, and writes it. A 404 gets an empty message; every other code
 * carries the stored content.
 */
using System;
using System.IO;
using System.Web;
using System.Reflection;

namespace Torrerix.Intraweb.Studio.PageDispatcher
{
    public class ErrorHttpHandler : IHttpHandler
    {
        private int m_statusCode;
        private string m_content;
        private string m_url;

        public ErrorHttpHandler(int statusCode, String content, string url)
        {
            m_statusCode = statusCode;
            m_content = content;
            m_url = url;
        }

        /// <summary>
        /// Reads the template and substitutes each placeholder in sequence; the message and the
        /// path are HTML-encoded before insertion.
        /// </summary>
        private string ReadResourceText(String resName, int code, string url, string stackTrace, string message)
        {
            Stream strm = GetType().Assembly.GetManifestResourceStream("Torrerix.Intraweb.Studio.PageDispatcher.Error.html");
            StreamReader reader = new StreamReader(strm);
            string s = reader.ReadToEnd();
            s = s.Replace("{url}", resName);
            s = s.Replace("{message}", HttpUtility.HtmlEncode(message));
            s = s.Replace("{statusCode}", code.ToString());
            s = s.Replace("{path}", HttpUtility.HtmlEncode(url));
            s = s.Replace("{stackTrace}", stackTrace);
            // A doubled break collapses to the stack trace plus one break; with the empty stack
            // trace both callers pass, "<br /> <br />" becomes "<br />".
            s = s.Replace("<br /> <br />", stackTrace + "<br />");
            return s;
        }
        

        #region IHttpHandler Members

        public void ProcessRequest(HttpContext context)
        {
            context.Response.StatusCode = m_statusCode;
            string response;
            // Only 404 is special-cased, so 403 and 500 both take the branch that shows m_content.
            if (m_statusCode == 404)
            {
                response = ReadResourceText("Torrerix.Intraweb.Studio.PageDispatcher.NotFound.html", m_statusCode, m_url, "", "");
            }

            else
            {

                response = ReadResourceText("Torrerix.Intraweb.Studio.PageDispatcher.InternalServerError.html", m_statusCode, m_url, "", m_content);
            }

             context.Response.Write(response);
        }

        public bool IsReusable
        {
            // Returns false, so ASP.NET does not pool this handler; each instance holds one
            // request's status, message and path.
            get { return false; }
        }

        #endregion
    }
}
