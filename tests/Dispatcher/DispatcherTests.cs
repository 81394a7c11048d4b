// 004's page dispatcher serving a deployed site through the host example (ASP.NET's ApplicationHost behind an
// HttpListener on 127.0.0.1). SiteFixture.Serve takes any site folder; the default one is written in the layout of
// 008's deploy (DocumentDatabase's DeployFolder and BuildLanguageXml): a page file per document holding one
// <page fileName isMultiLang defaultLang/> element, the page in lower-case language folders, files as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web;
using System.Xml;
using Torrerix.Intraweb.Studio.PageDispatcher;
using Torrerix.Intraweb.Studio.PageDispatcher.Host;
using Xunit;

namespace IWS.Tests.Dispatcher
{
    public class SiteFixture : IDisposable
    {
        public string Root;
        public SiteHost Host;
        public string BaseUrl;
        private HttpListener listener;

        public SiteFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "iws-site-" + Guid.NewGuid().ToString("N"));
            WritePage(Root, "index", "en", new[] { "en", "de" });
            WritePage(Path.Combine(Root, "ferries"), "crossings", "en", new[] { "en" });
            File.WriteAllText(Path.Combine(Root, "style.css"), "body { color: black; }");
            File.WriteAllText(Path.Combine(Root, "broken.aspx"), "<page fileName=\"broken.htm\"");
            File.WriteAllText(Path.Combine(Root, "nofile.aspx"), "<page defaultLang=\"en\" />");
            Serve(Root);
        }

        // A page as the deploy writes it: <name>.aspx and <lang>/<name>.htm for each language.
        public static void WritePage(string root, string name, string defaultLang, string[] languages)
        {
            foreach (string lang in languages)
            {
                Directory.CreateDirectory(Path.Combine(root, lang));
                File.WriteAllText(Path.Combine(root, lang, name + ".htm"), "<p>" + name + " " + lang + "</p>");
            }
            XmlDocument doc = new XmlDocument();
            XmlElement page = doc.CreateElement("page");
            page.SetAttribute("fileName", name + ".htm");
            page.SetAttribute("isMultiLang", "true");
            page.SetAttribute("defaultLang", defaultLang.ToLower());
            doc.AppendChild(page);
            doc.Save(Path.Combine(root, name + ".aspx"));
        }

        // Puts the dispatcher, the host and the web.config into the site and serves it on a free port.
        public void Serve(string root)
        {
            string bin = Path.Combine(root, "bin");
            Directory.CreateDirectory(bin);
            foreach (Type type in new[] { typeof(SiteHost), typeof(IWDotNetApplication), typeof(Torrerix.Intraweb.Units.TDotNETFactory) })
                File.Copy(type.Assembly.Location, Path.Combine(bin, Path.GetFileName(type.Assembly.Location)), true);
            File.Copy(Path.Combine(RepoRoot(), "Torrerix.Intraweb.Studio.PageDispatcher", "web.config"), Path.Combine(root, "web.config"), true);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Host = SiteHost.Create(root);
            listener = Program.Listen(Host, port);
            BaseUrl = "http://127.0.0.1:" + port + "/";
        }

        private static string RepoRoot([CallerFilePath] string source = "")
        {
            string dir = Path.GetDirectoryName(source);
            while (!File.Exists(Path.Combine(dir, "IntraWebStudio.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        public HttpWebResponse Get(string path, string cookie = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
            if (cookie != null)
                request.Headers.Add("Cookie", cookie);
            try { return (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { return (HttpWebResponse)e.Response; }
        }

        public static byte[] Body(HttpWebResponse response)
        {
            MemoryStream ms = new MemoryStream();
            using (response) response.GetResponseStream().CopyTo(ms);
            return ms.ToArray();
        }

        public static string Text(HttpWebResponse response)
        {
            return Encoding.UTF8.GetString(Body(response));
        }

        public void Dispose()
        {
            listener.Close();
            Directory.Delete(Root, true);
        }
    }

    public class DispatcherTests : IClassFixture<SiteFixture>
    {
        private SiteFixture site;

        public DispatcherTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void PageInDefaultLanguage()
        {
            HttpWebResponse response = site.Get("index.aspx");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("<p>index en</p>", SiteFixture.Text(response));
            Assert.Equal("<p>crossings en</p>", SiteFixture.Text(site.Get("ferries/crossings.aspx")));
        }

        [Fact]
        public void PageInAnotherLanguageFromQueryAndCookie()
        {
            HttpWebResponse response = site.Get("index.aspx?wc=de");
            Assert.Contains("wc=de", response.Headers["Set-Cookie"]);
            Assert.Equal("<p>index de</p>", SiteFixture.Text(response));
            Assert.Equal("<p>index de</p>", SiteFixture.Text(site.Get("index.aspx", "wc=de")));
            // a language that is a path to a folder beside the site is none: the default language is served
            string outside = site.Root + "-outside";
            Directory.CreateDirectory(outside);
            File.WriteAllText(Path.Combine(outside, "index.htm"), "outside");
            try { Assert.Equal("<p>index en</p>", SiteFixture.Text(site.Get("index.aspx?wc=../" + Path.GetFileName(outside)))); }
            finally { Directory.Delete(outside, true); }
        }

        [Fact]
        public void StaticFile()
        {
            HttpWebResponse response = site.Get("style.css");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("text/css", response.ContentType);
            Assert.Equal("body { color: black; }", SiteFixture.Text(response));
        }

        [Fact]
        public void ResourceImage()
        {
            HttpWebResponse response = site.Get("index.aspx/resource");
            Assert.Equal("image/png", response.ContentType);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new ArraySegment<byte>(SiteFixture.Body(response), 0, 4));
        }

        [Fact]
        public void MissingPageIs404()
        {
            HttpWebResponse response = site.Get("missing.aspx");
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.Contains("/missing.aspx", SiteFixture.Text(response));
        }

        [Fact]
        public void BinAndPathOutsideRootAre403()
        {
            Assert.Equal(HttpStatusCode.Forbidden, site.Get("bin/PageDispatcher.dll").StatusCode);
            // ASP.NET maps no request path outside the site (only an IIS virtual directory would), so the factory
            // gets such a translated path directly here, in this application domain.
            IHttpHandlerFactory factory = new IWDotNetApplication();
            HttpContext context = new HttpContext(new HttpRequest("outside.txt", "http://127.0.0.1/outside.txt", ""), new HttpResponse(TextWriter.Null));
            factory.GetHandler(context, "GET", "/outside.txt", Path.Combine(Path.GetTempPath(), "outside.txt")).ProcessRequest(context);
            Assert.Equal(403, context.Response.StatusCode);
        }

        [Fact]
        public void BrokenPageFileIs500()
        {
            HttpWebResponse response = site.Get("broken.aspx");
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Contains("Verify the page configuration", SiteFixture.Text(response));
            Assert.Contains("The page file name is not configured.", SiteFixture.Text(site.Get("nofile.aspx")));
            // ASP.NET refuses a query that holds markup; the message quotes it as text
            string page = SiteFixture.Text(site.Get("index.aspx?note=<b>bold</b>"));
            Assert.Contains("&lt;b&gt;bold&lt;/b&gt;", page);
            Assert.DoesNotContain("<b>", page);
        }
    }
}
