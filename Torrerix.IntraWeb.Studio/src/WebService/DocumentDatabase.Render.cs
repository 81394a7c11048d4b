using System;
using FirebirdSql.Data.FirebirdClient;


namespace Torrerix.IntraWeb.Studio.WebService
{
	internal partial class DocumentDatabase
	{
		/// <summary>
		/// Recupera o conteúdo binário de um documento.
		/// </summary>
		/// <param name="DocumentID">ID do item do documento</param>
		/// <param name="nSiteID">ID do site</param>
		/// <param name="outputType">Tipo da saída</param>
		/// <param name="nLangID">ID do idioma (-1 para o idioma do item)</param>
		/// <param name="deployType">Tipo de publicação</param>
		/// <returns>Conteúdo do documento em um array de byte</returns>
		internal byte[] RenderDocument(int DocumentID, int nSiteID, OutputType outputType, int nLangID, DeployOutputType deployType)
		{
			byte[] content = new byte[0];

			FbConnection conn = OpenConnection();
			try
			{
				FbTransaction t = conn.BeginTransaction();

				try
				{
					string sql = string.Intern(StringDecoder.Decrypt("", 1072681273));
					using (FbCommand cmd = new FbCommand(sql, conn, t))
					{
						cmd.Parameters.Add(string.Intern(StringDecoder.Decrypt("", 871535559)), FbDbType.Integer).Value = DocumentID;

						using (FbDataReader reader = cmd.ExecuteReader())
						{
							while (reader.Read())
							{
								if (!reader.IsDBNull(0))
								{
									content = (byte[])reader.GetValue(0);
								}
							}
						}
					}
					t.Commit();
				}
				catch
				{
					t.Rollback();
					throw;
				}

				if (outputType == OutputType.Raw)
					return content;

				DocItemInfo item = GetDocItemById(DocumentID);
				DocInfo doc = LoadDocById(item.Doc_ID);

				LanguageInfo langInfo;
				if (nLangID == -1)
					langInfo = GetLanguage(item.Language);
				else
					langInfo = GetLanguage(nLangID);

				if (doc.DocumentType != DocumentType.HTML && doc.DocumentType != DocumentType.Variable
					&& doc.DocumentType != DocumentType.HTML && doc.DocumentType != DocumentType.ManagedDoc)
					return content;

				// Faz a conversão do array de byte para string pois o conteúdo vai ser alterado várias
				// vezes e depois convertido de novo para array de byte.
				string stext = DecodeUtf8(content);

				if (outputType == OutputType.Edit)
				{
					if (doc.Template > 0)
					{
						stext = TrimValue(ExtractTagValue(stext, string.Intern(StringDecoder.Decrypt("", 361850391))));
						stext = string.Intern(StringDecoder.Decrypt("", 1294634838)) + stext + string.Intern(StringDecoder.Decrypt("", 1701628201));
					}
				}
				else if (outputType == OutputType.Deploy)
				{
					stext = ResolveVariables(stext);

					// Aplica a template do documento
					if (doc.Template > 0)
					{
						DocItemInfo template = FindDocItem(doc.Template, langInfo.ID, GetProject(nSiteID).DefaultLanguage);
						if (template != null)
						{
							string templateText = DecodeUtf8(GetDocumentBytes(template.ID, nSiteID, OutputType.Raw));
							templateText = ResolveVariables(templateText);
							stext = TrimValue(ExtractTagValue(stext, string.Intern(StringDecoder.Decrypt("", 213024456))));
							stext = templateText.Replace(string.Intern(StringDecoder.Decrypt("", 988777268)), stext);
						}
					}

					stext = ExpandIterator(doc.ID, stext, langInfo.ID);
					stext = BuildNavigationLinks(doc.ID, stext);
					stext = ReplaceNestedVariables(doc, nSiteID, stext, deployType, langInfo);

					if (LicenseManager.IsDemo
						&& stext.IndexOf(string.Intern(StringDecoder.Decrypt("", 118786021))) == -1
						&& stext.IndexOf(string.Intern(StringDecoder.Decrypt("", 2136717871))) == -1)
					{
						int bodyEnd = stext.ToLower().IndexOf(string.Intern(StringDecoder.Decrypt("", 841802447)));
						if (bodyEnd == -1)
							stext += string.Intern(StringDecoder.Decrypt("", 2030003732));
						else
							stext = stext.Substring(0, bodyEnd) + string.Intern(StringDecoder.Decrypt("", 1783880316)) + stext.Substring(bodyEnd);
					}

					stext = stext.Replace(string.Intern(StringDecoder.Decrypt("", 66354234)), "<A href=\"http://www.torrerix.com/IWS/\" target=\"_blank\"><IMG src=\"http://www.torrerix.com/images/iwspower.gif\" border=\"0\"></A>");
					stext = stext.Replace(string.Intern(StringDecoder.Decrypt("", 1672769179)), "<A href=\"http://www.torrerix.com/IWS/\" target=\"_blank\"><IMG src=\"http://www.torrerix.com/images/iwspower.gif\" border=\"0\"></A>");

					// Insere o comentário de cabeçalho
					int headPos = stext.ToUpper().IndexOf(string.Intern(StringDecoder.Decrypt("", 421331103)));
					if (headPos > 0)
					{
						headPos = stext.IndexOf(string.Intern(StringDecoder.Decrypt("", 845272642)), headPos);
						if (headPos > 0)
						{
							headPos = headPos + 1;
							string[] tostext = new string[5];
							tostext[0] = stext.Substring(0, headPos);
							tostext[1] = string.Intern(StringDecoder.Decrypt("", 1793034920));
							tostext[2] = BuildHeaderComment(doc.ID, item.ID);
							tostext[3] = string.Intern(StringDecoder.Decrypt("", 551019252));
							tostext[4] = stext.Substring(headPos);
							stext = string.Concat(tostext);
						}
					}

					stext = NormalizeUrlTags(stext);
				}

				if (outputType == OutputType.Deploy || outputType == OutputType.Relink)
				{
					int pos;
					int posEnd;
					int next = 0;
					string text;

					// Atualiza os links dos documentos referenciados pelo nome
					pos = stext.IndexOf(string.Intern(StringDecoder.Decrypt("", 1305083006)), next);
					while (pos != -1)
					{
						if (stext.Substring(pos + 9, 1) == string.Intern(StringDecoder.Decrypt("", 1463149499)))
						{
							string tag = stext.Substring(pos, 10);
							int nDoc = FindFolderIdByName(tag);
							if (nDoc > 0)
							{
								text = "";
								DocInfo docLink = LoadDocById(nDoc);
								if (docLink != null)
								{
									if (doc.ProjectID == docLink.ProjectID)
										text = GetRelativeDocumentPath(nDoc, doc.ParentFolderID, deployType, outputType);
									else if (outputType == OutputType.Deploy)
										text = GetProjectDeployUrl(nDoc);
									else
										text = tag;
								}

								stext = stext.Substring(0, pos) + text + stext.Substring(pos + 10);
								next = pos + text.Length;
							}
							else
								next = pos + 10;
						}
						else
							next = pos + 2;

						pos = stext.IndexOf(string.Intern(StringDecoder.Decrypt("", 1814642413)), next);
					}

					// Atualiza os links dos documentos
					next = 0;
					pos = stext.IndexOf("{%URL.DOC.", next);
					while (pos != -1)
					{
						posEnd = stext.IndexOf(string.Intern(StringDecoder.Decrypt("", 811387700)), pos);
						try
						{
							string sDoc = stext.Substring(pos + 10, posEnd - pos - 10);
							text = "";
							DocInfo docLink = LoadDocById(int.Parse(sDoc));
							if (docLink != null)
							{
								if (doc.ProjectID == docLink.ProjectID)
									text = GetRelativeDocumentPath(int.Parse(sDoc), doc.ParentFolderID, deployType, outputType);
								else if (outputType == OutputType.Deploy)
									text = GetProjectDeployUrl(int.Parse(sDoc));
								else
									text = "{%URL.DOC." + sDoc + string.Intern(StringDecoder.Decrypt("", 528960124));
							}

							stext = stext.Substring(0, pos) + text + stext.Substring(posEnd + 2);
							next = pos + text.Length;
						}
						catch
						{	// Error parsing the string to Int
							next = pos + 10;
						}
						pos = stext.IndexOf("{%URL.DOC.", next);
					}

					// Atualiza os links dos RSS
					next = 0;
					pos = stext.IndexOf("{%URL.RSS.", next);
					while (pos != -1)
					{
						posEnd = stext.IndexOf(string.Intern(StringDecoder.Decrypt("", 23141751)), pos);
						try
						{
							text = stext.Substring(pos + 10, posEnd - pos - 10);

							string newURL = GetRelativeFolderPath(int.Parse(text), doc.ParentFolderID) + "rss.xml";

							stext = stext.Substring(0, pos) + newURL + stext.Substring(posEnd + 2);
							next = pos + newURL.Length;
						}
						catch
						{	// Error parsing the string to Int
							next = pos + 10;
						}
						pos = stext.IndexOf("{%URL.RSS.", next);
					}

					// Atualiza os links dos conteúdos por Idioma
					next = 0;
					pos = stext.IndexOf("{%URL.LANG.", next);
					while (pos != -1)
					{
						posEnd = stext.IndexOf(string.Intern(StringDecoder.Decrypt("", 578193209)), pos);
						try
						{
							string sLang = stext.Substring(pos + 11, posEnd - pos - 11);
							text = GetDocumentPath(doc.ID, deployType, outputType) + string.Intern(StringDecoder.Decrypt("", 1434940304)) + sLang;

							stext = stext.Substring(0, pos) + text + stext.Substring(posEnd + 2);
							next = pos + text.Length;
						}
						catch
						{	// Error parsing the string to Int
							next = pos + 10;
						}
						pos = stext.IndexOf("{%URL.LANG.", next);
					}

					// Atualiza os links das pastas
					next = 0;
					pos = stext.IndexOf("{%URL.FOLDER.", next);
					while (pos != -1)
					{
						posEnd = stext.IndexOf(string.Intern(StringDecoder.Decrypt("", 1401515927)), pos);
						try
						{
							string sFolder = stext.Substring(pos + 13, posEnd - pos - 13);
							text = GetRelativeFolderPath(int.Parse(sFolder), doc.ParentFolderID);

							stext = stext.Substring(0, pos) + text + stext.Substring(posEnd + 2);
							next = pos + text.Length;
						}
						catch
						{	// Error parsing the string to Int
							next = pos + 10;
						}
						pos = stext.IndexOf("{%URL.FOLDER.", next);
					}
				}

				// Bloco que apaga as meta-tags de Content-Type e Generator do documento
				int headStart = stext.ToUpper().IndexOf(string.Intern(StringDecoder.Decrypt("", 1016595882)));
				if (headStart > -1)
				{
					int headEnd = stext.ToUpper().IndexOf(string.Intern(StringDecoder.Decrypt("", 1985340902)), headStart);
					if (headStart > 0 && headEnd > headStart)
					{
						int metaStart = stext.ToUpper().IndexOf("<META");
						while (metaStart > 0)
						{
							int metaEnd = stext.ToUpper().IndexOf(string.Intern(StringDecoder.Decrypt("", 1860759238)), metaStart);
							if (stext.ToUpper().IndexOf("CONTENT-TYPE", metaStart, metaEnd - metaStart) > 0
								|| stext.ToUpper().IndexOf("GENERATOR", metaStart, metaEnd - metaStart) > 0)
								stext = stext.Substring(0, metaStart) + stext.Substring(metaEnd + 1);
							else
								metaStart = metaEnd;

							metaStart = stext.ToUpper().IndexOf("<META", metaStart);
						}
					}
				}

				int insertPos = stext.ToUpper().IndexOf(string.Intern(StringDecoder.Decrypt("", 1939780995)));
				if (insertPos > 0)
					stext = stext.Substring(0, insertPos) + string.Intern(StringDecoder.Decrypt("", 1088808536)) + stext.Substring(insertPos);

				// Adiciona a meta-tag Generator e o link do RSS
				insertPos = stext.ToUpper().IndexOf(string.Intern(StringDecoder.Decrypt("", 902479158)));
				if (insertPos > 0)
					stext = stext.Substring(0, insertPos) + "<META name=\"Generator\" content=\"IntraWeb Studio\">\n" + BuildRssLinkTag(doc) + stext.Substring(insertPos);

				content = EncodeUtf8(stext);
			}
			finally
			{
				CloseConnection(conn);
			}

			return content;
		}

