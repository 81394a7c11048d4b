/*
 * Keeps the application's user settings in static fields and persists them to an XML file through
 * the typed DSSettings data set. LoadSettings first assigns defaults to a few fields. It then
 * overrides fields from the first Settings row wherever a column is present, checking or clamping
 * some window sizes and positions, and adds web service and document editor rows to the shared
 * collections. Other code reads and changes the fields directly between the two calls.
 * SaveSettings rebuilds a fresh data set from the current static values and overwrites the file.
 */
namespace Torrerix.IntraWeb.Studio {
    using System;

    internal class SettingsManager {
        /// <summary>
        /// Resolved once at type initialization, relative to the application base directory rather
        /// than the current working directory.
        /// </summary>
        internal static string SettingsFilePath = AppDomain.CurrentDomain.BaseDirectory + "Settings.xml";

        internal static string FilesView;
        internal static int FilesColumn0Width;
        internal static int FilesColumn1Width;
        internal static int FilesColumn2Width;
        internal static int FilesColumn3Width;
        internal static int FilesColumn4Width;
        internal static int FilesColumn5Width;
        internal static int FilesColumn6Width;
        internal static int FilesColumn7Width;
        internal static int FolderTreeWidth;
        internal static int LanguageListHeight;
        internal static int Left;
        internal static int Top;
        internal static int Width;
        internal static int Height;
        internal static bool Maximized;
        internal static bool LargeIcons;
        internal static string LastUsername = "";
        internal static string LastRepository = "";
        internal static int LastProject = -1;
        /// <summary>
        /// Display position of each file list column, stored in the file as a comma-separated list;
        /// null when absent or unparsable.
        /// </summary>
        internal static int[] FilesColumnOrder;
        internal static bool ShowTips;
        internal static int LastTip;

        /// <summary>
        /// Filled by LoadSettings from WebService rows and written back by SaveSettings in list
        /// order.
        /// </summary>
        internal static System.Collections.ArrayList WebServiceConnections = new System.Collections.ArrayList();

        internal static bool HTMLEditorBackgroundSpellingCheckerEnabled = false;

        /// <summary>
        /// Maps a lower-cased document type to an editor string; LoadSettings lower-cases the keys
        /// it reads, while SaveSettings writes keys exactly as stored.
        /// </summary>
        internal static System.Collections.Specialized.HybridDictionary DocumentEditors = new System.Collections.Specialized.HybridDictionary();

        /// <summary>
        /// Lower-cases the type before lookup so it matches keys stored by LoadSettings. Returns
        /// null when no editor is registered for the type, because HybridDictionary's indexer
        /// yields null for a missing key. Throws if ADocumentType is null.
        /// </summary>
        internal static string GetDocumentEditor(string ADocumentType) {
            return (string)DocumentEditors[ADocumentType.ToLower()];
        }

