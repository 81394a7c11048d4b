/*
 * Static gateway between the client and the DocumentDatabase service. Lookups for projects,
 * folders, documents, document items and languages first check a HybridDictionary cache keyed by
 * integer ID, and only build a new object or call the service on a miss. The constructor must run
 * before anything else, because it creates the shared serviceClient and stores the instance in
 * FThis, which GetProject by name needs. Login sets currentUser, and LogOff drops the caches, the
 * user and the byte counters. The list methods turn service DataSets into IWSStringDictionary
 * objects, taken from the first two columns of each row.
 */
using System;
using System.Collections.Specialized;
using Torrerix.IntraWeb.Studio.WebService;
using System.Data;

namespace Torrerix.IntraWeb.Studio
{
	public class ServerLogic
	{
		// caches
		private static HybridDictionary FFolderCache = new HybridDictionary();
		private static HybridDictionary FDocCache = new HybridDictionary();
		private static HybridDictionary FDocItemCache = new HybridDictionary();
		private static HybridDictionary FProjCache = new HybridDictionary();
		private static HybridDictionary FLanguageCache = new HybridDictionary();

		/// <summary>
		/// Set by Login and cleared by LogOff; the user getters return defaults while it is null.
		/// </summary>
		internal static UserInfo currentUser = null;
		/// <summary>
		/// Created by the constructor; every service call below dereferences it, so calls made
		/// before any ServerLogic exists throw NullReferenceException.
		/// </summary>
		internal static DocumentDatabase serviceClient = null;
		/// <summary>
		/// Last constructed instance; GetProject(string) reaches the instance method GetProjectList
		/// through it.
		/// </summary>
		private static ServerLogic FThis;

		/// <summary>
		/// Public running totals, set back to zero by LogOff.
		/// </summary>
		public static long Compressed = 0;
		public static long Uncompressed = 0;

		/// <summary>
		/// On a miss the owning document is resolved through GetServerDoc(int), which yields null
		/// if that document cannot be built, and the new item is stored under its item ID.
		/// </summary>
		public static ServerDocItem GetServerDocItem(IWSLogic.DocumentListDS.DocumentItemRow ARow)
		{
			ServerDocItem result = null;
			if((result = (ServerDocItem)FDocItemCache[ARow.DocumentItemID]) == null)
			{
				result = new ServerDocItem(null, GetServerDoc(ARow.DocumentID), ARow.DocumentItemID);
				FDocItemCache[ARow.DocumentItemID] = result;
			}
			return result;
		}

		/// <summary>
		/// A hit ignores ADoc and returns whatever item is cached under AID; Add cannot meet a
		/// duplicate key here because the lookup just returned null.
		/// </summary>
		public static ServerDocItem GetServerDocItem(ServerDoc ADoc, int AID)
		{
			ServerDocItem result = null;
			if((result = (ServerDocItem)FDocItemCache[AID]) == null)
			{
				result = new ServerDocItem(null, ADoc, AID);
				FDocItemCache.Add(AID, result);
			}
			return result;
		}

		/// <summary>
		/// Only non-null project info is cached; a null reply returns null and the next call asks
		/// the service again.
		/// </summary>
		public static ServerProject GetServerProject(int AID)
		{
			ServerProject result = null;
			object lObj = FProjCache[AID];
			if(lObj == null)
			{
				ProjectInfo lInfo = null;
				lInfo = serviceClient.GetProject(AID);
				if(lInfo != null)
				{
					result = new ServerProject(lInfo);
					// The project is cached before LoadTree, so a lookup of the same ID while the
					// tree loads returns this instance instead of fetching again.
					FProjCache.Add(AID, result);
					result.LoadTree();
				}
			}
			else
				result = (ServerProject)lObj;
			return result;
		}