		/// <summary>
		/// Substitui os caminhos dos recursos pelos links internos dos documentos.
		/// </summary>
		/// <param name="defaultFolder">Pasta padrão</param>
		/// <param name="content">Conteúdo binário a ser alterado</param>
		/// <returns>Conteúdo alterado</returns>
		internal byte[] ResolveFolderLinks(FolderInfo defaultFolder, byte[] content)
		{
			string sout = DecodeUtf8(content);

			sout = ResolveFolderLinks(defaultFolder, sout);

			return EncodeUtf8(sout);
		}

		/// <summary>
		/// Substitui os caminhos dos recursos pelos links internos dos documentos.
		/// </summary>
		/// <param name="defaultFolder">Pasta padrão</param>
		/// <param name="content">String com o conteúdo a ser alterado.</param>
		/// <returns>Conteúdo alterado.</returns>
		internal string ResolveFolderLinks(FolderInfo defaultFolder, string content)
		{
			content = ReplaceFolderLinks(defaultFolder, content, string.Intern(StringDecoder.Decrypt("", 1750867365)));
			content = ReplaceFolderLinks(defaultFolder, content, string.Intern(StringDecoder.Decrypt("", 1641820509)));
			content = ReplaceFolderLinks(defaultFolder, content, "BACKGROUND");
			return content;
		}

