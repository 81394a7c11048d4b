using System;

namespace Torrerix.IntraWeb.Studio.HTMLEditor
{
	/// <summary>The HTML entity picked in the entity table.</summary>
	public class EntityEventArgs : EventArgs
	{
		private string FEntity;

		public EntityEventArgs(string AEntity)
		{
			FEntity = AEntity;
		}

		public string Entity
		{
			get { return FEntity; }
		}
	}
}
