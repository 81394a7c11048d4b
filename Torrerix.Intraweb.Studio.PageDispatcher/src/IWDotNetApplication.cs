/*
 * Runs an IntraWeb application and chooses a handler for each incoming request.
 * InitializeApplication loads an optional license key, starts page mode and gives the shared form
 * table to a ReferenceService. GetHandler checks in a fixed order: the /resource image, then 403
 * for paths containing "bin" or lying outside the site root, then static serving for other
 * extensions, then 404 for missing files. It then reads attributes from the page file's XML. A
 * .iwp target is recorded in the form table and passed to the base factory. Any other target is
 * served statically from a language subfolder, and any exception becomes a 500 page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel.Design;
using System.Collections;
using System.Web;
using System.Xml;
using Borland.Vcl;
using Torrerix.Intraweb.Units;

namespace Torrerix.Intraweb.Studio.PageDispatcher
{
    public class IWDotNetApplication : TDotNETFactory
    {
        private const String IWPEXTENSION = ".iwp";
        private const String ASPXEXTENSION = ".aspx";
        /// <summary>
        /// Kept as a string so it can be concatenated into paths and used with EndsWith.
        /// </summary>
        private static readonly String DIRSEP = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// Table used to store the internal mapping of form names to types.
        /// </summary>
        private Hashtable m_TableIWForms = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// Attribute names read from the "page" element of the requested page file.
        /// </summary>
        private const String CONFIG_FILENAME = "fileName";
        private const String CONFIG_ISMULTILANG = "isMultiLang";
        private const String CONFIG_DEFAULTLANG = "defaultLang";
        private const String CONFIG_CACHE_CONTROL = "cacheControl";

        /// <summary>
        /// Sets the license key, starts the page mode and registers the reference service.
        /// </summary>
        protected override void InitializeApplication()
        {
            string baseDir = System.AppDomain.CurrentDomain.BaseDirectory;
            // For a base directory "C:\site\" this gives "C:\site\bin\License.xml"; without the
            // file, no key is set and start-up continues.
            string licenseFile = baseDir + "bin" + DIRSEP + "License.xml";

            if (File.Exists(licenseFile))
            {
                // Open a FileStream to read the file contents

                System.IO.Stream fileStream =
                    System.IO.File.OpenRead(licenseFile);
                // The whole file content, including any trailing newline, becomes the key.
                string key = new
                    StreamReader(fileStream).ReadToEnd();
                fileStream.Close();

                // Set the License prior to calling IWRun
                Global.SetLicenseKey(key);

            }

            // Call the base class
            base.InitializeApplication();
            // Initialize NETPageMode
            NETPageModeInit.IWRun();

            // The service gets the same synchronized table instance that GetHandler fills, so
            // forms registered per request can be resolved by name later.
            NETPageModeWebDispatcherModule.GReferenceService = new ReferenceService(m_TableIWForms);
        }

        /// <summary>
        /// Returns a handler corresponding with the request.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="requestType"></param>
        /// <param name="url"></param>
        /// <param name="pathTranslated"></param>
        /// <returns></returns>
        public override System.Web.IHttpHandler GetHandler(System.Web.HttpContext context, string requestType, string url, string pathTranslated)
        {
            IHttpHandler handler;

            try
            {
                // Checked before any path checks; PathInfo "/Resource" in any case returns the
                // embedded idle image.
                if (context.Request.PathInfo.ToLower() == "/resource")
                {
                    handler = new ResourceHttpHandler("Torrerix.Intraweb.Studio.PageDispatcher.idle.png");
                    return handler;
                }

                string baseDir = System.AppDomain.CurrentDomain.BaseDirectory;
                // Maps a "bin\release" output folder back to "bin", so the root computed below is
                // still the site folder.
                baseDir = baseDir.Replace("bin\\release", "bin");

                if (!baseDir.EndsWith(DIRSEP))
                    baseDir = baseDir + DIRSEP;

                string rootDir = baseDir;
                string filePath = pathTranslated;

                // Strips "bin" plus the separator (4 characters): "C:\site\bin\" becomes
                // "C:\site\".
                if (rootDir.ToLower().EndsWith("bin" + DIRSEP))
                    rootDir = rootDir.Substring(0, rootDir.Length - 4);

                String strLang = "";

                // A translated path containing "bin" anywhere, case-sensitive, is refused before
                // the language and root checks.
                if (filePath.IndexOf("bin") > -1)
                {
                    handler = new ErrorHttpHandler(403, "Forbidden", url);
                    return handler;
                }

                // A non-empty wc query value overrides the cookie; otherwise the cookie's value is
                // used and left unchanged.
                if (context.Request.QueryString["wc"] != null && context.Request.QueryString["wc"] != "")
                {
                    strLang = context.Request.QueryString["wc"];

                    HttpCookie langCookie = new HttpCookie("wc", strLang);

                    // The cookie lasts one year, so later requests without wc keep the chosen
                    // language.
                    langCookie.Expires = DateTime.Now.AddYears(1);

                    context.Response.Cookies.Add(langCookie);
                }
                else
                {
                    if (context.Request.Cookies["wc"] != null)
                    {
                        strLang = context.Request.Cookies["wc"].Value;
                    }
                }

                // Case-insensitive prefix test; a path outside the computed root gets 403.
                if (!filePath.ToLower().StartsWith(rootDir.ToLower()))
                {
                    handler = new ErrorHttpHandler(403, "Forbidden", url);
                    return handler;
                }

                // Extension comparison is case-sensitive, so ".ASPX" is served as static content
                // with no cache-control value.
                if (Path.GetExtension(filePath) != ASPXEXTENSION && Path.GetExtension(filePath) != IWPEXTENSION)
                {
                    handler = new StaticContentHttpHandler(pathTranslated, null, pathTranslated);
                    return handler;
                }

                if (!File.Exists(filePath))
                {
                    handler = new ErrorHttpHandler(404, "", url);
                    return handler;
                }

                string fileName = null;
                bool isMultiLang = false;
                // Used when the page omits defaultLang, and as the folder for pages that are not
                // multilingual.
                string defaultLang = "en";
                string cacheControl = null;

                // Read the page configuration.
                XmlTextReader xmlReader = new System.Xml.XmlTextReader(filePath);
                // With no resolver, external DTDs and entities referenced by the page file are not
                // fetched.
                xmlReader.XmlResolver = null;

                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        // Every "page" element is read in document order, so a later one
                        // overwrites attributes set by an earlier one.
                        if (xmlReader.Name == "page")
                        {
                            while (xmlReader.MoveToNextAttribute())
                            {
                                String key = xmlReader.Name;
                                String value = xmlReader.Value;

                                if (key == CONFIG_FILENAME)
                                {
                                    fileName = value;
                                }
                                else if (key == CONFIG_ISMULTILANG)
                                {
                                    // Accepts only "true" or "false" in any case; any other value
                                    // throws, and the catch below turns that into a 500 page.
                                    isMultiLang = Convert.ToBoolean(value);
                                }
                                else if (key == CONFIG_DEFAULTLANG)
                                {
                                    defaultLang = value;
                                }
                                else if (key == CONFIG_CACHE_CONTROL)
                                {
                                    cacheControl = value;
                                }
                            }
                        }
                    }
                }

                xmlReader.Close();

                if (fileName == null)
                {
                    handler = new ErrorHttpHandler(500, "The page file name is not configured.", url);
                    return handler;
                }

                if (Path.GetExtension(fileName) == IWPEXTENSION)
                {
                    // "Forms/Main.iwp" becomes the key "main", matching the lowercase name
                    // ReferenceService looks up.
                    String IWFormFullName = Path.GetFileNameWithoutExtension(fileName).ToLower();
                    // Synchronized guards single calls only; the lock makes remove-then-add one
                    // step, so concurrent requests never fail on a duplicate key.
                    lock (m_TableIWForms.SyncRoot)
                    {
                        if (m_TableIWForms.ContainsKey(IWFormFullName))
                            m_TableIWForms.Remove(IWFormFullName);
                        m_TableIWForms.Add(IWFormFullName, fileName);
                    }

                    handler = base.GetHandler(context, requestType, url, pathTranslated);
                    return handler;
                }

                if (isMultiLang)
                {
                    // Verify the user's language.
                    string browserLang = context.Request.Headers["Accept-Language"];

                    if (browserLang != null && browserLang != "")
                    {
                        // Keeps the primary tag only: "pt-BR,pt;q=0.9" becomes "pt".
                        int intLangPos = browserLang.IndexOfAny(new char[] { '-', ',' });
                        if (intLangPos > -1)
                            browserLang = browserLang.Substring(0, intLangPos);
                    }
                    else
                    {
                        browserLang = defaultLang;
                    }

                    if (strLang != null && strLang != "")
                    {
                        strLang = strLang.ToUpper().Trim();

                        // "PT-BR" selects the default folder, and "PT" defers to the browser
                        // language. Any other value is used as given.
                        if (strLang == "PT-BR")
                            strLang = defaultLang;
                        else if (strLang == "PT")
                            strLang = browserLang;
                    }
                    else
                    {
                        strLang = browserLang;
                    }
                    strLang = strLang.ToLower();

                    string dir = Path.GetDirectoryName(filePath);
                    // a language names a folder beside the page: one holding a path (../, /) is none of them
                    char[] pathChars = { '.', '/', '\\' };

                    // The cookie or query language is tried first, then the browser language. The
                    // default folder is chosen without checking that the file exists there.
                    if (strLang.IndexOfAny(pathChars) == -1 && File.Exists(String.Concat(dir, DIRSEP, strLang, DIRSEP, fileName)))
                    {
                        fileName = String.Concat(strLang, DIRSEP, fileName);
                    }
                    else if (browserLang.IndexOfAny(pathChars) == -1 && File.Exists(String.Concat(dir, DIRSEP, browserLang, DIRSEP, fileName)))
                    {
                        fileName = String.Concat(browserLang, DIRSEP, fileName);
                    }
                    else
                    {
                        fileName = String.Concat(defaultLang, DIRSEP, fileName);
                    }
                }
                else
                {
                    fileName = String.Concat(defaultLang, DIRSEP, fileName);
                }

                // The final file is the page's folder plus the language subfolder plus the file
                // name, served with the page's cacheControl value.
                handler = new StaticContentHttpHandler(String.Concat(Path.GetDirectoryName(filePath), DIRSEP, fileName), cacheControl, fileName);
            }

            catch (Exception ex)
            {
                // Every failure in routing, including XML parse errors, becomes a 500 page that
                // shows the exception message.
                string strErrorMessage = "Server handler error. Verify the page configuration. Error: " + ex.Message;
                handler = new ErrorHttpHandler(500, strErrorMessage, url);
            }
            return handler;
        }


    }
}
