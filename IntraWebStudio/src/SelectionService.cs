/*
 * Keeps the designer selection as a list and supports only replacing it as a whole. Each change
 * raises SelectionChanged, shows the new selection in the property grid and focuses the given
 * control. PrimarySelection always reports null and the one-argument setter throws.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace IntraWebStudio
{
  public class SelectionService:ISelectionService
  {
  private System.Windows.Forms.PropertyGrid _propertyGrid;
  private System.Windows.Forms.Control _focusableControl;
  private System.Collections.ArrayList _selection=new ArrayList();

  public SelectionService(System.Windows.Forms.PropertyGrid propertyGrid, System.Windows.Forms.Control focusableCotnrol)
  {
    _propertyGrid = propertyGrid;
    _focusableControl = focusableCotnrol;
  }

  public object	PrimarySelection
  {
    get
    {
      return null;
    }
  }
  public event System.EventHandler SelectionChanging;
  public bool GetComponentSelected(object component)
  {
    // IndexOf compares with Equals, so any equal object counts as selected.
    return (_selection.IndexOf(component) != -1);
  }

  public void SetSelectedComponents(System.Collections.ICollection components, SelectionTypes selectionType)
  {
    switch (selectionType)
    {
      case (SelectionTypes.Replace):
        _selection.Clear();
        // The old selection is cleared first, so a null collection leaves it empty when AddRange
        // throws.
        _selection.AddRange(components);
        break;
      default :
        throw new NotSupportedException();
    }

    // Raised before the grid update; handlers such as the menu service's button refresh already
    // see the new list.
    if (SelectionChanged!=null)
      SelectionChanged.Invoke(this, new EventArgs());

    _propertyGrid.SelectedObjects = _selection.ToArray();
    _focusableControl.Focus();
  }

  void	 ISelectionService.SetSelectedComponents(System.Collections.ICollection components)
  {
      throw new NotSupportedException();
  }

  public ICollection GetSelectedComponents()
  {
    // Returns the live list, so callers see later changes to the selection.
    return _selection;
  }

  public int SelectionCount
  {
    get
    {
      return _selection.Count;
    }
  }
  public event System.EventHandler SelectionChanged;
    }
}
