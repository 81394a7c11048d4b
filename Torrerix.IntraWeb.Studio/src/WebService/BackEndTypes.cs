/*
 * Declares the data records that the web service back end passes around for projects, folders,
 * documents, document items, languages, deployment targets, developers, users, registration limits
 * and deployment progress, and a family of exceptions. The records are classes with public fields
 * and empty constructors, all marked serializable except InternalDeployStatus, which pairs a
 * DeployStatus with ArrayLists. Every exception derives from IWSBackEndException and passes it a
 * type label with its message. That base class folds the label and the message into one text and
 * adds the stack trace when Message is read.
 */
using System;

namespace Torrerix.IntraWeb.Studio.WebService {
	[System.Serializable()]
	public class ProjectInfo {
		
		public  int ID;
		
		public  string ShortName;
	
		public  string Name;
	
		public  int RootFolderID;
	
		public  int DefaultLanguage;
	
		public  bool IsMultiLanguage;
		
		public ProjectInfo() {
		}
	}

	[System.Serializable()]
	public class FolderInfo {
	
		public  int ID;
	
		public  string Name;
	
		/// <summary>
		/// SessionDataProvider keys its folder name cache on this value joined with the lower-cased
		/// Name, so a folder is looked up by parent and name regardless of letter case.
		/// </summary>
		public  int ParentFolderID;
	
		public  bool HasSubFolders;
	
		public  bool IsHidden;
	
		public  string Title;
	
		public  int DefaultTemplate;
	
		public  int Index;
	
		public  bool OrderSubfoldersByName;
	
		public  bool OrderFilesByName;
	
		public  bool DeployAsRSS;
	
		public  string RSSDescription;
	
		public  int RSSNumberOfDocs;
		
		public FolderInfo() {
		}
	}	

	[System.Serializable()]
	public class DocInfo {
	
		public  int ID;
	
		public  string Name;
	
		/// <summary>
		/// Joined with the upper-cased Name, this value forms the key of SessionDataProvider's
		/// document name cache.
		/// </summary>
		public  int ParentFolderID;
	
		public  DocumentType DocumentType;
	
		public  int DefaultDocItemID;
	
		public  string ShortDescription;
	
		public  bool IsHidden;
	
		public  int Template;
	
		public  int ProjectID;
	
		public  int Index;
	
		public  bool ShouldBeDeployed;
	
		public  bool IncludeInRSSFeed;
	
		public  string UniqueRef;
		
		public DocInfo() {
		}
	}

	[System.Serializable()]
	public class DocItemInfo {
	
		public  int ID;
	
		/// <summary>
		/// Together with Language, this keys SessionDataProvider's per-language item cache, which
		/// keeps one item per document and language pair; a later row with the same pair replaces
		/// an earlier one.
		/// </summary>
		public  int Doc_ID;
	
		public  string Title;
	
		public  int Size;
	
		public  System.DateTime Modified;
	
		public  System.DateTime Created;
	
		public  int Language;
	
		public  bool InSync;
	
		public  string LockedBy;
	
		public  string ShortDescription;
		
		public DocItemInfo() {
		}
	}

	[System.Serializable()]
	public class LanguageInfo {
		
		public  int ID;
		
		public  string EnglishName;
	
		public  string NationalName;
	
		public  string ISOCode;
		
		public LanguageInfo() {
		}
	}
	
	[System.Serializable()]
	public class DeployInfo {
		
		public  int ID;
		
		public  string Name;
	
		public  int ProjectID;
		
		public  bool Default;
	
		public  DeployOutputType OutputType;
		
		public  string StartUrl;
		
		public DeployInfo() {
		}
	}

	/// <summary>
	/// Adds only a Location to the shared deployment fields, while FTP targets use DeployFTPInfo,
	/// so code holding a DeployInfo must test the runtime type to reach either set of fields.
	/// </summary>
	[System.Serializable()]
	public class DeployLocalInfo : DeployInfo {
		public  string Location;
		
		public DeployLocalInfo() {
		}
	}
	
	[System.Serializable()]
	public class DeployFTPInfo : DeployInfo {
		
		public  string Host;
	
		public  int Port;
	
		public  string Username;
	
		public  string Password;
	
		public  string RemoteRoot;
	
		public  bool Passive;
		
		public DeployFTPInfo() {
		}
	}
	
	[System.Serializable()]
	public class DeveloperInfo {
		
		public  int ID;
		
		public  string Username;
	
		public  string Password;
	
		public  string Name;
		
		public  string Email;
		
		public  string Description;
		
		public  bool IsRepositoryAdmin;
		
		public  bool CannotChangePassword;
		
		public  int[] UserOfProjects;
		
		public  int[] ManagerOfProjects;
		
		public DeveloperInfo() {
		}
	}
	
	[System.Serializable()]
	public class UserInfo {
		
		public  int ID;
		
		public  string Username;
		
		public  bool IsRepositoryAdmin;
		
		public  bool CannotChangePassword;
		
		public UserInfo() {
		}
	}
	
	[System.Serializable()]
	public class RegistrationInfo {
		
		public  string Name_Company;
	
		public  string Name_Developer;
	
		public  string Edition;
	
		public  int MaxWebsiteCount;
	
		public  int MaxDocCount;
	
		public  int MaxLanguageCount;
	
		public  int MaxUserCount;
	
		public  int DaysUntilExpired;
	
		public  string LicenseMessage;
	
		public  System.DateTime UpgradesUntil;
	
		public  string SerialNo;
		
		public  string Email_Developer;
		
		public RegistrationInfo() {
		}
	}

	[System.Serializable()]
	public class DeployStatus {
		
		public  string CurrentFolder;
		
		public  string CurrentFile;
	
		public  int Progress;
	