		/// <summary>
		/// Keyed by document ID alone; the row's FolderID is used only when a new ServerDoc is
		/// built.
		/// </summary>
		public static ServerDoc GetServerDoc(IWSLogic.DocumentListDS.DocumentRow ARow)
		{
			ServerDoc lserverdoc = null;
			// check if the serverdoc is in the cache
			lserverdoc = (ServerDoc)FDocCache[ARow.DocumentID];
			//  it was not in the cache so create a new ServerDoc
			if(lserverdoc == null)
			{
				// Any exception from the constructor is swallowed and nothing is cached, so a
				// later call tries the build again.
				try
				{
					lserverdoc = new ServerDoc(null, GetServerFolder(ARow.FolderID), ARow.DocumentID);
					FDocCache[ARow.DocumentID] = lserverdoc;
				}
				catch // there was a problem creating it
				{
					lserverdoc = null;
				}
			}
			return lserverdoc;
		}
		/// <summary>
		/// Builds the document with no folder; a hit may return one that another overload built
		/// with a folder.
		/// </summary>
		public static ServerDoc GetServerDoc(int AID)
		{
			ServerDoc lserverdoc = null;
			// check if the serverdoc is in the cache
			if((lserverdoc = (ServerDoc)FDocCache[AID]) == null)
			{
				//  it was not in the cache so create a new ServerDoc
				try
				{
					lserverdoc = new ServerDoc(null, null, AID);
					FDocCache[AID] = lserverdoc;
				}
				catch // there was a problem creating it
				{
					lserverdoc = null;
				}
			}
			return lserverdoc;
		}
		/// <summary>
		/// AFolderID matters only on a miss; a hit returns the cached document whatever its folder.
		/// </summary>
		public static ServerDoc GetServerDoc(int AID, int AFolderID)
		{
			ServerDoc lserverdoc = null;
			// check if the serverdoc is in the cache
			lserverdoc = (ServerDoc)FDocCache[AID];
			//  it was not in the cache so create a new ServerDoc
			if(lserverdoc == null)
			{
				try
				{
					lserverdoc = new ServerDoc(null, GetServerFolder(AFolderID), AID);
					FDocCache[AID] = lserverdoc;
				}
				catch // there was a problem creating it
				{
					lserverdoc = null;
				}
			}
			return lserverdoc;
		}

		/// <summary>
		/// Accepts two key forms. The first starts with "{%URL.DOC." and ends in a decoded suffix,
		/// and its inner part is parsed. For any other key, the ID is read from seven characters
		/// starting at index 2, after leading characters from a decoded set are trimmed.
		/// </summary>
		public static ServerDoc GetServerDoc(string AIWSKey)
		{
			if(AIWSKey.StartsWith("{%URL.DOC."))
			{
				string lPrefix = string.Intern(StringDecoder.Decrypt("", 507980344));
				if(AIWSKey.EndsWith(lPrefix))
				{
					// Drops the ten-character prefix, then the last two characters, and parses
					// what remains.
					AIWSKey = AIWSKey.Substring(10);  
					AIWSKey = AIWSKey.Substring(0, AIWSKey.Length -2);
					return GetServerDoc(int.Parse(AIWSKey));
				}
			}
			// Keys shorter than nine characters make Substring throw ArgumentOutOfRangeException,
			// and int.Parse throws FormatException if the trimmed rest is not an integer.
			AIWSKey = AIWSKey.Substring(2, 7).TrimStart(string.Intern(StringDecoder.Decrypt("", 1116531389)).ToCharArray());
			return GetServerDoc(int.Parse(AIWSKey));
		}

		/// <summary>
		/// On a miss the folder is created with no parent; the overloads that take a parent ID get
		/// this parentless instance back if it was cached first.
		/// </summary>
		public static ServerFolder GetServerFolder(int AID)
		{
			ServerFolder result = null;
			if((result = (ServerFolder)FFolderCache[AID]) == null)
			{
				result = new ServerFolder(null, null, AID);
				FFolderCache[AID] = result;
			}
			return result;
		}

		/// <summary>
		/// A ParentFolderID of -1 marks a root. Otherwise the parent comes from
		/// GetServerFolder(int), which links no grandparent, so only one parent level is attached
		/// unless the parent was cached earlier.
		/// </summary>
		public static ServerFolder GetServerFolder(IWSLogic.ProjectTreeDS.FolderRow ARow)
		{
			ServerFolder result = null;
			if((result = (ServerFolder)FFolderCache[ARow.FolderID]) == null)
			{
				result = ARow.ParentFolderID != -1?new ServerFolder(null, GetServerFolder(ARow.ParentFolderID), ARow.FolderID):new ServerFolder(null, null, ARow.FolderID);
				FFolderCache[ARow.FolderID] = result;
			}
			return result;
		}

		/// <summary>
		/// Same as the row overload, with -1 meaning no parent.
		/// </summary>
		public static ServerFolder GetServerFolder(int AID, int AParentID)
		{
			ServerFolder result = null;
			if((result = (ServerFolder)FFolderCache[AID]) == null)
			{
				result = AParentID != -1?new ServerFolder(null, GetServerFolder(AParentID), AID):new ServerFolder(null, null, AID);
				FFolderCache[AID] = result;
			}
			return result;
		}

