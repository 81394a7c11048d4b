// The jobs of 003's HTML editor, run through the form's own menus and toolbars as the main window opens it.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Comzept.Genesis.NetRix.WebEditing.Elements;
using Torrerix.IntraWeb.Studio.HTMLEditor;
using Torrerix.IntraWeb.Studio.HTMLEditor.Dialogs;
using Xunit;
using static IWS.Tests.Editor.EditorHost;

namespace IWS.Tests.Editor
{
    public class EditorTests
    {
        private const string Page = "<html><head><title>t</title></head><body><p>Hello cat and cat</p></body></html>";

        [Fact]
        public void OpenShowsDocumentInBothViewsAndRegistersTheWindow()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, "<html><body>{%ITERATOR TYPE=\"TOC\" DISPLAY=\"BULLETS\"%}{%/ITERATOR%}</body></html>");
            try
            {
                Assert.NotNull(form);
                Assert.Equal("Site - page", form.Text);
                Assert.True(form.Enabled);
                Assert.Contains("iwstype=\"it\"", Html(form).GetRawHtml());
                Click(form, "SourceViewItem");
                Assert.Equal(1, Field<TabControl>(form, "mainTabs").SelectedIndex);
                Assert.Equal("<html><body>{%ITERATOR TYPE=\"TOC\" DISPLAY=\"BULLETS\"%}{%/ITERATOR%}</body></html>", Field<QWhale.Editor.SyntaxEdit>(form, "sourceEditor").Text);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void SourceEditReachesDesignViewAndIsSaved()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, Page);
            try
            {
                Click(form, "SourceViewItem");
                Field<QWhale.Editor.SyntaxEdit>(form, "sourceEditor").Text = "<html><body><p>Edited</p></body></html>";
                Click(form, "DesignViewItem");
                Assert.Equal(0, Field<TabControl>(form, "mainTabs").SelectedIndex);
                Assert.Equal("<html><body><p>Edited</p></body></html>", Html(form).GetRawHtml());
                Click(form, "SaveFileItem");
                Assert.Equal("<html><body><p>Edited</p></body></html>", provider.Content);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void InsertsTableAndImage()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, Page);
            try
            {
                Answer<NewTable>(d => { d.Rows.Value = 3; d.Cols.Value = 2; d.Border.Value = 1; d.TableWidth.Value = 300; }, DialogResult.OK);
                Click(form, "InsertTableItem");
                Click(form, "InsertImageItem");
                Assert.Equal("<html><head><title>t</title></head><body><p>Hello cat and cat</p><table border=\"1\" width=\"300px\">"
                    + "<tr><td></td><td></td></tr><tr><td></td><td></td></tr><tr><td></td><td></td></tr></table><img src=\"{%URL.DOC.42%}\"></body></html>",
                    Html(form).GetRawHtml());
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void HyperlinkWizardSetsLinkAndPickUrlEditsIt()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, "<html><body><a name=\"top\"></a></body></html>");
            try
            {
                Click(form, "InsertLinkItem");
                AnchorElement link = (AnchorElement)Html(form).Selection.Element;
                Assert.Equal("http://example.invalid/page", link.href);
                Assert.Equal("_blank", link.target);

                // the property grid's URL editor of the link goes through PickUrl to the hyperlink wizard
                link.href = "%7B%URL.DOC.7%%7D";
                provider.HyperlinkUrl = "{%URL.DOC.8%}";
                PropertyGrid grid = Field<PropertyGrid>(form, "propertyGrid");
                grid.SelectedObject = link;
                PropertyDescriptorContext context = new PropertyDescriptorContext(link);
                object url = new Comzept.Genesis.NetRix.WebEditing.UIElements.UrlEditor().EditValue(context, null, link.href);
                Assert.Equal("{%URL.DOC.7%}", provider.LastHyperlinkUrl);
                Assert.Equal("{%URL.DOC.8%}", url);
            }
            finally { form.Dispose(); }
        }

        private class PropertyDescriptorContext : System.ComponentModel.ITypeDescriptorContext
        {
            private readonly object instance;
            public PropertyDescriptorContext(object instance) { this.instance = instance; }
            public System.ComponentModel.IContainer Container { get { return null; } }
            public object Instance { get { return instance; } }
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get { return System.ComponentModel.TypeDescriptor.GetProperties(instance)["href"]; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void IwsTagsAreEditedInTheGridAndSavedInTheServerForm()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, "<html><body></body></html>");
            try
            {
                Click(form, "InsertTocBulletsItem");
                ClickButton(form, "ElementToolBar", "ElementPropertiesButton");
                IWSIterator2 iterator = Assert.IsType<IWSIterator2>(Field<PropertyGrid>(form, "propertyGrid").SelectedObject);
                iterator.Display = IWSIteratorDisplay.Numbers;
                iterator.Name = "docs";
                iterator.IncludeSubDirs = true;
                Click(form, "InsertTableOfContentsItem");
                Field<MenuItem>(form, "InsertNavigationLinkItem").MenuItems[2].PerformClick();
                Click(form, "SaveFileItem");
                Assert.Equal("<html><body>{%ITERATOR TYPE=\"TOC\" NAME=\"docs\" INCLUDESUBDIRS=\"TRUE\" DISPLAY=\"NUMBERS\"%}{%/ITERATOR%}"
                    + "{%ITERATOR TYPE=\"TOC\"%}{%/ITERATOR%}{%NEXT.LINK%}Next{%/NEXT.LINK%}</body></html>", provider.Content);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void IteratorWithItemTemplateKeepsItsServerFormThroughTheDesignView()
        {
            const string html = "<html><body>{%ITERATOR TYPE=\"FILES\" REGEX=\"a b\" BASEDIR=\"/Docs\" REVERSE=\"TRUE\"%}"
                + "<li>{%DISPLAY_NAME%}</li>{%/ITERATOR%}<p>x</p></body></html>";
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, html);
            try
            {
                ImageElement begin = (ImageElement)Html(form).DocumentProperties.GetElementCollection("img")[0];
                Assert.Equal("it_begin", begin.GetAttribute("iwstype"));
                Assert.Equal(IWSIteratorType.Files, new IWSIterator(begin).Type);
                Click(form, "SaveFileItem");
                Assert.Equal(html, provider.Content);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void FindAndReplaceInDesignView()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, Page);
            try
            {
                Answer<SearchReplace>(d => { d.searchText.Text = "cat"; d.replaceCheckBox.Checked = true; d.replaceText.Text = "dog"; }, DialogResult.OK);
                AnswerMessage(DialogResult.OK);
                Click(form, "EditFindItem");
                Assert.Contains("<p>Hello dog and dog</p>", Html(form).GetRawHtml());

                Answer<SearchReplace>(d => { d.searchText.Text = "Hello"; }, DialogResult.OK);
                Click(form, "EditFindItem");
                Assert.Equal("p", Html(form).Selection.Element.TagName);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void SpellCheckMarksWordsMissingFromTheDictionary()
        {
            string dic = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xx.dic");
            File.WriteAllText(dic, "[Words]\nhello/A\nworld\n");
            TestProvider provider = new TestProvider();
            provider.Language = "xx";
            HTMLEditorForm form = Open(provider, "<html><body><p>Hello wrold IW0000001S 2024</p></body></html>");
            try
            {
                Click(form, "CheckSpellingItem");
                Assert.Equal(new[] { "wrold" }, Html(form).SpellChecker.HighlightedWords.ToArray());
                Click(form, "BackgroundSpellingItem");
                Assert.True(Html(form).SpellChecker.BackgroundService);
            }
            finally { form.Dispose(); File.Delete(dic); }
        }

        [Fact]
        public void UndoRedoAndClipboard()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, "<html><body><p>a</p></body></html>");
            try
            {
                Comzept.Genesis.NetRix.HtmlEditor html = Html(form);
                form.ActiveControl = html;
                Click(form, "InsertHorizontalRuleItem");
                Assert.Equal("<html><body><p>a</p><hr></body></html>", html.GetRawHtml());
                Click(form, "UndoItem");
                Assert.Equal("<html><body><p>a</p></body></html>", html.GetRawHtml());
                Click(form, "RedoItem");
                Assert.Equal("<html><body><p>a</p><hr></body></html>", html.GetRawHtml());

                html.Document.SetActiveElement(html.DocumentProperties.GetElementCollection("p")[0] as IElement, true);
                Click(form, "CopyItem");
                Click(form, "EditPasteItem");
                Assert.Equal("<html><body><p>a</p><p>a</p><hr></body></html>", html.GetRawHtml());
                Click(form, "CutItem");
                Assert.Equal("<html><body><p>a</p><hr></body></html>", html.GetRawHtml());
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void AlignsAndOrdersPositionedElementsInLayoutMode()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, "<html><body><div style=\"position: absolute; left: 10px; top: 5px\">a</div>"
                + "<div style=\"position: absolute; left: 80px; top: 40px\">b</div></body></html>");
            try
            {
                Comzept.Genesis.NetRix.HtmlEditor html = Html(form);
                Click(form, "LayoutModeItem");
                Assert.True(html.AbsolutePositioningEnabled && html.MultipleSelectionEnabled);
                ElementCollection divs = html.DocumentProperties.GetElementCollection("div");
                html.Document.SetActiveElement((IElement)divs[0], true);
                html.Document.SetActiveElement((IElement)divs[1], true);
                Field<MenuItem>(form, "AlignMenuItem").MenuItems[0].PerformClick();
                Click(form, "ContextBringToFrontItem");
                Assert.Equal("position: absolute; top: 40px; left: 10px; z-index: 1", ((IElement)divs[1]).GetAttribute("style"));
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void MetaTagsAndTagEditing()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, "<html><head><meta name=\"author\" content=\"me\"></head><body><p>a</p></body></html>");
            try
            {
                Comzept.Genesis.NetRix.HtmlEditor html = Html(form);
                Answer<MetaTag>(d => Assert.Equal("me", d.MetaElements["author"]), DialogResult.OK);
                Click(form, "MetaTagsItem");
                html.DocumentProperties.NamedMetaTags = new MetaTagsFor("keywords", "a,b");
                html.Document.SetActiveElement(html.DocumentProperties.GetElementCollection("p")[0] as IElement, true);
                Answer<EditTag>(d => { Assert.Equal("<p>a</p>", d.HtmlText); d.HtmlText = "<p class=\"x\">b</p>"; }, DialogResult.OK);
                Click(form, "EditTagItem");
                Assert.Equal("<html><head><meta name=\"keywords\" content=\"a,b\"></head><body><p class=\"x\">b</p></body></html>", html.GetRawHtml());
            }
            finally { form.Dispose(); }
        }

        // The element path in the status bar links each tag; the element combos leave the iterators out.
        [Fact]
        public void ElementPathAndCombosSelectTheElement()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, "<html><body><div>{%ITERATOR TYPE=\"TOC\"%}{%/ITERATOR%}<p>x</p><b>y</b></div></body></html>");
            try
            {
                Comzept.Genesis.NetRix.HtmlEditor html = Html(form);
                form.SetPropertyGrid(html.DocumentProperties.GetElementCollection("div")[0] as IElement);
                StatusBar bar = Field<StatusBar>(form, "EditorStatusBar");
                bar.Refresh();
                Application.DoEvents();
                LinkLabel path = (LinkLabel)bar.Controls[0];
                Assert.Equal("html body div", string.Join(" ", path.Links.Cast<LinkLabel.Link>().Select(l => path.Text.Substring(l.Start, l.Length))));

                ComboBox children = Field<ComboBox>(form, "ChildElementCombo");
                Assert.Equal(new object[] { "p", "b" }, children.Items.Cast<object>());
                children.SelectedIndex = 1;
                Assert.Equal("b", Field<Label>(form, "StatusLabel").Text);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void EditsTheFrameStructureOfAFramesetPage()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, "<html><frameset cols=\"20%,80%\"><frame name=\"nav\" src=\"nav.htm\"><frame name=\"main\" src=\"main.htm\"></frameset></html>");
            try
            {
                Assert.True(Field<MenuItem>(form, "EditFrameStructureItem").Enabled);
                Answer<FrameEditor>(d =>
                {
                    Assert.Equal("<frameset cols=\"20%,80%\"><frame name=\"nav\" src=\"nav.htm\" /><frame name=\"main\" src=\"main.htm\" /></frameset>", d.StructureText.Text);
                    d.StructureText.Text = "<frameset rows=\"50%,50%\"><frame name=\"top\" src=\"top.htm\" /></frameset>";
                }, DialogResult.OK);
                Click(form, "EditFrameStructureItem");
                Assert.Equal("<html><head></head><frameset rows=\"50%,50%\"><frame name=\"top\" src=\"top.htm\" /></frameset></html>", Html(form).GetRawHtml());
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void OkSavesStoresTheWindowAndClosesTheItem()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, Page);
            Click(form, "InsertHorizontalRuleItem");
            Click(form, "FileOkItem");
            Assert.Equal(1, provider.Saves);
            Assert.Equal("<html><head><title>t</title></head><body><p>Hello cat and cat</p><hr></body></html>", provider.Content);
            Assert.Equal(1, provider.Closings);
            Assert.Equal(form.Width.ToString(), provider.Config["Width"]);
            Assert.Equal("False", provider.Config["BackgroundSpellingCheckerEnabled"]);
        }

        [Fact]
        public void RevertReloadsTheSavedContent()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, Page);
            try
            {
                Click(form, "InsertHorizontalRuleItem");
                Click(form, "FileRevertItem");
                Assert.Equal(Page, Html(form).GetRawHtml());
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void ClosingAChangedDocumentAsksFirst()
        {
            TestProvider provider = new TestProvider();
            HTMLEditorForm form = Open(provider, Page);
            Click(form, "SourceViewItem");
            Field<QWhale.Editor.SyntaxEdit>(form, "sourceEditor").Text = "<p>changed</p>";
            AnswerMessage(DialogResult.Cancel);
            form.Close();
            Assert.False(form.IsDisposed);
            Assert.Equal(0, provider.Closings);
            AnswerMessage(DialogResult.No);
            form.Close();
            Assert.Equal(0, provider.Saves);
            Assert.Equal(1, provider.Closings);
        }

        private class MetaTagsFor : System.Collections.Specialized.ListDictionary
        {
            public MetaTagsFor(string name, string content) { Add(name, content); }
        }
    }
}
