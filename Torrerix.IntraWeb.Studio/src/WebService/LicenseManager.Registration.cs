namespace Torrerix.IntraWeb.Studio.WebService
{
	/// <summary>
	/// The registration data of the licence as the back end hands it on; the four limits are the four edition limits
	/// (-1 = unlimited), in the order that RegistrationInfo lists them.
	/// </summary>
	internal partial class LicenseManager
	{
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