		/// <summary>
		/// A null reply is stored too, but the lookup treats null as a miss, so the service is
		/// asked again next time.
		/// </summary>
		public static LanguageInfo GetLanguage(int AID)
		{
			LanguageInfo result = null;
			if((result = (LanguageInfo)FLanguageCache[AID]) == null)
			{
				result = serviceClient.GetLanguage(AID);
				FLanguageCache[AID] = result;
			}
			return result;
		}

		/// <summary>
		/// Swaps in fresh dictionaries and clears the two static collections on ServerProject, so
		/// every later lookup rebuilds its objects.
		/// </summary>
		public static void ClearCaches()
		{
			FFolderCache = new HybridDictionary();
			FDocCache = new HybridDictionary();
			FDocItemCache = new HybridDictionary();
			FProjCache = new HybridDictionary();
			FLanguageCache = new HybridDictionary();
			ServerProject.FProjectTree.Clear();
			ServerProject.FDocumentList.Clear();
		}

		/// <summary>
		/// File, folder and project names allow spaces; only IsValidShortProjectName passes false
		/// to the stricter check.
		/// </summary>
		public static bool IsValidFileName(string AName)
		{
			return IsValidName(AName, true);
		}

		public static bool IsValidFolderName(string AName)
		{
			return IsValidName(AName, true);
		}

		public static bool IsValidProjectName(string AName)
		{
			return IsValidName(AName, true);
		}

		public static bool IsValidShortProjectName(string AName)
		{
			return IsValidName(AName, false);
		}

		/// <summary>
		/// A name fails if it holds any character from the first decoded set or any control
		/// character below code 32 (tab is 9, newline is 10). When spaces are not allowed, it also
		/// fails on any character from the second set. A null name throws NullReferenceException.
		/// </summary>
		public static bool IsValidName(string AName, bool ASpacesAllowed)
		{
			if(AName.IndexOfAny((string.Intern(StringDecoder.Decrypt("", 325762187))).ToCharArray()) != -1)
				return false;
			
			for(int i = 0; i < AName.Length; ++i)
			{
				char C = AName[i];
				if(C < 32)
					return false;
			}
			if(!ASpacesAllowed)
				if(AName.IndexOfAny((string.Intern(StringDecoder.Decrypt("", 1950311360))).ToCharArray()) != -1)
					return false;

			return true;
		}

		public static DeployStatus GetDeployStatus(int AInstance)
		{
			return serviceClient.GetDeployStatus(AInstance);
		}

		public static TestDeployStatus GetTestDeployStatus(int AStatusID)
		{
			return serviceClient.GetTestStatus(AStatusID);
		}

		public static void CancelDeploy(int AInstance)
		{
			serviceClient.CancelDeploy(AInstance);
		}

		public static void CancelTestDeploy(int AInstance)
		{
			serviceClient.CancelTest(AInstance);
		}

		public static string GetServerVersion()
		{
			return serviceClient.GetVersionString();
		}

		/// <summary>
		/// Saves first, then drops the cached entry so the next GetLanguage reads the stored
		/// language.
		/// </summary>
		public static void SetLanguage(LanguageInfo ALang)
		{
			serviceClient.SaveLanguage(ALang);
			FLanguageCache.Remove(ALang.ID);
		}

		/// <summary>
		/// Both events are raised with a null sender and EventArgs.Empty; with no subscribers,
		/// raising does nothing.
		/// </summary>
		public static event EventHandler BeginCallWebservice;
		public static event EventHandler EndCallWebservice;

		internal static void RaiseBeginCallWebservice()
		{
			if(BeginCallWebservice != null)
				BeginCallWebservice(null, EventArgs.Empty);
		}

		internal static void RaiseEndCallWebservice()
		{
			if(EndCallWebservice != null)
				EndCallWebservice(null, EventArgs.Empty);
		}

		public static RegistrationInfo GetRegistrationInfo()
		{
			return serviceClient.GetRegistration();
		}

		#region Login

		/// <summary>
		/// currentUser is overwritten even when the login fails, so a failed login also clears the
		/// previous user; returns -1 when the service gives no user.
		/// </summary>
		public int Login(string AUsername, string APassword)
		{
			currentUser = serviceClient.Login(AUsername, APassword);
			if(currentUser == null)
				return -1;
			else
				return currentUser.ID;
		}

