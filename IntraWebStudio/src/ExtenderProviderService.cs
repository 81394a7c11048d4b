/*
 * Keeps a list of extender providers and hands out a snapshot array of them. Adding does not check
 * for duplicates, and removing takes out the first matching entry; a provider that is not in the
 * list is ignored.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace IntraWebStudio
{
	public class ExtenderProviderService : IExtenderProviderService, IExtenderListService
	{
		public ExtenderProviderService()
		{
		}
		private ArrayList extenderProviders = new ArrayList();
		public void RemoveExtenderProvider(IExtenderProvider provider)
		{
			extenderProviders.Remove(provider);
		}

		public void AddExtenderProvider(IExtenderProvider provider)
		{
			extenderProviders.Add(provider);
		}

		public IExtenderProvider[] GetExtenderProviders()
		{
			// The array is a copy, so later additions or removals do not change an array already
			// returned.
			IExtenderProvider[] extenders = new IExtenderProvider[extenderProviders.Count];
			extenderProviders.CopyTo(extenders, 0);
			return extenders;
		}
	}
}
