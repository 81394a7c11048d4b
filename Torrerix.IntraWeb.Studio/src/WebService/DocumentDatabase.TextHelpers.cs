/*
 * Supplies text helpers for the document database: a fixed list of built-in template variable
 * rows, a query that turns the WEB_LYRICS rows for one ID into a <br>-joined HTML fragment, and a
 * string split that supports an escape marker. The query uses its own connection and transaction,
 * committing after all rows are read and rolling back and rethrowing on any failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FirebirdSql.Data.FirebirdClient;

namespace Torrerix.IntraWeb.Studio.WebService
{
	partial class DocumentDatabase
	{
		#region Public Methods

		internal ContentDataSet GetBuiltInVariables()
		{
			ContentDataSet ds = new ContentDataSet();
			// Each row here uses the same text for both columns.
			ds.List.AddListRow("Title", "Title");
			ds.List.AddListRow("Summary", "Summary");
			ds.List.AddListRow("Body", "Body");
			ds.List.AddListRow("URL", "URL");
			ds.List.AddListRow("TITLE", "TITLE");
			ds.List.AddListRow(string.Intern(StringDecoder.Decrypt("", 119024479)), string.Intern(StringDecoder.Decrypt("", 1415296130)));
			ds.List.AddListRow(string.Intern(StringDecoder.Decrypt("", 1659554765)), string.Intern(StringDecoder.Decrypt("", 1135360040)));

			ds.List.AddListRow("POWEREDBYIWSTEXT", "POWEREDBYIWSTEXT");
			ds.List.AddListRow("POWEREDBYIWSSMALL", "POWEREDBYIWSSMALL");
			ds.List.AddListRow(string.Intern(StringDecoder.Decrypt("", 2073879490)), string.Intern(StringDecoder.Decrypt("", 1620051326)));
			ds.List.AddListRow(string.Intern(StringDecoder.Decrypt("", 964839480)), string.Intern(StringDecoder.Decrypt("", 533590281)));
			return ds;
		}

		internal string QueryJoinedText(int optType, int selectedID, string fileName)
		{
			FbConnection conn = OpenConnection();
			try
			{
				// The reader and command are closed before Commit, and the connection is closed in
				// the outer finally even when Rollback rethrows.
				FbTransaction tran = conn.BeginTransaction();
				String ret = "";
				try
				{
					FbCommand cmd = new FbCommand("SELECT LYRIC_PARAGRAPH, LYRIC_SENTENCE, LYRIC" +
						" FROM WEB_LYRICS WHERE ID_LYRIC = " + selectedID +
						string.Intern(StringDecoder.Decrypt("", 1445390754)), conn, tran);
					FbDataReader reader = cmd.ExecuteReader();
					try
					{
						while (reader.Read())
						{
							string val = "";
							// Values other than 0 and 2 leave val empty, so that row adds only a
							// <br>.
							switch (optType)
							{
								case 0:
									val = String.Format(
										@"<b><font color='#407d1d'>{0}: {1}{2}</font></b>",
										fileName, reader.GetString(2), reader.GetString(1));
									break;
								case 2:
									val = String.Format(@"<font color='#407d1d'><b>{0}</b></font>",
										fileName, reader.GetString(2), reader.GetString(1));
									break;
							}
							ret += val + @"<br>";
						}
						// Strips the trailing <br> added after the last row; for example, rows A
						// and B build A<br>B<br>, which is returned as A<br>B.
						if (ret.Length > 3)
							ret = ret.Substring(0, ret.Length - 4);
					}
					finally
					{
						reader.Close();
						cmd.Dispose();
					}
					tran.Commit();
				}
				catch
				{
					tran.Rollback();
					throw;
				}
				return ret;
			}
			finally
			{
				CloseConnection(conn);
			}
		}

		internal String[] SplitAndReplace(string text, string value, string variable)
		{
			string resultOrig = text;
			String retVal = variable;

			// Example: text a,b$c with value comma and variable $ gives the pieces a and b,c,
			// because each variable is held as \0, the text is split on value, and then \0 is
			// restored as value, so variable escapes a literal value.
			resultOrig = resultOrig.Replace(retVal, "\0");
			retVal = "\u0001";

			resultOrig = resultOrig.Replace(value, retVal);

			String[] result = resultOrig.Split(retVal.ToCharArray());

			for (int i = 0; i < result.Length; i++)
			{
				result[i] = result[i].Replace("\0", value);
			}
			return result;
		}

		internal string TrimValue(string s)
		{
			// A null s throws rather than returning an empty string.
			return s.Trim();
		}
		#endregion

	}
}