		/// <summary>
		/// Never throws: the outer catch swallows everything, and the inner finally resets the
		/// counters even if clearing caches or resetting the service state fails.
		/// </summary>
		public static void LogOff()
		{
			try
			{
				try
				{
					ClearCaches();
					currentUser = null;
					if(serviceClient != null)
						serviceClient.ResetLoadedState();
				}
				finally
				{
					Compressed = 0;
					Uncompressed = 0;
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Returns 1 for a repository admin, else 0, including when nobody is logged in.
		/// </summary>
		public static int GetIsDBAdmin()
		{
			if(currentUser != null)
			{
                if(currentUser.IsRepositoryAdmin)
                    return 1;
            }
            return 0;
		}

		public static string GetUserName()
		{
			if(currentUser != null)
                return currentUser.Username;
            return "";
		}

		/// <summary>
		/// False when no user is logged in, otherwise the inverse of CannotChangePassword.
		/// </summary>
		public static bool GetCanChangeUserInfo()
		{
			if(currentUser != null)
                return !currentUser.CannotChangePassword;
            return false;
		}
		#endregion

		/// <summary>
		/// This method and UseFileCache always return true.
		/// </summary>
		public static bool IsLowSpeed()
		{
			return true;
		}

		public static bool UseFileCache()
		{
			return true;
		}

		#region Projects

		public IWSStringDictionary GetProjectList()
		{
			return GetProjectList(3);
		}
		/// <summary>
		/// Takes column 0 as key and column 1 as value from every row of every table in the
		/// returned DataSet; the other list methods below do the same.
		/// </summary>
		public IWSStringDictionary GetProjectList(int AFilter)
		{
			IWSStringDictionary result = new IWSStringDictionary();
			foreach(DataTable dt in serviceClient.GetProjectList(AFilter).Tables)
				foreach(DataRow dr in dt.Rows)
					result.Add(dr[0].ToString(), dr[1].ToString());
			return result;
		}

		public IWSStringDictionary GetProjectList(int AFilter, int AUserID)
		{
			IWSStringDictionary result = new IWSStringDictionary();
			foreach(DataTable dt in serviceClient.BuildIdNameKey(AFilter, AUserID).Tables)
				foreach(DataRow dr in dt.Rows)
					result.Add(dr[0].ToString(), dr[1].ToString());
			return result;
		}

		public IWSStringDictionary GetTemplateList(int AProjectID)
		{
			IWSStringDictionary result = new IWSStringDictionary();
			foreach(DataTable dt in serviceClient.EnumTemplates(AProjectID).Tables)
				foreach(DataRow dr in dt.Rows)
					result.Add(dr[0].ToString(), dr[1].ToString());
			return result;
		}

		public IWSStringDictionary GetDeveloperList()
		{
			IWSStringDictionary result = new IWSStringDictionary();
			foreach(DataTable dt in serviceClient.GetDeveloperList().Tables)
				foreach(DataRow dr in dt.Rows)
					result.Add(dr[0].ToString(), dr[1].ToString());
			return result;
		}

		#endregion

		#region WebService delegation

		/// <summary>
		/// Each construction replaces the shared client and FThis for all static callers; the
		/// connection string is set before any other use.
		/// </summary>
		public ServerLogic(string AConfig)
		{
			FThis = this;
			serviceClient = new DocumentDatabase();
			serviceClient.SetConnectionString(AConfig);
		}
		public static ServerProject GetProject(int AProjectID)
		{
			return ServerLogic.GetServerProject(AProjectID);
		}

		/// <summary>
		/// Resolves the name through the filter-3 project list; -1 from GetIDByValue means no match
		/// and returns null.
		/// </summary>
		public static ServerProject GetProject(string AProjectName)
		{
			IWSStringDictionary lProjectList = FThis.GetProjectList(3);
			int i = lProjectList.GetIDByValue(AProjectName);
			if(i == -1)
				return null;
			else
				return ServerLogic.GetProject(i);
		}

		public static void RemoveProject(int AProjectID)
		{
			serviceClient.DeleteProject(AProjectID);
		}
		/// <summary>
		/// The new project is built from the returned ID and root folder ID and is not put in
		/// FProjCache, so a later GetServerProject for that ID builds its own instance.
		/// </summary>
		public static ServerProject CreateProject(string AName, string AShortName, int ADefaultLanguage)
		{
			ProjectInfo lInfo = serviceClient.CreateProject(AName, AShortName, ADefaultLanguage);
			return new ServerProject(lInfo.ID, lInfo.RootFolderID);
		}

		public static bool ProjectExists(string AName)
		{
			return serviceClient.ProjectExists(AName);
		}

		public static bool ShortProjectExists(string AName)
		{
			return serviceClient.ShortProjectExists(AName);
		}

		public static IWSStringDictionary GetLanguageList()
		{
			IWSStringDictionary result = new IWSStringDictionary();
			foreach(DataTable dt in serviceClient.GetLanguageList().Tables)
				foreach(DataRow dr in dt.Rows)
					result.Add(dr[0].ToString(), dr[1].ToString());
			return result;
		}

		#endregion

	}
}
