// Stand-in for Comzept.Genesis.NetRix (an HTML editing control that wraps Internet Explorer, not served by any
// registry): the frame set of a document with frames (each frame's page read from the file its src names) and the
// URL editor that the property grid uses for links and images.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using Comzept.Genesis.NetRix.Events;
using Comzept.Genesis.NetRix.WebEditing.Behaviors;
using Comzept.Genesis.NetRix.WebEditing.Elements;

namespace Comzept.Genesis.NetRix.WebEditing.Documents
{
	public class HtmlFrameSet
	{
		private readonly HtmlEditor ed;
		private readonly ArrayList frames = new ArrayList();
		private FrameWindow active;

		public HtmlFrameSet(HtmlEditor editor)
		{
			ed = editor;
			foreach (Element e in editor.DocumentProperties.GetElementCollection("frame"))
				frames.Add(new FrameWindow(this, (FrameElement)e));
		}

		public event FrameEvent FrameActivated;

		public ICollection FrameCollection { get { return frames; } }

		public FrameWindow GetActiveFrame() { return active ?? (frames.Count > 0 ? (FrameWindow)frames[0] : null); }

		/// <summary>Makes the frame the one being edited, as a click into it does.</summary>
		public void ActivateFrame(FrameWindow frame)
		{
			active = frame;
			if (FrameActivated != null) FrameActivated(new FrameEventArgs(frame));
		}

		/// <summary>The frameset elements and their frames, with their attributes, as XML.</summary>
		public XmlDocument GetFrameStructure()
		{
			XmlDocument doc = new XmlDocument();
			foreach (Element e in ed.DocumentProperties.GetElementCollection("frameset"))
				if (e.Parent.Ancestor("frameset") == null) { doc.AppendChild(ToXml(doc, e)); break; }
			return doc;
		}

		private static XmlElement ToXml(XmlDocument doc, Element e)
		{
			XmlElement x = doc.CreateElement(e.TagName.ToLower());
			foreach (string[] a in e.Attributes) x.SetAttribute(a[0].ToLower(), a[1] ?? "");
			foreach (HtmlNode n in e.Children)
				if (n is Element && (((Element)n).Is("frameset") || ((Element)n).Is("frame"))) x.AppendChild(ToXml(doc, (Element)n));
			return x;
		}

		internal string PathOf(string src)
		{
			string dir = ed.Url == null ? "" : Path.GetDirectoryName(ed.Url);
			return Path.Combine(dir, src ?? "");
		}

		public class FrameWindow
		{
			private readonly HtmlFrameSet set;
			private readonly FrameElement frame;
			private string saved;
			private readonly ArrayList behaviors = new ArrayList();

			internal FrameWindow(HtmlFrameSet set, FrameElement frame)
			{
				this.set = set;
				this.frame = frame;
				string path = set.PathOf(frame.src);
				Content = saved = File.Exists(path) ? File.ReadAllText(path, set.ed.Encoding) : "";
			}

			/// <summary>The page shown in the frame.</summary>
			public string Content { get; set; }
			public string FrameName { get { return (string)frame.GetAttribute("name") ?? ""; } }
			public bool IsDirty { get { return Content != saved; } }
			public bool ContentEditable { get; set; }
			public ICollection Behaviors { get { return behaviors; } }

			public string GetBodyContent()
			{
				Match m = Regex.Match(Content, "<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				return m.Success ? m.Groups[1].Value : Content;
			}

			public void SaveRawContent()
			{
				File.WriteAllText(set.PathOf(frame.src), Content, set.ed.Encoding);
				saved = Content;
			}

			public void AddBehavior(BaseBehavior behavior) { behaviors.Add(behavior); }
			public void RemoveAllBehaviors() { behaviors.Clear(); }
		}
	}
}

namespace Comzept.Genesis.NetRix.WebEditing.UIElements
{
	/// <summary>The property grid's editor of a URL: hands the URL to the editor's UrlPicker. A link is handed
	/// as the link command of the default behaviour.</summary>
	public class UrlEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.Modal; }

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Element e = context == null ? null : context.Instance as Element;
			if (e == null || e.Editor == null || e.Editor.UrlPicker == null) return value;
			object instance = e is AnchorElement ? new DefaultBehavior.EditLinkCommand((AnchorElement)e) : (object)e;
			string url = value as string ?? "";
			return e.Editor.UrlPicker(new Context(instance, context), ref url) == System.Windows.Forms.DialogResult.OK ? url : value;
		}

		private class Context : ITypeDescriptorContext
		{
			private readonly object instance;
			private readonly ITypeDescriptorContext inner;
			public Context(object instance, ITypeDescriptorContext inner) { this.instance = instance; this.inner = inner; }
			public IContainer Container { get { return inner.Container; } }
			public object Instance { get { return instance; } }
			public PropertyDescriptor PropertyDescriptor { get { return inner.PropertyDescriptor; } }
			public void OnComponentChanged() { inner.OnComponentChanged(); }
			public bool OnComponentChanging() { return inner.OnComponentChanging(); }
			public object GetService(Type serviceType) { return inner.GetService(serviceType); }
		}
	}
}
