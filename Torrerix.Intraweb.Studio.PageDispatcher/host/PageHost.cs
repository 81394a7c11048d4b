// Example host for 004 (Debian's xsp4 does not start with Mono 6.8): serves a deployed site folder on 127.0.0.1.
// An HttpListener takes each request and hands it to ASP.NET's ApplicationHost through a SimpleWorkerRequest; the
// site's web.config maps it to the dispatcher. The site's bin/ must hold PageHost.exe, PageDispatcher.dll, Torrerix.Intraweb.dll.
// Usage: mono PageHost.exe <site folder> <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Torrerix.Intraweb.Studio.PageDispatcher.Host
{
    /// <summary>
    /// Lives in the site's application domain, where ApplicationHost creates it; the listener
    /// thread calls it across the domain boundary.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        public static SiteHost Create(string siteDir)
        {
            return (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", siteDir);
        }

        public override object InitializeLifetimeService()
        {
            // A null lease never expires, so the cross-domain proxy stays usable for the life of
            // the process.
            return null;
        }

        // Runs one request in the site's application domain; returns the status code.
        public int Process(string page, string query, Dictionary<string, string> requestHeaders,
            out Dictionary<string, string> responseHeaders, out byte[] body)
        {
            Request request = new Request(page, query, requestHeaders);
            HttpRuntime.ProcessRequest(request);
            // ProcessRequest may return before the page is done; the wait lasts until EndOfRequest
            // signals.
            request.Done.WaitOne();
            responseHeaders = request.ResponseHeaders;
            body = request.Body.ToArray();
            return request.Status;
        }

        private class Request : SimpleWorkerRequest
        {
            private Dictionary<string, string> requestHeaders;
            public Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public MemoryStream Body = new MemoryStream();
            public ManualResetEvent Done = new ManualResetEvent(false);
            /// <summary>
            /// Stays 200 unless the runtime sends another status.
            /// </summary>
            public int Status = 200;
            private string filePath, pathInfo;

            // Mono's SimpleWorkerRequest takes all after the first '/' as path info; here it begins after the page's
            // file only (index.aspx/resource), as in ASP.NET's own servers.
            public Request(string page, string query, Dictionary<string, string> headers)
                : base(page, query, TextWriter.Null)
            {
                requestHeaders = headers;
                // Path info starts at the first slash after the last dot:
                // "app/index.aspx/resource" gives the file "app/index.aspx" and the path info
                // "/resource". A page without a dot has no path info.
                int slash = page.LastIndexOf('.') < 0 ? -1 : page.IndexOf('/', page.LastIndexOf('.'));
                filePath = slash < 0 ? page : page.Substring(0, slash);
                pathInfo = slash < 0 ? "" : page.Substring(slash);
            }

            public override string GetFilePath()
            {
                // The page arrives without its leading slash, which is restored here.
                return "/" + filePath;
            }

            public override string GetPathInfo()
            {
                return pathInfo;
            }

            public override string GetKnownRequestHeader(int index)
            {
                string value;
                // An absent header yields null; the dictionary ignores case, so header names match
                // whatever case the client sent.
                requestHeaders.TryGetValue(GetKnownRequestHeaderName(index), out value);
                return value;
            }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                Status = statusCode;
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                // Known and other headers share one case-insensitive dictionary, and a later value
                // for the same name replaces the earlier one.
                ResponseHeaders[name] = value;
            }

            public override void SendResponseFromMemory(byte[] data, int length)
            {
                Body.Write(data, 0, length);
            }

            public override void SendResponseFromFile(string filename, long offset, long length)
            {
                using (FileStream file = File.OpenRead(filename))
                {
                    byte[] data = new byte[length];
                    file.Seek(offset, SeekOrigin.Begin);
                    // Writes only as many bytes as the read returned.
                    Body.Write(data, 0, file.Read(data, 0, data.Length));
                }
            }

            public override void EndOfRequest()
            {
                Done.Set();
            }
        }
    }

    public class Program
    {
        // Starts serving the host's site on http://127.0.0.1:port/ on a background thread.
        public static HttpListener Listen(SiteHost host, int port)
        {
            HttpListener listener = new HttpListener();
            // Bound to the loopback address only.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(delegate ()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener is stopped, which ends the thread.
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; } // stopped
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (string name in context.Request.Headers.AllKeys)
                        headers[name] = context.Request.Headers[name];
                    Dictionary<string, string> responseHeaders;
                    byte[] body;
                    // Requests are served one at a time on this thread. The leading slash is
                    // dropped from the path and the '?' from the query.
                    context.Response.StatusCode = host.Process(context.Request.Url.AbsolutePath.Substring(1),
                        context.Request.Url.Query.TrimStart('?'), headers, out responseHeaders, out body);
                    foreach (KeyValuePair<string, string> header in responseHeaders)
                    {
                        // Content-Length, Transfer-Encoding, Server and Date are left to
                        // HttpListener, and Content-Type goes through its own property.
                        if (header.Key == "Content-Type")
                            context.Response.ContentType = header.Value;
                        else if (header.Key != "Content-Length" && header.Key != "Transfer-Encoding" && header.Key != "Server" && header.Key != "Date")
                            context.Response.Headers.Add(header.Key, header.Value);
                    }
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            // A background thread does not keep the process alive once Main returns.
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        public static void Main(string[] args)
        {
            // The site folder is made absolute for the application host; a non-numeric port throws
            // here.
            Listen(SiteHost.Create(Path.GetFullPath(args[0])), int.Parse(args[1]));
            Console.WriteLine("Serving " + args[0] + " on http://127.0.0.1:" + args[1] + "/ ; Enter stops.");
            Console.ReadLine();
        }
    }
}
