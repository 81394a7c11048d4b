/*
 * A designer transaction that keeps only its description; committing or cancelling runs no work of
 * its own.
 */
using System.ComponentModel.Design;

namespace IntraWebStudio
{
	public class DesignerTransactionImpl : System.ComponentModel.Design.DesignerTransaction
	{
		public DesignerTransactionImpl(string descr) : base(descr)
		{
		}

		#region DesignerTransaction Members

		protected override void OnCancel()
		{
		}

		protected override void OnCommit()
		{
		}

		#endregion
	}
	
}
