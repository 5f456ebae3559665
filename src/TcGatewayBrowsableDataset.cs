/*
 * Wraps one versioned Teamcenter dataset revision as a browsable row that shows its name, its
 * dataset and revision check-in states, and how its local cache copy compares with Teamcenter. The
 * constructor computes every status and icon once, from the passed object, the cache folder on
 * disk, and whichever project or user library is open. Grids reach the four columns through
 * GetService, which hands back this object as the property container. The container then builds
 * one adapter per column on first lookup. Helper services are created lazily on first use, so each
 * one can be injected through its field before that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UserProjectManagement.BL.GlobalLibrary;

namespace Siemens.Automation.TcGateway.Ui
{
	[InternalUse]
	public class TcGatewayBrowsableDataset : ITcGatewayBrowsableDataset, ITcGatewayBrowsable, IBrowsable, ICloneable, IServiceProvider, IPropertyContainer
	{
		/// <summary>
		/// Column names in display order, built on first read; they match the keys of
		/// m_PropertyAdapters.
		/// </summary>
		private IList<string> m_PropertyNames;

		/// <summary>
		/// Adapters built on first indexer lookup; each copies its value when created, so later
		/// setter calls are not reflected in them.
		/// </summary>
		private IDictionary<string, IPropertyAdapter> m_PropertyAdapters;

		/// <summary>
		/// Shared by both icon lookups; whichever runs first creates it.
		/// </summary>
		private ITcGatewayIconHelper m_IconHelper;

		private const string m_BasicsAssemblyName = "Siemens.Automation.Basics";

		private const string m_BasicsBaseName = "Siemens.Automation.Basics.Icons";

		private IWorkingContext m_WorkingContext;

		private ITcGatewayCommonUtils m_TcGatewayCommonUtils;

		private IVersionInfoManager m_VersionInfoManager;

		private IGatewayTcCacheManager m_TcCacheManager;

		private IServiceProviderHelperWrapper m_ServiceProviderHelperWrapper;

		private IGlobalLibraryManagerAccessWrapper m_GlobalLibraryManagerAccessWrapper;

		private IGlobalLibraryManagerAccessWrapper GlobalLibraryManagerAccessWrapper => m_GlobalLibraryManagerAccessWrapper ?? (m_GlobalLibraryManagerAccessWrapper = new GlobalLibraryManagerAccessWrapper());

		private IServiceProviderHelperWrapper ServiceProviderHelperWrapper => m_ServiceProviderHelperWrapper ?? (m_ServiceProviderHelperWrapper = new ServiceProviderHelperWrapper());

		private IVersionInfoManager VersionInfoManager => m_VersionInfoManager ?? (m_VersionInfoManager = new VersionInfoManager());

		private ITcGatewayCommonUtils CommonUtils
		{
			get
			{
				return m_TcGatewayCommonUtils ?? (m_TcGatewayCommonUtils = new TcGatewayCommonUtils());
			}
		}

		/// <summary>
		/// Depends on m_WorkingContext, so it must not be touched before the constructor has stored
		/// the context.
		/// </summary>
		private IGatewayTcCacheManager TcCacheManager => m_TcCacheManager ?? (m_TcCacheManager = new TcGatewayCacheManager(m_WorkingContext));

		public bool IsLink
		{
			get;
			private set;
		}

		public bool IsDeleted
		{
			get;
			private set;
		}

		public IBrowsableTypeInfo GetBrowsableType()
		{
			return new TcGatewayBrowsableObjectTypeInfo(typeof(TcGatewayBrowsableDataset));
		}

		public TcGatewayBrowsableDataset(IWorkingContext workingContext, ITcGatewayObject tcGatewayObject, TeamcenterStatus datasetStatus, TeamcenterStatus revisionStatus)
		{
			if (tcGatewayObject == null)
			{
				throw new ArgumentNullException("tcGatewayObject");
			}
			// Stored before the cache status is computed, because TcCacheManager and the project
			// lookups read this field.
			m_WorkingContext = workingContext;
			TcGatewayObject = tcGatewayObject;
			DatasetStatus = datasetStatus;
			ItemRevisionStatus = revisionStatus;
			CacheStatus = GetTcCacheStataus(tcGatewayObject);
			CacheStatusIcon = GetTcCacheStatusIcon(CacheStatus);
			DatasetStatusIcon = GetTeamcenterStatusIcon(DatasetStatus);
			ItemRevisionStatusIcon = GetTeamcenterStatusIcon(ItemRevisionStatus);
			// The row's display text is the revision id, not the dataset name.
			DisplayName = tcGatewayObject.RevisionId;
		}

		public bool SupportsMultiRelationQuery
		{
			get;
			private set;
		}

		public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			return null;
		}

		public object Clone()
		{
			throw new NotSupportedException();
		}

		public ITcGatewayObject TcGatewayObject
		{
			get;
			private set;
		}

		public BrowsableCollection Children
		{
			get;
			set;
		}

		public string DisplayName
		{
			get;
			set;
		}

		public object DatasetStatusIcon
		{
			get;
			set;
		}

		public TeamcenterStatus DatasetStatus
		{
			get;
			set;
		}

		public object CacheStatusIcon
		{
			get;
			set;
		}

		public TcDatasetCacheStatus CacheStatus
		{
			get;
			set;
		}

		public object ItemRevisionStatusIcon
		{
			get;
			set;
		}

		public TeamcenterStatus ItemRevisionStatus
		{
			get;
			set;
		}

		/// <summary>
		/// Only IPropertyContainer is served; any other type gets null, so callers must treat null
		/// as "not supported".
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IPropertyContainer))
			{
				return this;
			}
			return null;
		}

		IPropertyAdapter IPropertyContainer.this[string name]
		{
			get
			{
				// A null name or an unknown key both yield null instead of throwing.
				IPropertyAdapter result = null;
				if (name != null)
				{
					if (m_PropertyAdapters == null)
					{
						m_PropertyAdapters = new Dictionary<string, IPropertyAdapter>();
						m_PropertyAdapters["Name"] = new NameProperyAdapter(this, "Name");
						m_PropertyAdapters["DatasetStatus"] = new DatasetStatusIconProperyAdapter(this, "DatasetStatus");
						m_PropertyAdapters["Cache"] = new CacheStatusIconPropertyAdapter(this, "Cache");
						m_PropertyAdapters["ItemRevisionStatus"] = new ItemRevisionStatusIconPropertyAdapter(this, "ItemRevisionStatus");
					}
					// Keys are matched case-sensitively with the default string comparer, so
					// "cache" finds nothing.
					m_PropertyAdapters.TryGetValue(name, out result);
				}
				return result;
			}
		}

		IList<string> IPropertyContainer.Properties
		{
			get
			{
				if (m_PropertyNames == null)
				{
					m_PropertyNames = new List<string>();
					m_PropertyNames.Add("Name");
					m_PropertyNames.Add("DatasetStatus");
					m_PropertyNames.Add("Cache");
					m_PropertyNames.Add("ItemRevisionStatus");
				}
				return m_PropertyNames;
			}
		}

		event EventHandler IPropertyContainer.ObjectChanged
		{
			add
			{
				throw new NotSupportedException();
			}
			remove
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// CheckIn, UserCheckOut and UserCheckOutLocked get bitmaps from this assembly's own
		/// resources; Unknown and any other value give no icon.
		/// </summary>
		private object GetTeamcenterStatusIcon(TeamcenterStatus status)
		{
			if (m_IconHelper == null)
			{
				m_IconHelper = new TcGatewayIconHelper();
			}
			switch (status)
			{
			case TeamcenterStatus.CheckIn:
				return m_IconHelper.GetImageBitmap("ICO_PE_TeamC_Released", "Siemens.Automation.TcGateway.Ui.TcGatewayUiResources", "Siemens.Automation.TcGateway.Ui");
			case TeamcenterStatus.UserCheckOut:
				return m_IconHelper.GetImageBitmap("ICO_PE_TeamC_Checkedout", "Siemens.Automation.TcGateway.Ui.TcGatewayUiResources", "Siemens.Automation.TcGateway.Ui");
			case TeamcenterStatus.Unknown:
				return null;
			case TeamcenterStatus.UserCheckOutLocked:
				return m_IconHelper.GetImageBitmap("ICO_PE_TeamC_CheckedoutLocked", "Siemens.Automation.TcGateway.Ui.TcGatewayUiResources", "Siemens.Automation.TcGateway.Ui");
			default:
				return null;
			}
		}

		/// <summary>
		/// A dataset counts as cached only when both &lt;cache&gt;/&lt;Name&gt; and
		/// &lt;cache&gt;/VersionInfo.xml exist; otherwise it is NotInCache. Local modification is
		/// checked before staleness and wins over it. For example, a cached copy that was edited
		/// and is also behind Teamcenter reports LocallyModified, not Stale.
		/// </summary>
		private TcDatasetCacheStatus GetTcCacheStataus(ITcGatewayObject tcGatewayObject)
		{
			string tcCacheFullPathForVersionedObject = TcCacheManager.GetTcCacheFullPathForVersionedObject(tcGatewayObject);
			string text = Path.Combine(tcCacheFullPathForVersionedObject, "VersionInfo.xml");
			if (Directory.Exists(Path.Combine(tcCacheFullPathForVersionedObject, tcGatewayObject.Name)) && File.Exists(text))
			{
				if (IsLocallyModified(tcGatewayObject, text))
				{
					return TcDatasetCacheStatus.LocallyModified;
				}
				if (TcCacheManager.IsCacheDatasetVersionStale(tcGatewayObject, text))
				{
					return TcDatasetCacheStatus.Stale;
				}
				return TcDatasetCacheStatus.UpToDate;
			}
			return TcDatasetCacheStatus.NotInCache;
		}

		/// <summary>
		/// Tries three sources in turn and stops at the first true one: the IsModified flag
		/// recorded in VersionInfo.xml, then the in-memory state of the open library, or else of
		/// the open project. A null flag value counts as false.
		/// </summary>
		private bool IsLocallyModified(ITcGatewayObject tcGatewayObject, string versionInfoFile)
		{
			if (Convert.ToBoolean(VersionInfoManager.ReadFromElement(versionInfoFile, "IsModified")))
			{
				return true;
			}
			if (tcGatewayObject.Type == VersionedObjectType.LibraryData)
			{
				if (IsLibraryPersistanceModified(tcGatewayObject))
				{
					return true;
				}
			}
			else if (IsProjectPersistanceModifed(tcGatewayObject))
			{
				return true;
			}
			return false;
		}

		private bool IsProjectPersistanceModifed(ITcGatewayObject tcGatewayObject)
		{
			// Looked up through the platform service container by name; the working context must
			// implement IPlatformServiceContainer.
			ICorePersistence currentProject = ((m_WorkingContext as IPlatformServiceContainer).GetService("Siemens.Automation.CommonServices.ProjectManager") as IProjectManager).CurrentProject;
			if (currentProject == null)
			{
				return false;
			}
			// Only the open project that lives inside this dataset's cache folder is relevant; any
			// other open project says nothing about this dataset.
			if (CheckIfCurrentProjectIsDiffernt(currentProject, tcGatewayObject))
			{
				return false;
			}
			if (currentProject.IsModified)
			{
				return true;
			}
			return false;
		}

		private bool CheckIfCurrentProjectIsDiffernt(ICorePersistence currentProject, ITcGatewayObject tcGatewayObject)
		{
			string projectPath = currentProject.ProjectPath;
			// Expected project path is <cache>/<Name>/System/PEData; for cache C:\c and name P
			// that is C:\c\P\System\PEData. Equals is an exact ordinal comparison, so differing
			// case or trailing separators count as a different project.
			string text = Path.Combine(TcCacheManager.GetTcCacheFullPathForVersionedObject(tcGatewayObject), tcGatewayObject.Name, "System", "PEData");
			return !projectPath.Equals(text);
		}

		/// <summary>
		/// Scans open user libraries for one whose ProjectPath equals &lt;cache&gt;/&lt;Name&gt;
		/// and whose IsModified property is true. Libraries that expose neither property are
		/// skipped.
		/// </summary>
		private bool IsLibraryPersistanceModified(ITcGatewayObject tcGatewayObject)
		{
			IEnumerable<IGlobalLibrary> openedGlobalUserLibraries = GetOpenedGlobalUserLibraries();
			string text = Path.Combine(TcCacheManager.GetTcCacheFullPathForVersionedObject(tcGatewayObject), tcGatewayObject.Name);
			foreach (IGlobalLibrary item in openedGlobalUserLibraries)
			{
				IPropertyContainer propertyContainer = ServiceProviderHelperWrapper.AccessService<IPropertyContainer>(item.EnvironmentRootObject);
				IPropertyAdapter propertyAdapter = propertyContainer["Siemens.Automation.CommonServices.ProjectManagement.IProject.ProjectPath"];
				IPropertyAdapter propertyAdapter2 = propertyContainer["Siemens.Automation.CommonServices.ProjectManagement.IProject.IsModified"];
				// Both adapters must exist; the path value is compared with the value's own Equals
				// against the expected string.
				if (propertyAdapter != null && propertyAdapter2 != null && propertyAdapter.PropertyValue.Equals(text) && Convert.ToBoolean(propertyAdapter2.PropertyValue))
				{
					return true;
				}
			}
			return false;
		}

		private IEnumerable<IGlobalLibrary> GetOpenedGlobalUserLibraries()
		{
			// Filtered lazily, so the library list is read while IsLibraryPersistanceModified
			// iterates it.
			return this.GlobalLibraryManagerAccessWrapper.LoadFromWorkingContext(m_WorkingContext).AvailableLibraries.Where(IsUserLibraryOpened);
		}

		private static bool IsUserLibraryOpened(IGlobalLibrary userLib)
		{
			return userLib.LibraryType == GlobalLibraryType.UserLibrary && userLib.IsOpened;
		}

		/// <summary>
		/// Stale, LocallyModified and UpToDate map to comparison icons from the Basics icon
		/// resources; NotInCache and unknown values show no icon.
		/// </summary>
		private object GetTcCacheStatusIcon(TcDatasetCacheStatus status)
		{
			if (m_IconHelper == null)
			{
				m_IconHelper = new TcGatewayIconHelper();
			}
			switch (status)
			{
			case TcDatasetCacheStatus.Stale:
				return m_IconHelper.GetImageBitmap("ICO_PE_CompareOffOnly1", "Siemens.Automation.Basics.Icons", "Siemens.Automation.Basics");
			case TcDatasetCacheStatus.LocallyModified:
				return m_IconHelper.GetImageBitmap("ICO_PE_CompareOffOnly2", "Siemens.Automation.Basics.Icons", "Siemens.Automation.Basics");
			case TcDatasetCacheStatus.UpToDate:
				return m_IconHelper.GetImageBitmap("ICO_PE_CompareOffEqual", "Siemens.Automation.Basics.Icons", "Siemens.Automation.Basics");
			case TcDatasetCacheStatus.NotInCache:
				return null;
			default:
				return null;
			}
		}
	}
}
