/*
 * Implements the designer's menu-command service. It keeps MenuCommand objects keyed by CommandID
 * and maps context-menu items and toolbar buttons onto those IDs. The constructor builds a fixed
 * selection menu of edit and z-order items and hooks the host's selection service. A click on an
 * item or button resolves the CommandID, then the registered command, and invokes it; designer
 * verbs get their own items appended to the same menu. Enabled states are copied from the commands
 * onto buttons and items on popup, on selection change, after a tool button click and when a
 * command is added, while DisableDesignerCommands stops menu clicks and menu refresh until
 * EnableDesignerCommands.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Collections.Generic;

namespace IntraWebStudio
{
  public class MenuCommandService:IMenuCommandService
  {
  private DesignerHost _designerHost;
  private DesignerVerbCollection _verbs;
  /// <summary>
  /// Keyed by the verb's MenuItem so a click handler can go from the sender straight to its
  /// DesignerVerb.
  /// </summary>
  private Hashtable _verbsToMenuItem;
  private ContextMenu _selectionMenu;
  private MenuItem _deleteItem;
  private MenuItem _cutItem;
  private MenuItem _copyItem;
  private MenuItem _pasteItem;
  private MenuItem _bringToFront;
  private MenuItem _sendToBack;
  /// <summary>
  /// Holds only the standard items built in the constructor; an item missing here is treated as a
  /// verb item when clicked.
  /// </summary>
  private Hashtable _menuItemsToCommand = new Hashtable();
  private Hashtable _buttonsToCommand = new Hashtable();
  /// <summary>
  /// One command per CommandID, so adding a second command with the same ID makes Hashtable.Add
  /// throw.
  /// </summary>
  private Hashtable _commandsTable = new Hashtable();
  private bool _disableDesignerCommands;

  public MenuCommandService(DesignerHost designerHost)
  {
    _designerHost = designerHost;
    _verbs = new DesignerVerbCollection();
    _verbsToMenuItem = new Hashtable();
    _deleteItem = new MenuItem();
    _deleteItem.Text = "Delete";
    RegisterMenuItem(_deleteItem, StandardCommands.Delete);
    _cutItem = new MenuItem();
    _cutItem.Text = "Cut";
    RegisterMenuItem(_cutItem, StandardCommands.Cut);
    _copyItem = new MenuItem();
    _copyItem.Text = "Copy";
    RegisterMenuItem(_copyItem, StandardCommands.Copy);
    _pasteItem = new MenuItem();
    _pasteItem.Text = "Paste";
    RegisterMenuItem(_pasteItem, StandardCommands.Paste);
    _bringToFront = new MenuItem();
    _bringToFront.Text = "Bring To Front";
    RegisterMenuItem(_bringToFront, StandardCommands.BringToFront);
    _sendToBack = new MenuItem();
    _sendToBack.Text = "Send To Back";
    RegisterMenuItem(_sendToBack, StandardCommands.SendToBack);
    _selectionMenu = new ContextMenu();
    _selectionMenu.MenuItems.Add(_cutItem);
    _selectionMenu.MenuItems.Add(_copyItem);
    _selectionMenu.MenuItems.Add(_pasteItem);
    _selectionMenu.MenuItems.Add(_deleteItem);
    _selectionMenu.MenuItems.Add(new MenuItem("-"));
    _selectionMenu.MenuItems.Add(_bringToFront);
    _selectionMenu.MenuItems.Add(_sendToBack);
    _selectionMenu.MenuItems.Add(new MenuItem("-"));
    _selectionMenu.Popup += new EventHandler(HandleContextMenuPopup);

    // The cast needs the host to supply the concrete SelectionService class, not just any
    // ISelectionService.
    ISelectionService ss = (SelectionService)_designerHost.GetService(typeof(ISelectionService));
    ss.SelectionChanged += new EventHandler(HandleSelectionChanged);
  }

  internal void RegisterMenuItem(MenuItem _item, CommandID commandID)
  {
    _item.Click += new EventHandler(HandleMenuItemClick);
    _menuItemsToCommand.Add(_item, commandID);
  }

  internal void RegisterButton(ToolBar _bar)
  {
    // One handler serves the whole toolbar; the command to run is chosen per button from the table
    // filled by RegisterDesignerCommand.
    _bar.ButtonClick += new ToolBarButtonClickEventHandler(HandleToolButtonClick);
  }

  internal void RegisterDesignerCommand(ToolBarButton button, CommandID command)
  {
    // Registering the same button twice throws, since Hashtable.Add rejects duplicate keys.
    _buttonsToCommand.Add(button, command);
  }

  public void AddCommand(MenuCommand command)
  {
    _commandsTable.Add(command.CommandID, command);
    UpdateButtons();
  }

  public void RemoveVerb(DesignerVerb verb)
  {
    _verbs.Remove(verb);
  }

  public void RemoveCommand(MenuCommand command)
  {
    _commandsTable.Remove(command.CommandID);
  }

  public MenuCommand FindCommand(CommandID commandID)
  {
    return (MenuCommand)_commandsTable[commandID];
  }

  public bool GlobalInvoke(CommandID commandID)
  {
    throw new NotSupportedException();
  }

  public void ShowContextMenu(CommandID menuID, int x, int y)
  {
    // Only the selection menu is supported; x and y are screen coordinates, converted to the
    // surface control's client space before showing.
    if (menuID == MenuCommands.SelectionMenu)
    {
      UpdateVerbsState();
      Control _root = _designerHost.SurfaceControl;
      Point _point = _root.PointToClient(new Point(x, y));
      _selectionMenu.Show(_root, _point);
    }
    else
      throw new NotSupportedException();
  }

  public void AddVerb(DesignerVerb verb)
  {
    // Skipping a known verb keeps the menu from getting a second item for it.
    if (_verbs.Contains(verb))
      return;

    MenuItem _item;
    _item = new MenuItem();
    _item.Text = verb.Text;
    _item.Click += new EventHandler(HandleMenuItemClick);
    _verbs.Add(verb);
    _verbsToMenuItem.Add(_item,verb);
    _selectionMenu.MenuItems.Add(_item);
  }

  public DesignerVerbCollection Verbs
  {
    get 
    {
      return _verbs;
    }
  }

  internal void UpdateButtons()
  {
    foreach (ToolBarButton _b in _buttonsToCommand.Keys)
    {
      CommandID _command = (CommandID)_buttonsToCommand[_b];
      MenuCommand _menu = (MenuCommand)_commandsTable[_command];
      
      // A button whose command is not registered yet keeps its current Enabled state.
      if (_menu == null)
        continue;

      _b.Enabled = _menu.Enabled;
    }
  }

  internal void UpdateVerbsState()
  {
    // While disabled, menu items keep whatever Enabled state they last had.
    if (_disableDesignerCommands)
      return;

    foreach (MenuItem _mi in _menuItemsToCommand.Keys)
    {
      CommandID _command = (CommandID)_menuItemsToCommand[_mi];
      MenuCommand _menu = (MenuCommand)_commandsTable[_command];

      if (_menu == null)
        continue;

      _mi.Enabled = _menu.Enabled;
    }

    foreach (MenuItem _mi in _verbsToMenuItem.Keys)
    {
      DesignerVerb _designerVerb = (DesignerVerb)_verbsToMenuItem[_mi];
      _mi.Enabled = _designerVerb.Enabled;
    }
  }

  private void HandleMenuItemClick(object sender, EventArgs e)
  {
    if (_disableDesignerCommands)
      return;

    MenuItem _item = (MenuItem)sender;
    CommandID _commandID = (CommandID)_menuItemsToCommand[_item];
    // No CommandID means the item came from AddVerb, so the verb table is used instead.
    if (_commandID == null)
    {
      DesignerVerb _verb = (DesignerVerb)_verbsToMenuItem[_item];
      _verb.Invoke();
    }
    else
    {
      MenuCommand _command = (MenuCommand)_commandsTable[_commandID];
      try
      {
        // Any exception thrown by the command is caught and ignored.
        _command.Invoke();
      }
      catch (Exception)
      {
      }
    }

  }

  private void HandleToolButtonClick(object Sender, ToolBarButtonClickEventArgs e)
  {
    CommandID _commandID = (CommandID)_buttonsToCommand[e.Button];
    MenuCommand _menu;
    if (_commandID == null)
      return;
    else _menu = _commandsTable[_commandID] as MenuCommand;
    if (_menu != null)
    {
      try
      {
        _menu.Invoke();
      }
      catch (Exception)
      {
      }
      // Refreshed after invoking because the command may change which commands are enabled.
      UpdateButtons();
    }
  }

  private void HandleContextMenuPopup(object sender, EventArgs e)
  {
    UpdateVerbsState();
  }

  private void HandleSelectionChanged(object sender, EventArgs e)
  {
    UpdateButtons();
  }

  public void DisableDesignerCommands()
  {
    _disableDesignerCommands = true;
  }

  public void EnableDesignerCommands()
  {
    _disableDesignerCommands = false;
  }
  }
}
