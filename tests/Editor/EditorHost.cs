// Opens 003's HTMLEditorForm the way the main window does (HTMLEditorForm.Show with a provider and the document's
// working file), with a provider that keeps the item's content in memory, and answers the editor's modal dialogs.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Torrerix.IntraWeb.Studio.HTMLEditor;

namespace IWS.Tests.Editor
{
    public class TestProvider : DataProviderBase
    {
        public HTMLEditorForm Form;
        public string Content;            // the document item's content, as Save stores it and Revert gives it
        public int Saves, Closings;
        public IDictionary Config = new Hashtable();
        public string Language = "";
        public string HyperlinkUrl = "http://example.invalid/page", HyperlinkTarget = "_blank", ImageUrl = "{%URL.DOC.42%}";
        public object[] Bookmarks;
        public string LastHyperlinkUrl;

        public override string GetHyperlinkUrl() { return HyperlinkUrl; }
        public override string GetHyperlinkTarget() { return HyperlinkTarget; }
        public override bool ShowHyperlinkDialog(string ATarget, string AUrl, object[] bookmarks) { LastHyperlinkUrl = AUrl; Bookmarks = bookmarks; return true; }
        public override string GetImageUrl() { return ImageUrl; }
        public override bool ShowImageDialog(string AStartUrl) { return true; }
        public override void Save(string AContent) { Content = AContent; Saves++; }
        public override string Revert() { return Content; }
        public override void ShowPropertiesForm() { }
        public override void EditorOpening(HTMLEditorForm AForm) { Form = AForm; }
        public override void EditorClosing() { Closings++; }
        public override IDictionary GetConfig() { return Config; }
        public override void SetConfig(IDictionary AConfig) { Config = AConfig; }
        public override string GetDisplayName() { return "folder/page.htm"; }
        public override string GetDocumentLanguage() { return Language; }
        public override string GetCaption() { return "Site - page"; }
        public override bool HandleException(Exception E) { throw E; }
    }

    public static class EditorHost
    {
        /// <summary>Writes the document to a working file and opens the editor on it, as FormMain.OpenHtmlEditor does.</summary>
        public static HTMLEditorForm Open(TestProvider provider, string html)
        {
            string file = Path.Combine(Path.GetTempPath(), "iws-editor-" + Guid.NewGuid().ToString("N") + ".htm.txt");
            File.WriteAllText(file, html);
            provider.Content = html;
            HTMLEditorForm.Show(provider, file, "", null, null, new Hashtable(), new Hashtable());
            return provider.Form;
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static Comzept.Genesis.NetRix.HtmlEditor Html(HTMLEditorForm form) { return Field<Comzept.Genesis.NetRix.HtmlEditor>(form, "htmlEditor"); }

        public static void Click(HTMLEditorForm form, string menuItem) { Field<MenuItem>(form, menuItem).PerformClick(); }

        public static void ClickButton(HTMLEditorForm form, string toolBar, string button)
        {
            ToolBar bar = Field<ToolBar>(form, toolBar);
            typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(Field<ToolBarButton>(form, button)) });
        }

        /// <summary>Answers the next modal dialog of type T shown on this thread: fill sets its fields, then it closes with result.</summary>
        public static void Answer<T>(Action<T> fill, DialogResult result) where T : Form
        {
            Answer(f => f is T, f => fill((T)f), result);
        }

        /// <summary>Answers the next message box shown on this thread.</summary>
        public static void AnswerMessage(DialogResult result)
        {
            Answer(f => f.GetType().Name.Contains("MessageBox"), f => { }, result);
        }

        private static void Answer(Predicate<Form> match, Action<Form> fill, DialogResult result)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (match(f) && f.Visible && !f.InvokeRequired)
                    {
                        timer.Stop();
                        timer.Dispose();
                        fill(f);
                        f.DialogResult = result;
                        return;
                    }
            };
            timer.Start();
        }
    }
}