		public  int ProgressMax;
	
		public  bool Cancel;
	
		public  String[] Errors;
	
		public  String[] DeployedFiles;
	
		public  DeployStages CurrentStage;
	
		public  DeployResult Result;
		
		public DeployStatus() {
		}
	}
	
	/// <summary>
	/// Unlike the records around it, this class is not marked serializable. It keeps ArrayLists
	/// that can grow during work, next to a DeployStatus whose Errors and DeployedFiles are
	/// fixed-size String arrays.
	/// </summary>
	public class InternalDeployStatus {
		public  DeployStatus DeployStatus;
		
		public  System.Collections.ArrayList DeployedFiles;
	
		public  System.Collections.ArrayList DeployedErrors;
		
		public InternalDeployStatus() {
		}
	}

	[System.Serializable()]
	public class AsyncActionStatus {
		public int Status;
	
		public int Project;
		
		public AsyncActionStatus() {
		}
	}

	[System.Serializable()]
	public class TestDeployStatus {
		/// <summary>
		/// Returns the object's hash code, which this class does not override, so the value follows
		/// the instance rather than its contents. A copy made by serialization gets its own value,
		/// and two live instances may share one.
		/// </summary>
		public int ID {
			get {
				return this.GetHashCode();
			}
		}
		
		/// <summary>
		/// Created along with the object, so Listing is never null on a new instance and can be
		/// appended to at once.
		/// </summary>
		public  System.Collections.Specialized.StringCollection Listing = new System.Collections.Specialized.StringCollection();
		
		public  bool Cancel;
		
		public  string Error;
		
		public  TestDeployStages CurrentStage;
		
		public  DeployResult Result;
		
		public TestDeployStatus() {
		}
	}

	/// <summary>
	/// The constructor builds the base message by joining, in this order, a decoded prefix, the
	/// type label, a decoded separator, the message and a decoded suffix.
	/// </summary>
	public class IWSBackEndException : System.Exception {
		
		public IWSBackEndException(String AType, String AMessage) : base(string.Intern(StringDecoder.Decrypt("\u0010", 1178974285)) 
						+ (AType 
						+ (string.Intern(StringDecoder.Decrypt("\u0006", 362366306)) 
						+ (AMessage + string.Intern(StringDecoder.Decrypt("", 878166685)))))){
		}

		/// <summary>
		/// Before the exception is thrown, StackTrace is null and this returns the built message
		/// alone. After a throw, the text ends with the trace, which any caller showing Message
		/// also displays.
		/// </summary>
		public override string Message {
			get {
				return (base.Message + base.StackTrace);
			}
		}
	}
	
	public class InvalidNameException : IWSBackEndException {
		
		/// <summary>
		/// Each subclass supplies only its own type label to the base constructor; some labels are
		/// class names written out, others come from StringDecoder.
		/// </summary>
		public InvalidNameException(String AMessage) : base(string.Intern(StringDecoder.Decrypt("\u0012", 1219253461)), AMessage){
		}
	}
	
	public class NotAllowedException : IWSBackEndException {
		
		public NotAllowedException(String AMessage) : base(string.Intern(StringDecoder.Decrypt("\u0018", 178308543)), AMessage){
		}
	}
	
	public class NotLoggedInException : IWSBackEndException {
		
		public NotLoggedInException(String AMessage) : base(string.Intern(StringDecoder.Decrypt("\u001C", 242207767)), AMessage){
		}
	}
	
	public class DBConnectionException : IWSBackEndException {
		
		public DBConnectionException(String AMessage) : base(string.Intern(StringDecoder.Decrypt("\u0012", 1723274131)), AMessage){
		}
	}
	
	public class LicenseException : IWSBackEndException {
		
		public LicenseException(String AMessage) : base(string.Intern(StringDecoder.Decrypt("\u001B", 185427435)), AMessage){
		}
	}
	
	public class FatalLicenseException : IWSBackEndException {
		
		public FatalLicenseException(String AMessage) : base("FatalLicenseException", AMessage){
		}
	}
	
	public class ActionNotPossibleOnLockedFileException : IWSBackEndException {
		
		public ActionNotPossibleOnLockedFileException(String AMessage) : base(string.Intern(StringDecoder.Decrypt("\u001B", 1768374091)), AMessage){
		}
	}
	
	public class ActionNotPossibleOnReferencedDocException : IWSBackEndException {
		
		public ActionNotPossibleOnReferencedDocException(String AMessage) : base("ActionNotPossibleOnReferencedDocException", AMessage){
		}
	}
	
	public class ActionRequiresLockException : IWSBackEndException {
		
		public ActionRequiresLockException(String AMessage) : base(string.Intern(StringDecoder.Decrypt("\u0011", 823105594)), AMessage){
		}
	}
	
	public class InvalidNewPasswordException : IWSBackEndException {
		
		public InvalidNewPasswordException(String AMessage) : base(string.Intern(StringDecoder.Decrypt("\u0001", 775307657)), AMessage){
		}
	}
	
	public class IWSLogoNotFoundException : IWSBackEndException {
		
		public IWSLogoNotFoundException(String AMessage) : base(string.Intern(StringDecoder.Decrypt("\u0015", 282340159)), AMessage){
		}
	}
	
	public class ObjectAlreadyExistsException : IWSBackEndException {
		
		public ObjectAlreadyExistsException(String AMessage) : base("ObjectAlreadyExistsException", AMessage){
		}
	}
	
	public class InvalidItemException : IWSBackEndException {
		
		public InvalidItemException(String AMessage) : base("InvalidItemException", AMessage){
		}
	}
	
	public class IllegalParamsException : IWSBackEndException {
		
		public IllegalParamsException(String AMessage) : base("IllegalParamsException", AMessage){
		}
	}
}
