/*
 * Does nothing in either direction: serializing any value yields an empty statement collection,
 * and deserializing always yields null.
 */
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
namespace IntraWebStudio
{
	internal class BareCodeDomSerializer : CodeDomSerializer
	{
		public BareCodeDomSerializer()
		{
		}
		
		public override object Serialize(IDesignerSerializationManager manager, 
			object value)
		{
			return new CodeStatementCollection();
		}
		
		public override object Deserialize(IDesignerSerializationManager manager, 
			object codeObject)
		{
			return null;
		}
	}
}
