/*
 * Turns a collection of designer objects into a binary stream and back. Serialize wraps the
 * objects and the host in a BinarySerializedObject and writes it with BinaryFormatter into a
 * memory stream. Deserialize rewinds that stream, reads it through a binder that limits which
 * types are built, and has the object rebuild itself against the host before returning its
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace IntraWebStudio
{
	public class DesignerSerializationService : IDesignerSerializationService
	{
		private DesignerHost host;

		public DesignerSerializationService(DesignerHost host)
		{
			this.host = host;
		}

		#region IDesignerSerializationService Members

		public object Serialize(ICollection objects)
		{
			IFormatter formatter = new BinaryFormatter();
			BinarySerializedObject serObject = new BinarySerializedObject(objects,host);
			Stream stream	= new MemoryStream();
			formatter.Serialize(stream, serObject);
			// The stream is returned positioned at its end; Deserialize seeks back to the start
			// before reading.
			return stream;
		}

		public ICollection Deserialize(object serializationData)
		{
			Stream stream = (Stream)serializationData;
			stream.Seek(0, SeekOrigin.Begin);
			BinaryFormatter formatter = new BinaryFormatter();
			// Each type named in the stream is passed through CodeDomBinder before any object is
			// built.
			formatter.Binder = new CodeDomBinder();
			BinarySerializedObject serObject = (BinarySerializedObject)formatter.Deserialize(stream);
			// The objects exist only after this call, which needs the same host that Serialize was
			// given.
			serObject.deserializeCodeDom(host);
			return serObject.Objects;
		}
		#endregion

		/// <summary>
		/// Builds only the types that Serialize writes: the serialized object, the CodeDom graph of the
		/// components with its lists and enums. Data from elsewhere that holds any other type is refused.
		/// </summary>
		private class CodeDomBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Passing true makes an unresolvable type name throw instead of returning null.
				Type type = Type.GetType(typeName + ", " + assemblyName, true);
				// The namespace test is exact, so types in System.CodeDom.Compiler do not pass;
				// the DeclaringType test admits the types nested in ListDictionary.
				if (type == typeof(BinarySerializedObject) || type.Namespace == "System.CodeDom" || type.IsEnum
					|| type == typeof(ArrayList) || type == typeof(ListDictionary) || type.DeclaringType == typeof(ListDictionary))
					return type;
				throw new SerializationException("The designer data holds a " + typeName + ", which the designer does not copy.");
			}
		}
	}
}
