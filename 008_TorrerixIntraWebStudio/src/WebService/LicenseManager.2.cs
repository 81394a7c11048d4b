namespace Torrerix.IntraWeb.Studio.WebService
{
	/// <summary>
	/// The limits and registration data of the licence under the names that the back end reads; the four limits
	/// are the four edition limits (-1 = unlimited), in the order that RegistrationInfo lists them.
	/// </summary>
	internal partial class LicenseManager
	{
		internal static int MaxWebsites { get { EnsureInitialized(); return seatCount; } }

		internal static int MaxDocuments { get { EnsureInitialized(); return minVersion; } }

		internal static int MaxLanguages { get { EnsureInitialized(); return maxVersion; } }

		internal static int MaxUsers { get { EnsureInitialized(); return licenseLimit; } }

		/// <summary>Why the licence is not in order; empty when it is.</summary>
		internal static string LicenseError { get { return StatusMessage ?? ""; } }

		internal static RegistrationInfo Registration
		{
			get
			{
				EnsureInitialized();
				RegistrationInfo info = new RegistrationInfo();
				info.Name_Company = company;
				info.Name_Developer = licensedTo;
				info.Edition = edition.ToString();
				info.MaxWebsiteCount = seatCount;
				info.MaxDocCount = minVersion;
				info.MaxLanguageCount = maxVersion;
				info.MaxUserCount = licenseLimit;
				info.DaysUntilExpired = hasRegistration ? -1 : System.Math.Max(GetDaysRemaining(), 0);
				info.LicenseMessage = statusMessage;
				info.UpgradesUntil = upgradeDate;
				info.SerialNo = editionLabel;
				return info;
			}
		}
	}
}
