/*
 * Change notification service for the designer host. Only the added, removed and rename events are
 * raised, through the internal methods the host calls. OnComponentChanged and OnComponentChanging
 * do nothing. The adding, removing, changing and changed events cannot be raised from outside this
 * class, and this class never raises them.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
namespace IntraWebStudio
{
	public class ComponentChangeService : IComponentChangeService
	{
		public event ComponentEventHandler ComponentRemoving;
		
		public void OnComponentChanged(object component, MemberDescriptor member, 
			object oldValue, object newValue)
		{
		}
		
		public void OnComponentChanging(object component, MemberDescriptor member)
		{
		}
		
		public event ComponentEventHandler ComponentAdded;
		
		public event ComponentRenameEventHandler ComponentRename;
		
		public event ComponentEventHandler ComponentAdding;
		
		public event ComponentEventHandler ComponentRemoved;
		
		internal void OnComponentAdded(ComponentEventArgs e)
		{
			if (ComponentAdded != null)
			{
				ComponentAdded(this, e);
			}
		}
		
		internal void OnComponentRemoved(ComponentEventArgs e)
		{
			if (ComponentRemoved != null)
			{
				ComponentRemoved(this, e);
			}
		}
		
		internal void OnComponentRename(object component, string oldName, 
			string newName)
		{
			if (ComponentRename != null)
			{
				// The event arguments are created only when at least one handler is attached.
				ComponentRename(this, new ComponentRenameEventArgs(component, oldName, 
					newName));
			}
		}
		public event ComponentChangingEventHandler ComponentChanging;
		public event ComponentChangedEventHandler ComponentChanged;
	}
}
