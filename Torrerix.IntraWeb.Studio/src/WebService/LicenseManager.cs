/*
 * Works out the licensed edition and its limits from a signed XML license file in the application
 * base directory, and falls back to Desktop limits when no file exists. Each getter calls
 * EnsureInitialized, which runs Initialize once. Initialize resets every field, checks the file's
 * signature against an RSA public key embedded as a resource, and only then lets LoadLicense copy
 * element values into the static fields. It then derives the expiry state and the status message.
 * SaveRegistration replaces or deletes the file and repeats this sequence through ResetInitialized
 * and Initialize.
 */
using System;
using System.Xml;
using Torrerix.IntraWeb.Studio.WebService;
using Microsoft.Win32;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.IO;

namespace Torrerix.IntraWeb.Studio.WebService
{
	internal partial class LicenseManager
	{
		/// <summary>
		/// Filled by LoadLicense from the first "expires" element, and exposed through Company.
		/// </summary>
		private static string company;
		private static string editionLabel;
		private static bool isDemo;
		private static string imageValid;
		private static string licensedTo;
		private static Edition edition;
		private static string iwConnect;
		/// <summary>
		/// seatCount, minVersion, maxVersion and licenseLimit use -1 for no limit, the same value
		/// ParseLimit returns for "unlimited".
		/// </summary>
		private static int seatCount;
		private static int minVersion;
		private static int maxVersion;
		private static int licenseLimit;
		/// <summary>
		/// Set only when LoadLicense reaches its end without an exception; while it is true,
		/// IsExpired returns false.
		/// </summary>
		private static bool hasRegistration;
		private static DateTime upgradeDate;

		public static string Company
		{
			get
			{
				EnsureInitialized();
				return company;
			}
		}

		internal static string EditionLabel
		{
			get
			{
				EnsureInitialized();
				return editionLabel;
			}
		}

		internal static Edition Edition
		{
			get
			{
				EnsureInitialized();
				return edition;
			}
		}

		internal static int SeatCount
		{
			get
			{
				EnsureInitialized();
				return seatCount;
			}
		}

		internal static int MinVersion
		{
			get
			{
				EnsureInitialized();
				return minVersion;
			}
		}

		internal static int MaxVersion
		{
			get
			{
				EnsureInitialized();
				return maxVersion;
			}
		}

		internal static bool IsDemo
		{
			get
			{
				EnsureInitialized();
				return isDemo;
			}
		}

		internal static string StatusMessage
		{
			get
			{
				EnsureInitialized();
				return statusMessage;
			}
		}

