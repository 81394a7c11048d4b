// Stand-in for QWhale.Editor / QWhale.Syntax (a commercial source code editor control, not served by any
// registry): a plain multi-line text box with the members the HTML editor calls: its text, selection commands,
// undo, a find and replace dialog, and the spelling event (this stand-in checks no spelling of its own).
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QWhale.Editor.BaseTypes;
using QWhale.Editor.Dialogs;
using QWhale.Syntax;

namespace QWhale.Editor
{
	public interface IUndo
	{
		void Undo();
	}

	public class WordSpellEventArgs : EventArgs
	{
		public string Text;
		public int ColorStyle;
		public bool Correct = true;
	}

	public delegate void WordSpellEvent(object sender, WordSpellEventArgs e);

	public class SyntaxEdit : UserControl, ISearch
	{
		internal readonly TextBox Box = new TextBox();

		public SyntaxEdit()
		{
			Box.Multiline = true;
			Box.ScrollBars = ScrollBars.Both;
			Box.WordWrap = false;
			Box.Dock = DockStyle.Fill;
			Box.Font = new Font(FontFamily.GenericMonospace, 9f);
			Box.TextChanged += delegate { OnTextChanged(EventArgs.Empty); };
			Controls.Add(Box);
			Selection = new SelectionCommands(this);
			Source = new TextSource(this);
			SearchDialog = new SearchDialog();
		}

		/// <summary>Raised for a word when the control checks spelling; the handler says whether it is correct.</summary>
		public event WordSpellEvent WordSpell;

		public override string Text { get { return Box.Text; } set { Box.Text = value; } }
		public SelectionCommands Selection { get; private set; }
		public TextSource Source { get; private set; }
		public ISearchDialog SearchDialog { get; set; }

		public bool Find(string text, bool matchCase, bool wholeWord)
		{
			Match m = Pattern(text, matchCase, wholeWord).Match(Text, Math.Min(Box.SelectionStart + Box.SelectionLength, Text.Length));
			if (!m.Success) return false;
			Box.Select(m.Index, m.Length);
			return true;
		}

		public int ReplaceAll(string text, string replace, bool matchCase, bool wholeWord)
		{
			Regex r = Pattern(text, matchCase, wholeWord);
			int count = r.Matches(Text).Count;
			if (count > 0) Text = r.Replace(Text, replace.Replace("$", "$$"));
			return count;
		}

		private static Regex Pattern(string text, bool matchCase, bool wholeWord)
		{
			string p = Regex.Escape(text);
			return new Regex(wholeWord ? "\\b" + p + "\\b" : p, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
		}

		public class SelectionCommands
		{
			private readonly SyntaxEdit edit;
			internal SelectionCommands(SyntaxEdit edit) { this.edit = edit; }
			public void Copy() { edit.Box.Copy(); }
			public void Cut() { edit.Box.Cut(); }
			public void Paste() { edit.Box.Paste(); }
			public void SelectAll() { edit.Box.SelectAll(); }
		}
	}
}

namespace QWhale.Syntax
{
	/// <summary>The text held by a SyntaxEdit, with its undo.</summary>
	public class TextSource : QWhale.Editor.IUndo
	{
		private readonly QWhale.Editor.SyntaxEdit edit;
		internal TextSource(QWhale.Editor.SyntaxEdit edit) { this.edit = edit; }
		public void Undo() { edit.Box.Undo(); }
	}
}

namespace QWhale.Editor.BaseTypes
{
	/// <summary>What a find and replace dialog searches in.</summary>
	public interface ISearch
	{
		bool Find(string text, bool matchCase, bool wholeWord);
		int ReplaceAll(string text, string replace, bool matchCase, bool wholeWord);
	}
}

namespace QWhale.Editor.Dialogs
{
	public interface ISearchDialog
	{
		DialogResult Execute(ISearch search, bool isModal, bool isReplace);
	}

	/// <summary>A find (and replace) dialog working on an ISearch.</summary>
	public class SearchDialog : Form, ISearchDialog
	{
		public readonly TextBox FindText = new TextBox();
		public readonly TextBox ReplaceText = new TextBox();
		public readonly CheckBox MatchCase = new CheckBox();
		public readonly CheckBox WholeWord = new CheckBox();
		public readonly Button FindButton = new Button();
		public readonly Button ReplaceAllButton = new Button();
		private ISearch search;

		public SearchDialog()
		{
			Text = "Find";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ClientSize = new Size(320, 120);
			FindText.SetBounds(8, 8, 200, 20);
			ReplaceText.SetBounds(8, 34, 200, 20);
			MatchCase.Text = "Match case";
			MatchCase.SetBounds(8, 62, 100, 20);
			WholeWord.Text = "Whole word";
			WholeWord.SetBounds(110, 62, 100, 20);
			FindButton.Text = "Find next";
			FindButton.SetBounds(216, 8, 96, 24);
			ReplaceAllButton.Text = "Replace all";
			ReplaceAllButton.SetBounds(216, 34, 96, 24);
			FindButton.Click += delegate { if (!search.Find(FindText.Text, MatchCase.Checked, WholeWord.Checked)) MessageBox.Show(this, "Not found: " + FindText.Text); };
			ReplaceAllButton.Click += delegate { MessageBox.Show(this, search.ReplaceAll(FindText.Text, ReplaceText.Text, MatchCase.Checked, WholeWord.Checked) + " replaced"); };
			Controls.AddRange(new Control[] { FindText, ReplaceText, MatchCase, WholeWord, FindButton, ReplaceAllButton });
		}

		public DialogResult Execute(ISearch search, bool isModal, bool isReplace)
		{
			this.search = search;
			ReplaceText.Visible = ReplaceAllButton.Visible = isReplace;
			Text = isReplace ? "Replace" : "Find";
			if (isModal) return ShowDialog();
			Show();
			return DialogResult.None;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// the dialog is kept for the next search
			if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); }
			base.OnFormClosing(e);
		}
	}
}