		/// <summary>
		/// Substitui os caminhos encontrados após o atributo informado pelos links internos dos documentos,
		/// este método é utilizado ao importar um documento.
		/// </summary>
		/// <param name="defaultFolder">Pasta padrão</param>
		/// <param name="content">Texto a ser processado</param>
		/// <param name="tag">Atributo</param>
		/// <returns>Conteúdo processado</returns>
		internal string ReplaceFolderLinks(FolderInfo defaultFolder, string content, string tag)
		{
			int start = 0;
			string content_upper = content.ToUpper();
			int position = content_upper.IndexOf(tag, start);

			while (position != -1)
			{
				position += tag.Length;

				// Ignora os caracteres entre o atributo e o valor
				while (content.Substring(position, 1).IndexOfAny(string.Intern(StringDecoder.Decrypt("", 1072236270)).ToCharArray()) != -1)
					position = position + 1;

				if (content.Substring(position, 1) == string.Intern(StringDecoder.Decrypt("", 785257739)))
				{
					position++;
					int position_end = content.IndexOf(string.Intern(StringDecoder.Decrypt("", 524375526)), position);
					if (position_end > position)
					{
						// Captura o caminho do recurso
						string link = content.Substring(position, position_end - position);

						DocInfo document = ResolveDocumentPath(0, defaultFolder, link);
						if (document != null)
						{
							link = "{%URL.DOC." + document.ID.ToString() + string.Intern(StringDecoder.Decrypt("", 1325300371));
							content = content.Substring(0, position) + link + content.Substring(position_end);
							content_upper = content.ToUpper();
						}
						start = position + link.Length;
					}
					else
						start = position;
				}
				else
					start = position;

				// Procura pela próxima ocorrência do atributo
				position = content_upper.IndexOf(tag, start);
			}

			return content;
		}

		/// <summary>
		/// Grava o conteúdo binário do documento.
		/// </summary>
		/// <param name="nDocID">ID do documento em questão</param>
		/// <param name="content">Conteúdo binário deste documento</param>
		/// <param name="outputType">Tipo da saída</param>
		internal void SetDocItemContent(int nDocID, byte[] content, OutputType outputType)
		{
			EnsureLockHeld(nDocID);
			SaveDocItem(nDocID, content, outputType);
		}
	}
}
