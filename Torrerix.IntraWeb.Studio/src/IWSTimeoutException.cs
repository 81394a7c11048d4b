/*
 * Exception subclass that only passes its message on to Exception and adds no data of its own.
 */
using System;

namespace Torrerix.IntraWeb.Studio
{
	public class IWSTimeoutException : Exception
	{
		public IWSTimeoutException(string AMsg) : base(AMsg)
		{
		}
	}
}