		/// <summary>
		/// Any failure yields false instead of throwing, including a missing key resource, an
		/// unreadable license file or an absent Signature element, so Initialize skips LoadLicense
		/// and the edition stays Invalid.
		/// </summary>
		private static bool VerifySignature()
		{
			try
			{
				Stream stream = null;
				string xmlString = string.Empty;

				try
				{
					var executingAssembly = Assembly.GetCallingAssembly();
					stream = executingAssembly.GetManifestResourceStream(string.Intern("Torrerix.IntraWeb.Studio.WebService.Key.Public.xml"));

					using (var sr = new StreamReader(stream))
					{
						string line = sr.ReadToEnd();
						xmlString = line;
						sr.Close();
					}
				}
				catch (Exception ex)
				{
					return false;
				}

				var RSAKey = new RSACryptoServiceProvider();
				RSAKey.FromXmlString(xmlString);

				var xmlDoc = new XmlDocument();
				// With a null resolver, loading does not fetch external DTDs or entities
				// referenced by the file.
				xmlDoc.XmlResolver = null;

				xmlDoc.Load(licenseFilePath);

				var signedXml = new SignedXml(xmlDoc);

				try
				{
					// The XmlNodeList indexer returns null when no Signature element exists, which
					// the null check turns into false.
					var sig = xmlDoc.GetElementsByTagName(string.Intern("Signature"), string.Intern("http://www.w3.org/2000/09/xmldsig#"))[0];

					if (sig == null)
					{
						return false;
					}

					signedXml.LoadXml((XmlElement)sig);
				}
				catch (Exception ex)
				{
					return false;
				}

				if (signedXml.CheckSignature(RSAKey))
					return true;

				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Matching ignores case, so "Unlimited" gives -1 and "5" gives 5. Non-numeric text makes
		/// int.Parse throw, and LoadLicense's catch then sets the edition to Invalid.
		/// </summary>
		private static int ParseLimit(string c)
		{
			if (c.ToLower() == string.Intern("unlimited"))
				return -1;
			
			return int.Parse(c);
		}

		/// <summary>
		/// Compares a dotted version string with the executing assembly's version. For assembly
		/// 3.1.x: "3" passes, "3.1" and "4.0" pass, "3.0" fails. Three parts also compare the build
		/// number when major and minor match. Any other part count returns false.
		/// </summary>
		private static bool IsVersionSupported(string c)
		{
			string[] versionArr = c.Split(string.Intern(".").ToCharArray());

			if (versionArr.Length == 1)
			{
				int Major = int.Parse(versionArr[0]);

				if (Major >= Assembly.GetExecutingAssembly().GetName().Version.Major)
					return true;

				else return false;
			}

			else
				if (versionArr.Length == 2)
				{
					int Major = int.Parse(versionArr[0]);
					int minor = int.Parse(versionArr[1]);

					Version asmVersion = Assembly.GetExecutingAssembly().GetName().Version;

					if (Major > asmVersion.Major)
						return true;

					else if (Major == asmVersion.Major && minor >= asmVersion.Minor)
						return true;

					else return false;
				}

				else if (versionArr.Length == 3)
				{
					int Major = int.Parse(versionArr[0]);
					int minor = int.Parse(versionArr[1]);
					int build = int.Parse(versionArr[2]);

					Version asmVersion = Assembly.GetExecutingAssembly().GetName().Version;

					if (Major > asmVersion.Major)
						return true;

					else if (Major != asmVersion.Major)
						return false;

					else if (minor > asmVersion.Minor)
						return true;

					else if (minor == asmVersion.Minor)
					{
						int aBuild = asmVersion.Build;

						if (build >= aBuild)
							return true;

						else return false;
					}

					else
						return false;
				}

				else
					return false;
		}

		/// <summary>
		/// Sets the default limits for an edition before LoadLicense overrides them with values
		/// from the file. Invalid or unlisted editions leave the fields as they were.
		/// </summary>
		private static void ApplyEditionLimits(Edition c)
		{
			switch (c)
			{
				case Edition.Beta:
					isDemo = false;
					seatCount = -1;
					minVersion = -1;
					maxVersion = -1;

					licenseLimit = -1;
					break;

				case Edition.Enterprise:
					isDemo = false;
					seatCount = -1;
					minVersion = -1;
					maxVersion = -1;

					licenseLimit = -1;
					break;

				case Edition.Desktop:
					isDemo = false;
					seatCount = -1;
					minVersion = -1;
					maxVersion = 2;

					licenseLimit = 1;
					break;

				case Edition.Personal:
					isDemo = false;
					seatCount = 1;
					minVersion = -1;
					maxVersion = 1;

					licenseLimit = 1;
					break;

				case Edition.Professional:
					isDemo = false;
					seatCount = 3;
					minVersion = -1;
					maxVersion = 2;

					licenseLimit = 3;
					break;
			}
		}

		/// <summary>
		/// Each value comes from the first element with that tag anywhere in the document. Missing
		/// optional elements keep the defaults set by Initialize.
		/// </summary>
		private static void LoadLicense()
		{
			var xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;

			try
			{
				xmlDoc.Load(licenseFilePath);

				XmlNodeList nodeLst;

				nodeLst = xmlDoc.GetElementsByTagName(string.Intern("expires"));

				if (nodeLst.Count > 0)
					company = nodeLst.Item(0).InnerText;

				nodeLst = xmlDoc.GetElementsByTagName(string.Intern("iwconnect"));

				if (nodeLst.Count > 0)
					iwConnect = nodeLst.Item(0).InnerText;

				nodeLst = xmlDoc.GetElementsByTagName(string.Intern("licensed"));

				if (nodeLst.Count > 0)
					licensedTo = nodeLst.Item(0).InnerText;

				nodeLst = xmlDoc.GetElementsByTagName(string.Intern("comment"));

				if (nodeLst.Count > 0)
					editionLabel = nodeLst.Item(0).InnerText;

				nodeLst = xmlDoc.GetElementsByTagName(string.Intern("imagevalid"));

				if (nodeLst.Count > 0)
					imageValid = nodeLst.Item(0).InnerText;

				nodeLst = xmlDoc.GetElementsByTagName(string.Intern("type"));

				// Without a "type" element, the edition becomes Invalid and no limits are applied.
				if (nodeLst.Count <= 0)
				{
					edition = Edition.Invalid;
					return;
				}

				string strType = nodeLst.Item(0).InnerText;

				if (strType == "Studio.Beta")
				{
					edition = Edition.Beta;
				}
				else if (strType == "Studio.Desktop")
				{				
					edition = Edition.Desktop;
				}
				else if (strType == "Studio.Personal")
				{
					edition = Edition.Personal;
				}
				else if (strType == "Studio.Professional")
				{
					edition = Edition.Professional;
				}

				else if (strType == "Studio.Enterprise")
				{
					edition = Edition.Enterprise;
				}
				else
				{
					edition = Edition.Invalid;
					return;
				}

				// When "upgrades" is present, it must be a yyyyMMdd date. Text that does not parse
				// throws and ends in the catch, which sets Invalid.
				nodeLst = xmlDoc.GetElementsByTagName("upgrades");
				if (nodeLst.Count > 0)
				{
					// A Personal license with empty upgrades text skips the date check and stores
					// DateTime.MinValue.
					if (edition == Edition.Personal && nodeLst.Item(0).InnerText == "")
					{
						upgradeDate = DateTime.MinValue;
					}
					else
					{
						upgradeDate = DateTime.ParseExact(nodeLst.Item(0).InnerText, "yyyyMMdd", null);
						// The assembly's build number counts days from a fixed base date. A
						// license whose upgrades date falls before that day is Invalid.
						var expireDate = new DateTime(2000, 1, 1).AddDays(Assembly.GetExecutingAssembly().GetName().Version.Build);

						if (upgradeDate.Date < expireDate.Date)
						{
							edition = Edition.Invalid;
							return;
						}
					}
				}

				// The edition defaults must come before the optional overrides below, or the
				// defaults would overwrite the file's values.
				ApplyEditionLimits(edition);

				nodeLst = xmlDoc.GetElementsByTagName(string.Intern("components"));

				if (nodeLst.Count > 0)
					seatCount = ParseLimit(nodeLst.Item(0).InnerText);

				nodeLst = xmlDoc.GetElementsByTagName(string.Intern("sessions"));

				if (nodeLst.Count > 0)
					minVersion = ParseLimit(nodeLst.Item(0).InnerText);

				nodeLst = xmlDoc.GetElementsByTagName(string.Intern("connections"));
				if (nodeLst.Count > 0)
					maxVersion = ParseLimit(nodeLst.Item(0).InnerText);

				nodeLst = xmlDoc.GetElementsByTagName(string.Intern("show_license"));

				if (nodeLst.Count > 0)
					licenseLimit = ParseLimit(nodeLst.Item(0).InnerText);

				hasRegistration = true;
			}
			catch
			{
				edition = Edition.Invalid;
			}
		}

		/// <summary>
		/// Null or empty text deletes the license file, which restores the Desktop fallback. Any
		/// other text overwrites the file as given. Signature checking happens only during the
		/// reinitialization that follows.
		/// </summary>
		internal static RegistrationInfo SaveRegistration(string c)
		{
			if (c == "" || c == null)
			{
				if (File.Exists(licenseFilePath))
				{
					File.Delete(licenseFilePath);
				}
			}
			else
			{
				StreamWriter outFile = new StreamWriter(licenseFilePath, false);
				outFile.Write(c);
				outFile.Flush();
				outFile.Close();
			}

			ResetInitialized();
			Initialize();

			return Registration;
		}

		internal static string GetEmptyValue()
		{
			return string.Empty;
		}

		internal static bool HasRegistration()
		{
			return hasRegistration;
		}

		/// <summary>
		/// The trial lasts one month from the earliest creation date reported by DocumentDatabase.
		/// For example, with that date 10 days ago in a 30-day month, the result is 20. It returns
		/// 0 once that month has passed, or when the creation range ends after today.
		/// </summary>
		private static int GetDaysRemaining()
		{
			DateTime earliest;
			DateTime first;
			DateTime last;

			DocumentDatabase.TryGetEarliestCreated(out earliest);

			if (earliest.Date.AddMonths(1) < DateTime.Now.Date)
				return 0;

			if (DocumentDatabase.TryGetCreatedRange(out first, out last))
			{
				if (first.Date.AddMonths(1) < DateTime.Now.Date)
					return 0;

				if (last.Date > DateTime.Now.Date)
					return 0;

				// When the range's first date is earlier than the earliest date, the month is
				// counted from the range's first date.
				if (earliest.Date > first.Date)
				{
					DateTime expdate = first.Date.AddMonths(1);
					return (expdate - DateTime.Now.Date).Days;
				}
			}

			DateTime d1 = earliest.Date.AddMonths(1);
			DateTime now1 = DateTime.Now;
			TimeSpan diff = d1 - now1.Date;

			return diff.Days;
		}

		/// <summary>
		/// A registered license never expires. Otherwise zero or negative remaining days count as
		/// expired.
		/// </summary>
		internal static bool IsExpired()
		{
			if (HasRegistration())
				return false;

			return GetDaysRemaining() <= 0;
		}

		private static void EnsureInitialized()
		{
			if (!initialized)
				Initialize();
		}

		/// <summary>
		/// Setting initialized before loading means a thrown exception is swallowed and not retried
		/// until ResetInitialized. The expiry and edition checks after the try block run on every
		/// direct call, even when loading is skipped.
		/// </summary>
		internal static void Initialize()
		{
			try
			{
				if (!initialized)
				{
					initialized = true;
					
					edition = Edition.Invalid;
					company = string.Empty;
					editionLabel = string.Intern("evaluation");
					isDemo = false;
					seatCount = -1;
					minVersion = -1;
					maxVersion = -1;
					licenseLimit = -1;
					statusMessage = string.Empty;
					hasRegistration = false;

					if (!File.Exists(licenseFilePath))
					{
						edition = Edition.Desktop;
						ApplyEditionLimits(edition);
					}

					else
					{
						if (VerifySignature() == true)
						{
							LoadLicense();
						}
					}
				}
			}
			catch (Exception ex)
			{
			}

			// An expired copy returns here with its edition unchanged and the expiry message set.
			if (IsExpired())
			{
				statusMessage = "Your copy has expired, you'll need to buy a licence in order to continue to use this product.";
				return;
			}

			// Only Beta, Personal and Desktop pass this step. Professional, Enterprise and any
			// other edition become Invalid and get the invalid-copy message below.
			switch (edition)
			{
				case Edition.Beta:
				case Edition.Personal:
				case Edition.Desktop:
					break;

				default:
					edition = Edition.Invalid;
					break;
			}

			switch (edition)
			{
				case Edition.Invalid:
					{
						statusMessage = string.Intern("You are running an invalid copy of IntraWeb Studio.");
						return;
					}

				case Edition.Beta:
					{
						// Beta copies get the warning message only after the year checked here.
						DateTime date = DateTime.Today;
						if (date.Year > 2004)
						{
							statusMessage = string.Intern("This is a beta copy of the software and will stop functioning November 30th, 2004");
						}

						break;
					}
			}
		}

		internal static void ResetInitialized()
		{
			initialized = false;
		}

		/// <summary>
		/// Built by concatenation, so the result is the base directory followed by a backslash and
		/// the file name.
		/// </summary>
		private static string licenseFilePath = AppDomain.CurrentDomain.BaseDirectory + string.Intern("\\ets.config");

    	/// <summary>
    	/// Cleared only by ResetInitialized, which forces the next getter or Initialize call to
    	/// reload.
    	/// </summary>
    	private static bool initialized = false;

		/// <summary>
		/// An empty value means no warning. Initialize sets it to the expiry, invalid-copy or beta
		/// message.
		/// </summary>
		private static string statusMessage = string.Empty;
	}
}
