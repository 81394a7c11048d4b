/*
 * Provides two IComparer implementations for sorting ListViewItem rows: one for rows whose Tag is
 * a ServerDoc and one for rows whose Tag is a ServerDocItem. Each comparer fixes a column at
 * construction. Some columns compare the underlying object's index, size, date or lock owner, and
 * the rest compare the cell text case-insensitively. Only ListViewItemComparer supports descending
 * order, which it gets by negating the result.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SystemPlus;
using Torrerix.IntraWeb.Studio.WebService;

namespace Torrerix.IntraWeb.Studio {
    internal class ListViewItemComparer : IComparer {
        private int FColumn;
        private bool FSortAsc;
        public bool SortAsc {
            get { return FSortAsc; }
        }
        public int Column {
            get { return FColumn; }
        }
        public ListViewItemComparer() {
            FColumn = 0;
            FSortAsc = true;
        }
        public ListViewItemComparer(int column, bool sortAsc) {
            FColumn = column;
            // The index column always sorts ascending whatever sortAsc asks for, and SortAsc then
            // reports true.
            if (column == 3) /* Index */
                FSortAsc = true;
            else
                FSortAsc = sortAsc;
        }

        public int ComparePaths(String APath1, String APath2) {
            // Names without a slash sort before those with one, so "home.htm" against
            // "img/logo.gif" gives -1, and when both or neither contain a slash a case-insensitive
            // compare decides.
            if ((APath1.IndexOf('/') == -1) && (APath2.IndexOf('/') != -1))
                return -1;
            if ((APath1.IndexOf('/') != -1) && (APath2.IndexOf('/') == -1))
                return 1;
            return String.Compare(APath1, APath2, true);
        }

        public int Compare(Object x, Object y) {
            // Both Tags must be ServerDoc, or the cast throws InvalidCastException, and the
            // default doc items are fetched for every column though only size, lock owner and date
            // use them.
            ServerDoc p1 = (ServerDoc) ((ListViewItem) x).Tag;
            ServerDoc p2 = (ServerDoc) ( (ListViewItem) y).Tag;

            ServerDocItem i1 = p1.GetDefaultDocItem();
            ServerDocItem i2 = p2.GetDefaultDocItem();
            int ret = 0;

            switch (this.FColumn) {
                case 0 :/*Name */
                    // The name column goes through ComparePaths, so names without a slash come
                    // first.
                    ret = ComparePaths(((ListViewItem) x).SubItems[0].Text, ((ListViewItem) y).SubItems[0].Text);
                    break;
                case 1 :
                    ret = String.Compare(((ListViewItem) x).SubItems[this.FColumn].Text, ((ListViewItem) y).SubItems[this.FColumn].Text, true);
                    break;
                case 2 :
                    ret = String.Compare(((ListViewItem) x).SubItems[this.FColumn].Text, ((ListViewItem) y).SubItems[this.FColumn].Text, true);
                    break;
                case 3 : /*Index */
                    // Indexes 2 and 5 give -3, so the lower index sorts first.
                    ret = p1.GetIndex() - p2.GetIndex();
                    break;
                case 4 : /*Size */
                    ret = i1.GetSize() - i2.GetSize();
                    break;
                case 5 : /*Locked By */
                    ret = String.Compare(i1.LockedByName(), i2.LockedByName(), true);
                    break;
                case 6 :
                    ret = String.Compare(((ListViewItem) x).SubItems[this.FColumn].Text, ((ListViewItem) y).SubItems[this.FColumn].Text, true);
                    break;
                case 7 :
                    ret = String.Compare(((ListViewItem) x).SubItems[this.FColumn].Text, ((ListViewItem) y).SubItems[this.FColumn].Text, true);
                    break;
                case 8 : /*Last Modified Date */
                    ret = DateTime.Compare(i1.GetLastModifiedDate(), i2.GetLastModifiedDate());
                    break;
                case 9 :
                    ret = String.Compare(((ListViewItem) x).SubItems[this.FColumn].Text, ((ListViewItem) y).SubItems[this.FColumn].Text, true);
                    break;
                case 10 :
                    ret = String.Compare(((ListViewItem) x).SubItems[this.FColumn].Text, ((ListViewItem) y).SubItems[this.FColumn].Text, true);
                    break;
                default :
                    // Columns without their own rule compare the cell text ignoring case, and a
                    // column number beyond the row's subitems makes the SubItems lookup throw.
                    ret = String.Compare(((ListViewItem) x).SubItems[this.FColumn].Text, ((ListViewItem) y).SubItems[this.FColumn].Text, true);
                    break;
            }


            // Descending order negates the result, so 3 becomes -3 while a tie of 0 stays a tie.
            if (FSortAsc == true)
                return ret;
            else
                return -ret;
        }
    }


    /// <summary>
    /// Orders rows whose Tag is a ServerDocItem, always ascending, with no direction setting.
    /// </summary>
    internal class ServerDocItemComparer : IComparer {
        private int FColumn;
        public ServerDocItemComparer() {
            FColumn = 0;
        }
        public ServerDocItemComparer(int column) {
            FColumn = column;
        }

        public int Compare(Object x, Object y) {
            // Both Tags must be ServerDocItem, or the cast throws InvalidCastException.
            ServerDocItem p1 = (ServerDocItem) ((ListViewItem) x).Tag;
            ServerDocItem p2 = (ServerDocItem) ((ListViewItem) y).Tag;

            switch (FColumn) {
                case 0:
                    return String.Compare(((ListViewItem) x).SubItems[FColumn].Text, ((ListViewItem) y).SubItems[FColumn].Text, true);
                case 1:
                    return String.Compare(((ListViewItem) x).SubItems[FColumn].Text, ((ListViewItem) y).SubItems[FColumn].Text, true);
                case 2: { /* Size */
                    // Sizes 100 and 40 give 60, so the larger item sorts after the smaller.
                    return p1.GetSize() - p2.GetSize();
                }
                case 3: { /* Last Modified Date */
                    // Earlier modification dates sort first.
                    return DateTime.Compare(p1.GetLastModifiedDate(), p2.GetLastModifiedDate());
                }
                case 4: /* Locked By */ {
                    return String.Compare(p1.LockedByName(), p2.LockedByName(), true);
                }
            }

            // Columns 0 and 1 and any column the switch does not match compare the cell text
            // ignoring case.
            return String.Compare(((ListViewItem) x).SubItems[FColumn].Text, ((ListViewItem) y).SubItems[FColumn].Text, true);
        }
    }
}