        internal static void LoadSettings() {
            // These defaults apply even when the file is missing or has no Settings row; fields
            // not reset here keep their current values, which are the type defaults on the first
            // call.
            Maximized = true;
            Width = 800;
            Height = 600;
            LanguageListHeight = 106;
            ShowTips = true;
            LastTip = -1;

            if (System.IO.File.Exists(SettingsFilePath)) {
                DSSettings lDS = new DSSettings();
                // IgnoreSchema reads only data matching DSSettings' own tables and columns; read
                // errors are not caught here and reach the caller.
                lDS.ReadXml(SettingsFilePath, System.Data.XmlReadMode.IgnoreSchema);
                if (lDS.Settings.Rows.Count > 0) {
                    // Only the first Settings row is used; SaveSettings writes exactly one.
                    DSSettings.SettingsRow R = lDS.Settings[0];

                    // Each setting is copied only when its column is present, so missing values
                    // keep the defaults above.
                    if (!R.IsLargeIconsNull())
                        LargeIcons = R.LargeIcons;

                    if (!R.IsFilesColumn0WidthNull())
                        FilesColumn0Width = R.FilesColumn0Width;

                    if (!R.IsFilesColumn1WidthNull())
                        FilesColumn1Width = R.FilesColumn1Width;

                    if (!R.IsFilesColumn2WidthNull())
                        FilesColumn2Width = R.FilesColumn2Width;

                    if (!R.IsFilesColumn3WidthNull())
                        FilesColumn3Width = R.FilesColumn3Width;

                    if (!R.IsFilesColumn4WidthNull())
                        FilesColumn4Width = R.FilesColumn4Width;

                    if (!R.IsFilesColumn5WidthNull())
                        FilesColumn5Width = R.FilesColumn5Width;

                    if (!R.IsFilesColumn6WidthNull())
                        FilesColumn6Width = R.FilesColumn6Width;

                    if (!R.IsFilesColumn7WidthNull())
                        FilesColumn7Width = R.FilesColumn7Width;

                    if (!R.IsFilesColumnOrderNull())
                        try {
                            // Example: "2,0,1" splits into three parts and yields {2, 0, 1}. Any
                            // part that fails int.Parse, such as the empty piece in "2,,1", drops
                            // the whole order to null.
                            string lOrder = R.FilesColumnOrder;
                            string[] lIntOrder = lOrder.Split(new char[] { ',' });

                            FilesColumnOrder = new int[lIntOrder.Length];
                            for (int x = 0; x < lIntOrder.Length; x++)
                                FilesColumnOrder[x] = int.Parse(lIntOrder[x]);
                        }
                        catch {
                            FilesColumnOrder = null;
                        }

                    if (!R.IsFolderTreeWidthNull())
                        FolderTreeWidth = R.FolderTreeWidth;

                    // Sizes below the minimum are ignored rather than clamped, so a stored Width
                    // of 400 leaves the default 800 in place; a Height below 350 keeps 600.
                    if (!R.IsWidthNull() && R.Width >= 550)
                        Width = R.Width;

                    if (!R.IsHeightNull() && R.Height >= 350)
                        Height = R.Height;

                    // Positions below -16 are ignored and Left or Top keeps its previous value, 0
                    // on first load.
                    if (!R.IsLeftNull() && R.Left >= -16)
                        Left = R.Left;

                    if (!R.IsTopNull() && R.Top >= -16)
                        Top = R.Top;

                    if (!R.IsMaximizedNull())
                        Maximized = R.Maximized;

                    if (!R.IsFilesViewNull())
                        FilesView = R.FilesView;

                    if (!R.IsLanguageListHeightNull()) {
                        LanguageListHeight = R.LanguageListHeight;
                        // Unlike Width and Height, a small stored height is raised to the floor: a
                        // stored 30 becomes 50.
                        if (LanguageListHeight < 50) LanguageListHeight = 50;
                    }

                    if (!R.IsLastUsernameNull())
                        LastUsername = R.LastUsername;

                    if (!R.IsLastRepositoryNull())
                        LastRepository = R.LastRepository;

                    if (!R.IsLastProjectNull())
                        LastProject = R.LastProject;

                    if (!R.IsShowTipsNull())
                        ShowTips = R.ShowTips;

                    if (!R.IsLastTipNull())
                        LastTip = R.LastTip;

                    if (!R.IsHTMLEditorWidthNull())
                        HTMLEditorWidth = R.HTMLEditorWidth;

                    if (!R.IsHTMLEditorHeightNull())
                        HTMLEditorHeight = R.HTMLEditorHeight;

                    if (!R.IsHTMLEditorMaximizedNull())
                        HTMLEditorMaximized = R.HTMLEditorMaximized;

                    if (!R.IsHTMLEditorTopNull())
                        HTMLEditorTop = R.HTMLEditorTop;

                    if (!R.IsHTMLEditorLeftNull())
                        HTMLEditorLeft = R.HTMLEditorLeft;

                    if (!R.IsHTMLEditorBackgroundSpellingCheckerEnabledNull())
                        HTMLEditorBackgroundSpellingCheckerEnabled = R.HTMLEditorBackgroundSpellingCheckerEnabled;
                }

                // Each WebService row becomes a new WebServiceConnection added to the end of the
                // list.
                if (lDS.WebService.Count > 0) {
                    foreach (DSSettings.WebServiceRow WR in lDS.WebService) {
                        WebServiceConnection lWS;
                        lWS = new WebServiceConnection();
                        lWS.Url = WR.Url;
                    lWS.Name = WR.Name;
                        WebServiceConnections.Add(lWS);
                    }
                }

                if (lDS.DocumentEditor.Count > 0) {
                    foreach (DSSettings.DocumentEditorRow DER in lDS.DocumentEditor) {
                        // Because the key is lower-cased, a later row whose type differs only in
                        // letter case overwrites an earlier one.
                        DocumentEditors[DER.DocumentType.ToLower()] = DER.Editor;
                    }
                }
            }
        }

