using System.Collections;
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
			// The MemoryStream itself is the serialization data. It is left positioned at its end,
			// which is why Deserialize seeks to the start.
			return stream;
		}

		public ICollection Deserialize(object serializationData)
		{
			Stream stream = (Stream)serializationData;
			stream.Seek(0, SeekOrigin.Begin);
			BinaryFormatter formatter = new BinaryFormatter();
			BinarySerializedObject serObject = (BinarySerializedObject)formatter.Deserialize(stream);
			// The CodeDom content is rebuilt against the host before the objects are handed back.
			serObject.deserializeCodeDom(host);
			return serObject.Objects;
		}
		#endregion
	}
}
