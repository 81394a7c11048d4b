/*
 * Supplies the root designer's layout commands: each one reads the controls currently marked in
 * the MarkingService and moves, resizes, snaps, reorders, merges or copies them.
 * AttachMenuCommands registers each command with an IMenuCommandService as a pair of handlers and
 * keeps the created command in a field. The status handler sets MenuCommand.Enabled from the
 * marking state, and the click handler does the work. DetachMenuCommands removes those stored
 * instances, so it must run after AttachMenuCommands on the same service. Alignment, sizing and
 * spacing use the primary control from the marking service as the fixed reference that the other
 * marked controls are moved to match.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using Torrerix.Intraweb;

namespace Torrerix.Intraweb.Design
{
    /// <summary>
    /// Keeps no layout state of its own: each handler recomputes from the current marks and writes
    /// positions and sizes directly onto the Control properties.
    /// </summary>
    public class RootDesignerMenuCommands 
        {
            /// <summary>
            /// Added to each gap by the increase-spacing commands and taken from each gap by the
            /// decrease-spacing commands, in the same units as Control.Left and Control.Top.
            /// </summary>
            private const int SPACE = 5; // gap between controls

            /// <summary>
            /// The fields assigned in AttachMenuCommands hold the command instances it creates.
            /// DetachMenuCommands passes those same instances back to RemoveCommand, so they must
            /// stay set between the two calls.
            /// </summary>
            private MenuCommand menuCommandMergeToParent;
            private MenuCommand menuCommandCopy;
            private MenuCommand menuCommandPaste;
            private MenuCommand menuCommandDelete;
            private MenuCommand menuCommandAlignLefts;
            private MenuCommand menuCommandAlignRights;
            private MenuCommand menuCommandAlignBottoms;
            private MenuCommand menuCommandAlignTops;
            private MenuCommand menuCommandDistributeHorz;
            private MenuCommand menuCommandRemoveSpaceHorz;
            private MenuCommand menuCommandDistributeVert;
            private MenuCommand menuCommandRemoveSpaceVert;
            private MenuCommand menuCommandSameWidth;
            private MenuCommand menuCommandSameHeight;
            private MenuCommand menuCommandSameSize;
            private MenuCommand menuCommandSnapToGrid;
            private MenuCommand menuCommandCenterHorz;
            private MenuCommand menuCommandCenterVert;
            private MenuCommand menuCommandBringToFront;
            private MenuCommand menuCommandSendToBack;
            private MenuCommand menuCommandShowGrid;
            private MenuCommand menuCommandSelectAll;
            private MenuCommand menuCommandProperties;
            private MenuCommand menuCommandSizeToGrid;
            private MenuCommand menuCommandCenterHorzInParent;
            private MenuCommand menuCommandCenterVertInParent;
            private MenuCommand menuCommandIncreaseSpaceHorz;
            private MenuCommand menuCommandDecreaseSpaceHorz;
            private MenuCommand menuCommandIncreaseSpaceVert;
            private MenuCommand menuCommandDecreaseSpaceVert;

            /// <summary>
            /// Menu group of the designer's own commands (merge to parent, copy of single controls).
            /// </summary>
            public static readonly Guid DesignerCommandSet = new Guid("6f0d3c2e-58a4-4c1b-9b1e-2a8f5e7d4c10");
            /// <summary>
            /// Command IDs 1 and 2 in DesignerCommandSet; AttachMenuCommands binds them to the
            /// merge and copy handlers, while every other command uses a StandardCommands ID.
            /// </summary>
            public static readonly CommandID MergeToParent = new CommandID(DesignerCommandSet, 1);
            public static readonly CommandID CopyControls = new CommandID(DesignerCommandSet, 2);
            private FormProxy formProxy;
            /// <summary>
            /// Source of the marked controls, the marked count and the primary control read by
            /// every handler below.
            /// </summary>
            private MarkingService markingService;

            /// <summary>
            /// Only stores the two services; no command exists on any service until
            /// AttachMenuCommands is called.
            /// </summary>
            internal RootDesignerMenuCommands(FormProxy formProxy, MarkingService markingService)
            {
                this.formProxy = formProxy;
                this.markingService = markingService;
            }

            // Merge Menu Event handler

            private void mergeToParent_Click(object sender, EventArgs e)
            {
                // Asks each marked control's designer to merge it; controls whose Designer is not
                // an IWControlDesigner are passed over.
                ArrayList markedCtrls = markingService.getAllMarked();
                foreach (ControlView ctrl in markedCtrls)
                {
                    if (!(ctrl.Designer is IWControlDesigner)) continue;
                    ((IWControlDesigner)ctrl.Designer).Merge(null,null);
                }
            }

            // Merge Disable event handler

            private void mergeToParent_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                // Enabled only when at least one control is marked and neither the form nor a
                // component proxy is among the marks. Copy, size-to-grid and snap-to-grid use this
                // same test, while commands that need a reference control require more than one
                // mark.
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 0);
            }

            // Copy Menu Event handler

            private void copy_Click(object sender, EventArgs e)
            {
                // Same walk as mergeToParent_Click, calling Copy on each IWControlDesigner and
                // ignoring other designers.
                ArrayList markedCtrls = markingService.getAllMarked();
                foreach (ControlView ctrl in markedCtrls)
                {
                    if (ctrl.Designer is IWControlDesigner) ((IWControlDesigner)ctrl.Designer).Copy(null, null);
                }
            }

            // Copy Disable event handler

            private void copy_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 0);
            }

            // Increase Horizontal Space Menu Event handler

            private void increaseSpaceHorz_Click(object sender, EventArgs e)
            {
                // Sorts the marked controls left to right and keeps the primary control still.
                // Controls to its left are pushed further left and controls to its right further
                // right, with each gap growing by SPACE. Each control moves relative to a
                // neighbour that has already moved, so the shifts add up outward from the primary.
                ArrayList markedCtrls = markingService.getAllMarked();

                // horizontally adjust controls spacing
                markedCtrls.Sort(new LeftInternalComparer());
                Control primary = markingService.getPrimary();
                // Index of the primary in the sorted list; the two loops below walk outward from
                // it in opposite directions.
                int index = markedCtrls.IndexOf(primary);

                // shift carries how far the previously handled neighbour (second) was moved,
                // starting at 0 because the primary does not move.
                int shift = 0;
                for (int i = index - 1; i >= 0; i--)
                {
                    Control first = (Control)markedCtrls[i];
                    Control second = (Control)markedCtrls[i + 1];

                    // Subtracting shift recovers second's Left before it moved, so gap is the
                    // original gap; an overlap counts as 0 before SPACE is added.
                    int gap = second.Left - shift - first.Right;
                    if (gap < 0) gap = 0;
                    gap += SPACE;

                    // shift becomes the move that puts first.Right at second.Left - gap. Example:
                    // primary at Left 100 and first at Left 40, Width 50 give gap 10 + 5 = 15 and
                    // shift 100 - 15 - 50 - 40 = -5, so first moves to 35. A next control at Left
                    // 0, Width 30 then gets gap 15 and shift -10.
                    shift = second.Left - gap - first.Width - first.Left;
                    first.Left += shift;
                }

                // Reset for the rightward walk, where the primary is again the unmoved starting
                // neighbour.
                shift = 0;
                for (int i = index + 1; i < markedCtrls.Count; i++)
                {
                    Control second = (Control)markedCtrls[i];
                    Control first = (Control)markedCtrls[i - 1];

                    // first.Right here is already the moved edge, so adding shift gives back the
                    // original space between the two controls.
                    int gap = second.Left - first.Right + shift;
                    if (gap < 0) gap = 0;
                    gap += SPACE;

                    // Places second at first.Right + gap. Example: primary Right at 150 and second
                    // at Left 160, Width 40 give gap 15, shift 5 and a new Left of 165. A next
                    // control at Left 210 then sees gap 210 - 205 + 5 = 10, so 15, and shift 10.
                    shift = first.Right + gap - second.Left;
                    second.Left += shift;
                }
            }

            // Increase Horizontal Space Disable event handler

            private void increaseSpaceHorz_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                // Spacing needs a primary plus at least one other control, hence more than one
                // mark.
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Decrease Horizontal Space Menu Event handler

            private void decreaseSpaceHorz_Click(object sender, EventArgs e)
            {
                // Same outward walk from the primary as increaseSpaceHorz_Click, except that SPACE
                // is subtracted before clamping, so gaps shrink and neighbours pull in toward the
                // primary.
                ArrayList markedCtrls = markingService.getAllMarked();

                // horizontally adjust controls spacing
                markedCtrls.Sort(new LeftInternalComparer());
                Control primary = markingService.getPrimary();
                int index = markedCtrls.IndexOf(primary);

                int shift = 0;
                for (int i = index - 1; i >= 0; i--)
                {
                    Control first = (Control)markedCtrls[i];
                    Control second = (Control)markedCtrls[i + 1];

                    int gap = second.Left - shift - first.Right;
                    // Because the subtraction comes before the clamp, any original gap of SPACE or
                    // less, or an overlap, ends at 0 and the controls touch; for example a gap of
                    // 3 becomes -2 and then 0.
                    gap -= SPACE;
                    if (gap < 0) gap = 0;

                    shift = second.Left - gap - first.Width - first.Left;
                    first.Left += shift;
                }

                // Controls to the right of the primary control are pulled left. Each one is
                // placed against the neighbour that was already moved.
                shift = 0;
                for (int i = index + 1; i < markedCtrls.Count; i++)
                {
                    Control second = (Control)markedCtrls[i];
                    Control first = (Control)markedCtrls[i - 1];

                    // As in the increase case, adding shift recovers the original gap from first's
                    // already moved Right edge. Example: an unmoved first.Right of 150 and
                    // second.Left of 170 give gap 20 - 5 = 15 and shift 150 + 15 - 170 = -5.
                    int gap = second.Left - first.Right + shift;
                    gap -= SPACE;
                    if (gap < 0) gap = 0;

                    shift = first.Right + gap - second.Left;
                    second.Left += shift;
                }
            }

            // Decrease Horizontal Space Disable event handler

            private void decreaseSpaceHorz_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Increase Vertical Space Menu Event handler

            private void increaseSpaceVert_Click(object sender, EventArgs e)
            {
                // Vertical counterpart of increaseSpaceHorz_Click. Sorted top to bottom, controls
                // above the primary move up and controls below move down, each gap growing by
                // SPACE relative to its already moved neighbour.
                ArrayList markedCtrlsCopy = markingService.getAllMarked();
                markedCtrlsCopy.Sort(new TopInternalComparer());
                Control primary = markingService.getPrimary();
                int index = markedCtrlsCopy.IndexOf(primary);

                int shift = 0;
                for (int i = index - 1; i >= 0; i--)
                {
                    var item = markedCtrlsCopy[i] as Control;
                    var itemBelow = markedCtrlsCopy[i + 1] as Control;

                    // itemBelow.Top - shift is itemBelow's Top before it moved, so delta is the
                    // original vertical gap, with overlaps counted as 0.
                    int delta = itemBelow.Top - shift - item.Bottom;
                    if (delta < 0) delta = 0;
                    delta += SPACE;

                    // Puts item.Bottom at itemBelow.Top - delta. For a primary at Top 200 and an
                    // item at Top 150, Height 40, delta is 10 + 5 = 15 and the item moves by -5 to
                    // Top 145.
                    shift = itemBelow.Top - delta - item.Height - item.Top;
                    item.Top += shift;
                }

                shift = 0;
                for (int i = index + 1; i < markedCtrlsCopy.Count; i++)
                {
                    var item = markedCtrlsCopy[i] as Control;
                    var itemAbove = markedCtrlsCopy[i - 1] as Control;

                    // Adding shift undoes itemAbove's move, so delta is the original gap below it
                    // before SPACE is added.
                    int delta = item.Top - itemAbove.Bottom + shift;
                    if (delta < 0) delta = 0;
                    delta += SPACE;

                    shift = itemAbove.Bottom + delta - item.Top;
                    item.Top += shift;
                }
            }

            // Increase Vertical Space Disable event handler

            private void increaseSpaceVert_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Decrease Vertical Space Menu Event handler

            private void decreaseSpaceVert_Click(object sender, EventArgs e)
            {
                // Vertical counterpart of decreaseSpaceHorz_Click: gaps shrink by SPACE toward the
                // primary, and any gap of SPACE or less, or an overlap, closes to 0.
                ArrayList markedCtrlsCopy = markingService.getAllMarked();
                markedCtrlsCopy.Sort(new TopInternalComparer());
                Control primary = markingService.getPrimary();
                int index = markedCtrlsCopy.IndexOf(primary);

                int shift = 0;
                for (int i = index - 1; i >= 0; i--)
                {
                    var item = markedCtrlsCopy[i] as Control;
                    var itemBelow = markedCtrlsCopy[i + 1] as Control;

                    // itemBelow.Top - shift is the Top before the move. SPACE is subtracted before
                    // the clamp here, the reverse of the increase handler.
                    int delta = itemBelow.Top - shift - item.Bottom;
                    delta -= SPACE;
                    if (delta < 0) delta = 0;

                    shift = itemBelow.Top - delta - item.Height - item.Top;
                    item.Top += shift;
                }

                shift = 0;
                for (int i = index + 1; i < markedCtrlsCopy.Count; i++)
                {
                    var item = markedCtrlsCopy[i] as Control;
                    var itemAbove = markedCtrlsCopy[i - 1] as Control;

                    // Example: an unmoved itemAbove.Bottom of 300 and item.Top of 320 give delta
                    // 20 - 5 = 15, so the item moves by -5 to Top 315.
                    int delta = item.Top - itemAbove.Bottom + shift;
                    delta -= SPACE;
                    if (delta < 0) delta = 0;

                    shift = itemAbove.Bottom + delta - item.Top;
                    item.Top += shift;
                }
            }

            // Decrease Vertical Space Disable event handler

            private void decreaseSpaceVert_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Distribute Horizontally Menu Event handler

            private void distributeHorz_Click(object sender, EventArgs e)
            {
                // Keeps the leftmost control in place and re-spaces the rest so every gap between
                // neighbours equals the average of the current positive gaps.
                ArrayList markedCtrlsCopy = markingService.getAllMarked();
                markedCtrlsCopy.Sort(new LeftInternalComparer());

                int total = 0;

                // Only positive gaps are summed, so overlapping neighbours add nothing to the
                // total.
                for (int i = 1; i < markedCtrlsCopy.Count; i++)
                {
                    var item = markedCtrlsCopy[i] as Control;
                    var prevItem = markedCtrlsCopy[i - 1] as Control;
                    int space = item.Left - prevItem.Right;
                    if (space > 0) total += space;
                }
                // Integer division drops the remainder. Example: controls at Left 0, 30 and 45,
                // each Width 10, have gaps 20 and 5, total 25, gap 12, and end at Left 0, 22 and
                // 44.
                int gap = total / (markedCtrlsCopy.Count - 1);

                for (int i = 1; i < markedCtrlsCopy.Count; i++)
                {
                    var second = markedCtrlsCopy[i] as Control;
                    var first = markedCtrlsCopy[i - 1] as Control;

                    // first.Right is already updated when the loop reaches each pair, so positions
                    // chain from the leftmost control.
                    second.Left = first.Right + gap;
                }
            }

            // Distribute Horizontally Disable event handler

            private void distributeHorz_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                // The status handler enables distribution only when getMarkedCount is above one.
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Distribute Vertically Menu Event handler

            private void distributeVert_Click(object sender, EventArgs e)
            {
                // Vertical counterpart of distributeHorz_Click. The topmost control stays, every
                // vertical gap becomes the integer average of the positive gaps, and each control
                // is placed below the one already moved.
                ArrayList markedCtrlsCopy = markingService.getAllMarked();
                markedCtrlsCopy.Sort(new TopInternalComparer());

                int total = 0;

                for (int i = 1; i < markedCtrlsCopy.Count; i++)
                {
                    var item = markedCtrlsCopy[i] as Control;
                    var itemBefore = markedCtrlsCopy[i - 1] as Control;
                    int space = item.Top - itemBefore.Bottom;
                    if (space > 0) total += space;
                }
                int gap = total / (markedCtrlsCopy.Count - 1);

                for (int i = 1; i < markedCtrlsCopy.Count; i++)
                {
                    var second = markedCtrlsCopy[i] as Control;
                    var first = markedCtrlsCopy[i - 1] as Control;
                    second.Top = first.Bottom + gap;
                }
            }

            // Distribute Vertically Disable event handler

            private void distributeVert_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Remove Unused Vertical Space Menu Event handler

            private void removeSpaceVert_Click(object sender, EventArgs e)
            {
                // Stacks the marked controls top to bottom with no gap, and the topmost stays put.
                // Each Top is set to the Bottom of the control above it after that control has
                // been placed. Example: Tops 0 and 50 with the first Height 20 put the second at
                // 20.
                ArrayList markedCtrlsCopy = markingService.getAllMarked();
                markedCtrlsCopy.Sort(new TopInternalComparer());

                for (int i = 1; i < markedCtrlsCopy.Count; i++)
                {
                    var item = markedCtrlsCopy[i] as Control;
                    var itemBefore = markedCtrlsCopy[i - 1] as Control;

                    item.Top = itemBefore.Top + itemBefore.Height;
                }
            }

            // Remove Unused Vertical Space Disable event handler

            private void removeSpaceVert_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Remove Unused Horizontal Space Menu Event handler

            private void removeSpaceHorz_Click(object sender, EventArgs e)
            {
                // Places the marked controls edge to edge from left to right, with the leftmost
                // keeping its position. Each later Left becomes the already updated Right of its
                // left neighbour, so overlapping controls are pushed apart as well.
                ArrayList markedCtrlsCopy = markingService.getAllMarked();

                // horizontally adjust controls spacing
                markedCtrlsCopy.Sort(new LeftInternalComparer());

                for (int i = 1; i < markedCtrlsCopy.Count; i++)
                {
                    Control second = (Control)markedCtrlsCopy[i];
                    Control first = (Control)markedCtrlsCopy[i - 1];

                    second.Left = first.Left + first.Width;
                }
            }

            // Remove Unused Horizontal Space Disable event handler

            private void removeSpaceHorz_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Size To Grid Menu Event handler

            private void sizeToGrid_Click(object sender, EventArgs e)
            {
                // Snaps each marked control's Left and Top through its parent ContainerView's grid
                // functions, then snaps the right and bottom edges the same way and derives Width
                // and Height from them.
                IList markedCtrlsCopy = markingService.getAllMarked();
                foreach (ControlView ctrl in markedCtrlsCopy)
                {
                    ContainerView cont = ctrl.Parent as ContainerView;
                    ctrl.Left = cont.adjustToGridX(ctrl.Left);
                    ctrl.Top = cont.adjustToGridY(ctrl.Top);
                    // Width is computed after Left is reassigned, so the right edge ctrl.Left +
                    // ctrl.Width uses the snapped Left and the new Width is measured from it.
                    // Height follows the same order with Top.
                    ctrl.Width = cont.adjustToGridX(ctrl.Left + ctrl.Width) - ctrl.Left;
                    ctrl.Height = cont.adjustToGridY(ctrl.Top + ctrl.Height) - ctrl.Top;
                }
            }

            // Size To Grid Disable event handler

            private void sizeToGrid_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 0);
            }

            // Same Size Menu Event handler

            private void sameSize_Click(object sender, EventArgs e)
            {
                // Gives every other marked control the primary's Width and Height; the primary
                // itself is skipped so it remains the reference.
                ControlView primary = markingService.getPrimary() as ControlView;

                IList markedCtrlsCopy = markingService.getAllMarked();

                foreach (ControlView ctrl in markedCtrlsCopy)
                {
                    if (ctrl == primary) continue;
                    ctrl.Width = primary.Width;
                    ctrl.Height = primary.Height;
                }
            }

            // Same Size Disable event handler

            private void sameSize_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Same Width Menu Event handler

            private void sameWidth_Click(object sender, EventArgs e)
            {
                // Same as sameSize_Click but copies only Width.
                ControlView primary = markingService.getPrimary() as ControlView;

                IList markedCtrlsCopy = markingService.getAllMarked();

                foreach (ControlView ctrl in markedCtrlsCopy)
                {
                    if (ctrl == primary) continue;
                    ctrl.Width = primary.Width;
                }
            }

            // Same Width Disable event handler

            private void sameWidth_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Same Height Menu Event handler

            private void sameHeight_Click(object sender, EventArgs e)
            {
                // Same as sameSize_Click but copies only Height.
                ControlView primary = markingService.getPrimary() as ControlView;

                IList markedCtrlsCopy = markingService.getAllMarked();

                foreach (ControlView ctrl in markedCtrlsCopy)
                {
                    if (ctrl == primary) continue;
                    ctrl.Height = primary.Height;
                }
            }

            // Same Height Disable event handler

            private void sameHeight_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Snap To Grid Menu Event handler

            private void snapToGrid_Click(object sender, EventArgs e)
            {
                // Moves each marked control so its Left and Top go through the parent
                // ContainerView's adjustToGridX and adjustToGridY. Unlike sizeToGrid_Click, the
                // size is left unchanged.
                IList markedCtrlsCopy = markingService.getAllMarked();
                foreach (ControlView ctrl in markedCtrlsCopy)
                {
                    ContainerView cont = ctrl.Parent as ContainerView;
                    ctrl.Left = cont.adjustToGridX(ctrl.Left);
                    ctrl.Top = cont.adjustToGridY(ctrl.Top);
                }
            }

            // Snap To Grid Disable event handler

            private void snapToGrid_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 0);
            }

            // Align Lefts Menu Event handler

            private void alignLefts_Click(object sender, EventArgs e)
            {
                // The align commands keep the primary still and move only the other marked
                // controls; lefts and tops copy the primary's edge directly.
                ControlView primary = markingService.getPrimary() as ControlView;
                IList markedCtrls = markingService.getAllMarked();
                foreach (ControlView ctrl in markedCtrls)
                {
                    if (ctrl == primary) continue;
                    ctrl.Left = primary.Left;
                }
            }

            // Align Lefts Disable event handler

            private void alignLefts_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Align Rights Menu Event handler

            private void alignRights_Click(object sender, EventArgs e)
            {
                ControlView primary = markingService.getPrimary() as ControlView;
                IList markedCtrls = markingService.getAllMarked();
                foreach (ControlView ctrl in markedCtrls)
                {
                    if (ctrl == primary) continue;
                    // Matches right edges: Left is set so ctrl.Left + ctrl.Width equals
                    // primary.Left + primary.Width. Example: primary Left 10, Width 100 and ctrl
                    // Width 30 give Left 80.
                    ctrl.Left = primary.Left + primary.Width - ctrl.Width;
                }
            }

            // Align Rights Disable event handler

            private void alignRights_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Align Tops Menu Event handler

            private void alignTops_Click(object sender, EventArgs e)
            {
                ControlView primary = markingService.getPrimary() as ControlView;
                IList markedCtrls = markingService.getAllMarked();
                foreach (ControlView ctrl in markedCtrls)
                {
                    if (ctrl == primary) continue;
                    ctrl.Top = primary.Top;
                }
            }

            // Align Tops Disable event handler

            private void alignTops_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Align Bottoms Menu Event handler

            private void alignBottoms_Click(object sender, EventArgs e)
            {
                ControlView primary = markingService.getPrimary() as ControlView;
                IList markedCtrls = markingService.getAllMarked();
                foreach (ControlView ctrl in markedCtrls)
                {
                    if (ctrl == primary) continue;
                    // Matches bottom edges the way alignRights_Click matches right edges: a
                    // primary at Top 20, Height 50 and a control of Height 10 give Top 60.
                    ctrl.Top = primary.Top + primary.Height - ctrl.Height;
                }
            }

            // Align Bottoms Disable event handler

            private void alignBottoms_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Center Horizontally Menu Event handler

            private void centerHorz_Click(object sender, EventArgs e)
            {
                ControlView primary = markingService.getPrimary() as ControlView;
                IList markedCtrls = markingService.getAllMarked();
                foreach (ControlView ctrl in markedCtrls)
                {
                    if (ctrl == primary) continue;
                    // Lines up horizontal midpoints, which is why this is registered as
                    // AlignVerticalCenters. Both halves use integer division, so odd widths can
                    // leave the centres a pixel apart. Example: primary Left 10, Width 51 and ctrl
                    // Width 20 give Left 10 + 25 - 10 = 25, centre 35 against the primary's 35.5.
                    ctrl.Left = primary.Left + primary.Width / 2 - ctrl.Width / 2;
                }
            }

            // Center H. Disable event handler

            private void centerHorz_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Center Vertically Menu Event handler

            private void centerVert_Click(object sender, EventArgs e)
            {
                ControlView primary = markingService.getPrimary() as ControlView;
                IList markedCtrls = markingService.getAllMarked();
                foreach (ControlView ctrl in markedCtrls)
                {
                    if (ctrl == primary) continue;
                    // Vertical form of centerHorz_Click, registered as AlignHorizontalCenters: Top
                    // is set so the vertical midpoints match, with the same integer rounding.
                    ctrl.Top = primary.Top + primary.Height / 2 - ctrl.Height / 2;
                }
            }

            // Center V. Disable event handler

            private void centerVert_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = !markingService.isFormMarked() && !markingService.isThereCompontProxyMarked() && (markingService.getMarkedCount() > 1);
            }

            // Center Horizontally In Parent Disable event handler

            private void centerHorzInParent_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                // Unlike the other status handlers, this one only needs a mark other than the
                // form; it does not check component proxies.
                mcmd.Enabled = markingService.getAllMarkedWithoutForm().Count > 0;
            }

            // Center Horizontally In Parent Menu Event handler

            private void centerHorzInParent_Click(object sender, EventArgs e)
            {
                IList markedCtrlsCopy = markingService.getAllMarkedWithoutForm();

                foreach (ControlView ctrl in markedCtrlsCopy)
                {
                    Control parent = ctrl.Parent;
                    // Left is relative to the parent, so this centres the control within the
                    // parent's Width; a parent 300 wide and a control 101 wide give Left 99.
                    ctrl.Left = (parent.Width - ctrl.Width) / 2;
                }
            }

            // Center Vertically In Parent Disable event handler

            private void centerVertInParent_Disable(object sender, EventArgs e)
            {
                MenuCommand mcmd = (MenuCommand)sender;
                mcmd.Enabled = markingService.getAllMarkedWithoutForm().Count > 0;
            }

            // Center Vertically In Parent Menu Event handler

            private void centerVertInParent_Click(object sender, EventArgs e)
            {
                IList markedCtrlsCopy = markingService.getAllMarkedWithoutForm();

                foreach (ControlView ctrl in markedCtrlsCopy)
                {
                    Control parent = ctrl.Parent;
                    // Same centring along the parent's Height, with integer division rounding odd
                    // differences toward zero.
                    ctrl.Top = (parent.Height - ctrl.Height) / 2;
                }
            }

            // Bring To Front / Send To Back Menu Event handlers

            private void bringToFront_Click(object sender, EventArgs e)
            {
                // Marks that are not a ControlView are skipped. A control with an
                // IWControlDesigner is handled by that designer, and any other by its parent
                // ContainerView.
                foreach (Control ctrl in markingService.getAllMarkedWithoutForm())
                {
                    ControlView view = ctrl as ControlView;
                    if (view == null) continue;
                    if (view.Designer is IWControlDesigner) ((IWControlDesigner)view.Designer).bringToFront(sender, e);
                    else ((ContainerView)view.Parent).bringControlToFront(view);
                }
            }

            private void sendToBack_Click(object sender, EventArgs e)
            {
                // Same dispatch as bringToFront_Click, calling bringToBack on the designer or
                // bringControlToBack on the parent.
                foreach (Control ctrl in markingService.getAllMarkedWithoutForm())
                {
                    ControlView view = ctrl as ControlView;
                    if (view == null) continue;
                    if (view.Designer is IWControlDesigner) ((IWControlDesigner)view.Designer).bringToBack(sender, e);
                    else ((ContainerView)view.Parent).bringControlToBack(view);
                }
            }

            /// <summary>
            /// Wraps the status and invoke handlers in a StatusMenuCommand, registers it with the
            /// service and returns it so the caller can keep the instance for DetachMenuCommands.
            /// </summary>
            private MenuCommand Add(IMenuCommandService mcs, EventHandler status, EventHandler invoke, CommandID id)
            {
                MenuCommand mc = new StatusMenuCommand(status, invoke, id);
                mcs.AddCommand(mc);
                return mc;
            }

            /// <summary>
            /// Adds the align, centre, size, spacing, grid and z-order commands to the given service.
            /// </summary>
            public void AttachMenuCommands(IMenuCommandService mcs)
            {
                // Merge and copy use the custom IDs from DesignerCommandSet. Every other entry
                // binds a handler pair to a StandardCommands ID, so the service routes the
                // standard layout commands to this class.
                menuCommandMergeToParent = Add(mcs, mergeToParent_Disable, mergeToParent_Click, MergeToParent);
                menuCommandCopy = Add(mcs, copy_Disable, copy_Click, CopyControls);
                menuCommandAlignLefts = Add(mcs, alignLefts_Disable, alignLefts_Click, StandardCommands.AlignLeft);
                menuCommandAlignRights = Add(mcs, alignRights_Disable, alignRights_Click, StandardCommands.AlignRight);
                menuCommandAlignBottoms = Add(mcs, alignBottoms_Disable, alignBottoms_Click, StandardCommands.AlignBottom);
                menuCommandAlignTops = Add(mcs, alignTops_Disable, alignTops_Click, StandardCommands.AlignTop);
                menuCommandDistributeHorz = Add(mcs, distributeHorz_Disable, distributeHorz_Click, StandardCommands.HorizSpaceMakeEqual);
                menuCommandRemoveSpaceHorz = Add(mcs, removeSpaceHorz_Disable, removeSpaceHorz_Click, StandardCommands.HorizSpaceConcatenate);
                menuCommandDistributeVert = Add(mcs, distributeVert_Disable, distributeVert_Click, StandardCommands.VertSpaceMakeEqual);
                menuCommandRemoveSpaceVert = Add(mcs, removeSpaceVert_Disable, removeSpaceVert_Click, StandardCommands.VertSpaceConcatenate);
                menuCommandIncreaseSpaceHorz = Add(mcs, increaseSpaceHorz_Disable, increaseSpaceHorz_Click, StandardCommands.HorizSpaceIncrease);
                menuCommandDecreaseSpaceHorz = Add(mcs, decreaseSpaceHorz_Disable, decreaseSpaceHorz_Click, StandardCommands.HorizSpaceDecrease);
                menuCommandIncreaseSpaceVert = Add(mcs, increaseSpaceVert_Disable, increaseSpaceVert_Click, StandardCommands.VertSpaceIncrease);
                menuCommandDecreaseSpaceVert = Add(mcs, decreaseSpaceVert_Disable, decreaseSpaceVert_Click, StandardCommands.VertSpaceDecrease);
                menuCommandSameWidth = Add(mcs, sameWidth_Disable, sameWidth_Click, StandardCommands.SizeToControlWidth);
                menuCommandSameHeight = Add(mcs, sameHeight_Disable, sameHeight_Click, StandardCommands.SizeToControlHeight);
                menuCommandSameSize = Add(mcs, sameSize_Disable, sameSize_Click, StandardCommands.SizeToControl);
                menuCommandSnapToGrid = Add(mcs, snapToGrid_Disable, snapToGrid_Click, StandardCommands.AlignToGrid);
                menuCommandSizeToGrid = Add(mcs, sizeToGrid_Disable, sizeToGrid_Click, StandardCommands.SizeToGrid);
                menuCommandCenterHorz = Add(mcs, centerHorz_Disable, centerHorz_Click, StandardCommands.AlignVerticalCenters);
                menuCommandCenterVert = Add(mcs, centerVert_Disable, centerVert_Click, StandardCommands.AlignHorizontalCenters);
                menuCommandCenterHorzInParent = Add(mcs, centerHorzInParent_Disable, centerHorzInParent_Click, StandardCommands.CenterHorizontally);
                menuCommandCenterVertInParent = Add(mcs, centerVertInParent_Disable, centerVertInParent_Click, StandardCommands.CenterVertically);
                // Bring to front and send to back are added without a status handler.
                menuCommandBringToFront = Add(mcs, null, bringToFront_Click, StandardCommands.BringToFront);
                menuCommandSendToBack = Add(mcs, null, sendToBack_Click, StandardCommands.SendToBack);
            }

            /// <summary>
            /// Removes the instances stored by AttachMenuCommands, so it has to follow that call;
            /// it removes the same 25 commands that Attach adds.
            /// </summary>
            public void DetachMenuCommands(IMenuCommandService mcs)
            {
                mcs.RemoveCommand(menuCommandMergeToParent);
                mcs.RemoveCommand(menuCommandCopy);
                mcs.RemoveCommand(menuCommandAlignLefts);
                mcs.RemoveCommand(menuCommandAlignRights);
                mcs.RemoveCommand(menuCommandAlignBottoms);
                mcs.RemoveCommand(menuCommandAlignTops);
                mcs.RemoveCommand(menuCommandDistributeHorz);
                mcs.RemoveCommand(menuCommandRemoveSpaceHorz);
                mcs.RemoveCommand(menuCommandDistributeVert);
                mcs.RemoveCommand(menuCommandRemoveSpaceVert);
                mcs.RemoveCommand(menuCommandSameWidth);
                mcs.RemoveCommand(menuCommandSameHeight);
                mcs.RemoveCommand(menuCommandSameSize);
                mcs.RemoveCommand(menuCommandSnapToGrid);
                mcs.RemoveCommand(menuCommandCenterHorz);
                mcs.RemoveCommand(menuCommandCenterVert);
                mcs.RemoveCommand(menuCommandBringToFront);
                mcs.RemoveCommand(menuCommandSendToBack);
                mcs.RemoveCommand(menuCommandSizeToGrid);
                mcs.RemoveCommand(menuCommandCenterHorzInParent);
                mcs.RemoveCommand(menuCommandCenterVertInParent);
                mcs.RemoveCommand(menuCommandIncreaseSpaceHorz);
                mcs.RemoveCommand(menuCommandDecreaseSpaceHorz);
                mcs.RemoveCommand(menuCommandIncreaseSpaceVert);
                mcs.RemoveCommand(menuCommandDecreaseSpaceVert);
            }

            // Orders controls by their left edge

            private class LeftInternalComparer : IComparer
            {
                /// <summary>
                /// Sort key for the horizontal spacing, distribute and remove-space commands;
                /// returns -1, 0 or 1 from a direct comparison of Left values rather than a
                /// subtraction. Controls with equal Left compare as equal, and ArrayList.Sort does
                /// not keep their relative order fixed.
                /// </summary>
                public int Compare(object x, object y)
                {
                    int left1 = (x as Control).Left;
                    int left2 = (y as Control).Left;
                    if (left1 < left2) return -1;
                    if (left1 == left2) return 0;
                    return 1;
                }
            }

            // Orders controls by their top edge

            private class TopInternalComparer : IComparer
            {
                /// <summary>
                /// Same ordering by Top, used by the vertical spacing, distribute and remove-space
                /// commands.
                /// </summary>
                public int Compare(object x, object y)
                {
                    int top1 = (x as Control).Top;
                    int top2 = (y as Control).Top;
                    if (top1 < top2) return -1;
                    if (top1 == top2) return 0;
                    return 1;
                }
            }
        }
    }