        internal static void SaveSettings() {
            // A fresh data set means the file is rewritten with only the current values; nothing
            // from the old file survives.
            DSSettings lDS = new DSSettings();
            DSSettings.SettingsRow R = lDS.Settings.NewSettingsRow();

            R.FilesView = FilesView;
            R.LargeIcons = LargeIcons;

            R.FilesColumn0Width = FilesColumn0Width;
            R.FilesColumn1Width = FilesColumn1Width;
            R.FilesColumn2Width = FilesColumn2Width;
            R.FilesColumn3Width = FilesColumn3Width;
            R.FilesColumn4Width = FilesColumn4Width;
            R.FilesColumn5Width = FilesColumn5Width;
            R.FilesColumn6Width = FilesColumn6Width;
            R.FilesColumn7Width = FilesColumn7Width;

            // Example: {2, 0, 1} loops over indexes 0 and 1 to build "2,0,", then appends the last
            // element, giving "2,0,1". A null array throws at Length and an empty one throws at
            // index -1. Both exceptions are swallowed and the column stays unset, so the next load
            // skips it.
            try {
                string lOrder = "";
                int x;

                for (x = 0; x < FilesColumnOrder.Length - 1; x++)
                  lOrder = lOrder + FilesColumnOrder[x].ToString() + ",";

                lOrder = lOrder + FilesColumnOrder[FilesColumnOrder.Length - 1].ToString();

                R.FilesColumnOrder = lOrder;
            } catch {
            }

            R.FolderTreeWidth = FolderTreeWidth;
            R.Width = Width;
            R.Height = Height;
            R.Left = Left;
            R.Top = Top;
            R.Maximized = Maximized;


            R.LanguageListHeight = LanguageListHeight;

            R.LastUsername = LastUsername;
            R.LastRepository = LastRepository;
            R.LastProject = LastProject;

            R.ShowTips = ShowTips;
            R.LastTip = LastTip;

            R.HTMLEditorWidth = HTMLEditorWidth;
            R.HTMLEditorHeight = HTMLEditorHeight;
            R.HTMLEditorMaximized = HTMLEditorMaximized;
            R.HTMLEditorTop = HTMLEditorTop;
            R.HTMLEditorLeft = HTMLEditorLeft;

            R.HTMLEditorBackgroundSpellingCheckerEnabled = HTMLEditorBackgroundSpellingCheckerEnabled;

            // NewSettingsRow only creates a detached row, so it must be added to the table to be
            // written.
            lDS.Settings.AddSettingsRow(R);

            for (int x = 0; x < WebServiceConnections.Count; x++)
                if (WebServiceConnections[x] is WebServiceConnection) {
                    WebServiceConnection lWS = (WebServiceConnection)WebServiceConnections[x];
                    DSSettings.WebServiceRow lWR = lDS.WebService.NewWebServiceRow();
                    lWR.Name = lWS.Name;
                    lWR.Url = lWS.Url;
                    lDS.WebService.AddWebServiceRow(lWR);
                }

            foreach (System.Collections.DictionaryEntry DE in DocumentEditors) {
                DSSettings.DocumentEditorRow DER = lDS.DocumentEditor.NewDocumentEditorRow();
                DER.DocumentType = DE.Key.ToString();
                DER.Editor = DE.Value.ToString();
                lDS.DocumentEditor.AddDocumentEditorRow(DER);
            }

            // Writes without a schema, matching the IgnoreSchema read in LoadSettings; write
            // errors reach the caller.
            lDS.WriteXml(SettingsFilePath, System.Data.XmlWriteMode.IgnoreSchema);
        }

        /// <summary>
        /// These are saved and restored like the main window bounds but have no defaults or range
        /// checks, so they stay 0 and false until a settings file supplies them.
        /// </summary>
        internal static int HTMLEditorWidth;
        internal static int HTMLEditorHeight;
        internal static bool HTMLEditorMaximized;
        internal static int HTMLEditorTop;
        internal static int HTMLEditorLeft;
    }
}
