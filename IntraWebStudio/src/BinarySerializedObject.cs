/*
 * Carries a set of designer components through .NET binary serialization as a CodeDom graph.
 * GetObjectData copies the components into a CodeDomSerializedObject, runs the root serializer
 * from a DesignerSerializationManager over it and stores the result under "dd00". The protected
 * constructor restores only that graph, so deserializeCodeDom must be called with a host before
 * Objects holds components again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.Runtime.Serialization;
namespace IntraWebStudio
{
	[Serializable]
	public class BinarySerializedObject : ISerializable
	{
		private const string key = "AAABBBCCCZZZ";
		private ICollection _objects;
		private CodeDomSerializedObject _codedomObject;
		private object _root;
		private DesignerHost _host;
		
		public BinarySerializedObject(ICollection objects, DesignerHost host)
		{
			_host = host;
			_objects = objects;
		}
		
		/// <summary>
		/// Only the stored graph comes back here; _host and _objects stay null until
		/// deserializeCodeDom runs.
		/// </summary>
		protected BinarySerializedObject(SerializationInfo info, StreamingContext context)
		{
			_root = info.GetValue("dd00", typeof(object));
		}
		
		public void deserializeCodeDom(DesignerHost host)
		{
			_host = host;
			DesignerSerializationManager ds = new DesignerSerializationManager(_host, null);
			CodeDomSerializer ser = ds.getRootSerializer(typeof(CodeDomSerializedObject));
			_codedomObject = (CodeDomSerializedObject) ser.Deserialize(ds, _root);
			// Objects now exposes the rebuilt container's components instead of the collection
			// passed to the public constructor.
			_objects = _codedomObject.Components;
		}
		
		public ICollection Objects
		{
			get
			{
				return _objects;
			}
		}
		
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			_codedomObject = new CodeDomSerializedObject();
			DesignerSerializationManager ds = new DesignerSerializationManager(_host, _codedomObject);
			_codedomObject.Site = new CodeDomSite(ds, _codedomObject, 
				_codedomObject, Strings.ItemName);
			// Each item is cast to Component, so a collection containing anything else throws
			// InvalidCastException.
			foreach (Component o in _objects)
			{
				string name = null;
				if (o.Site != null)
				{
					name = o.Site.Name;
				}
				_codedomObject.Add(o, name);
			}
			CodeDomSerializer ser = 
				ds.getRootSerializer(typeof(CodeDomSerializedObject));
			_root = ser.Serialize(ds, _codedomObject);
			info.AddValue("dd00", _root);
		}
	}
}
