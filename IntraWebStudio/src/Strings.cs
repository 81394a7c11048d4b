namespace IntraWebStudio
{
	/// <summary>Resource strings of the designer host.</summary>
	internal static class Strings
	{
		/// <summary>Site name of the temporary root that holds the components while they go to the clipboard.</summary>
		internal const string ItemName = "clipboardItems";
	}
}
