/*
 * Delegates both directions to whatever CodeDom serializer the manager supplies for Component, so
 * any type using it is handled as a plain component.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
namespace IntraWebStudio
{
	public class CodeDomSerializerImpl : CodeDomSerializer
	{
		public CodeDomSerializerImpl()
		{
		}
		
		public override object Deserialize(IDesignerSerializationManager manager, 
			object codeObject)
		{
			// The cast throws if the manager returns a serializer that is not a CodeDomSerializer.
			CodeDomSerializer ser = 
				(CodeDomSerializer) manager.GetSerializer(typeof(Component), 
				typeof(CodeDomSerializer));
			return ser.Deserialize(manager, codeObject);
		}
		
		public override object Serialize(IDesignerSerializationManager manager, 
			object value)
		{
			CodeDomSerializer ser = 
				(CodeDomSerializer) manager.GetSerializer(typeof(Component), 
				typeof(CodeDomSerializer));
			return ser.Serialize(manager, value);
		}
	}
}
