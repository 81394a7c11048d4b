/*
 * Names new components by lower-casing the first letter of the type name and appending the
 * smallest counter from 1 that the container has not used; every name passes validation.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace IntraWebStudio
{
  public class NameCreationService:INameCreationService
  {

  public NameCreationService()
  {
  }

  public string CreateName(IContainer container, Type dataType)
  {
    int _counter = 1;
    string _result;

    do
    {
      // For type Button this gives "button1", then "button2" if "button1" already exists.
      _result = char.ToLower(dataType.Name[0]) + dataType.Name.Substring(1) + _counter;
      _counter++;

    }
    while (container.Components[_result] != null);
    return _result;
  }

  public bool IsValidName(string name)
  {
    return true;
  }

  public void ValidateName(string name)
  {
  }

    }
}
