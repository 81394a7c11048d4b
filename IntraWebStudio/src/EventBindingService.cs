/*
 * Provides an event binding service that binds no handlers. GetEventProperty wraps an event in an
 * EventPropertyDescriptor, and every other query answers null or false. The descriptor reports no
 * value, ignores writes and never asks to be serialized, so events show no handler and none is
 * stored.
 */
using System;
using System.CodeDom;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace IntraWebStudio 
{
	public class EventBindingService: IEventBindingService
	{
		public EventBindingService()
		{
		}
		public PropertyDescriptor GetEventProperty(EventDescriptor e)
		{
			// A new descriptor is created on each call.
			return new EventPropertyDescriptor(e, this);
		}
		public ICollection GetCompatibleMethods(EventDescriptor e)
		{
			// Returning null means no existing methods are offered for the event.
			return null;
		}
		public PropertyDescriptorCollection GetEventProperties(EventDescriptorCollection events)
		{
			return null;
		}
		public bool ShowCode(IComponent component, EventDescriptor e)
		{
			// False tells callers that no code view was opened.
			return false;
		}
		bool IEventBindingService.ShowCode(int lineNumber)
		{
			return false;
		}
		bool IEventBindingService.ShowCode()
		{
			return false;
		}
		public EventDescriptor GetEvent(PropertyDescriptor property)
		{
			return null;
		}
		public string CreateUniqueMethodName(IComponent component, EventDescriptor e)
		{
			return null;
		}
	}

	public class EventPropertyDescriptor : PropertyDescriptor
	{
		private EventDescriptor eventDescriptor;
		private IEventBindingService eventBindingService;

		/// <summary>
		/// The base constructor takes the name and attributes from the event descriptor; the null
		/// array adds no more attributes.
		/// </summary>
		public EventPropertyDescriptor(EventDescriptor eventDescriptor, IEventBindingService eventBindingService) : base(eventDescriptor, (Attribute[])null)
		{
			this.eventDescriptor = eventDescriptor;
			this.eventBindingService = eventBindingService;
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override Type ComponentType
		{
			// Null is returned for both ComponentType and PropertyType, so callers get no type
			// information from this descriptor.
			get { return null; }
		}
    
		public override object GetValue(object component)
		{
			return null;
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public override Type PropertyType
		{
			get { return null; }
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}


}
