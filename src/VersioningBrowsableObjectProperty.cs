/*
 * Adapters that return a value captured when they are created, for the versioning browse columns.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Copies CacheStatusIcon at construction and returns that copy on every read.
	/// </summary>
	internal class CacheStatusIconPropertyAdapter : VersioningBrowsableObjectPropertyAdapter
	{
		private readonly object m_CacheStatus;

		internal CacheStatusIconPropertyAdapter(ITcGatewayBrowsableDataset tcGatewayBrowsableObject, string name) : base(name)
		{
			m_CacheStatus = tcGatewayBrowsableObject.CacheStatusIcon;
		}

		protected override object GetPropertyValue()
		{
			return m_CacheStatus;
		}
	}

	/// <summary>
	/// Copies ItemRevisionStatusIcon at construction and returns that copy on every read.
	/// </summary>
	internal class ItemRevisionStatusIconPropertyAdapter : VersioningBrowsableObjectPropertyAdapter
	{
		private readonly object m_RevisionStatus;

		internal ItemRevisionStatusIconPropertyAdapter(ITcGatewayBrowsableDataset tcGatewayBrowsableObject, string name) : base(name)
		{
			m_RevisionStatus = tcGatewayBrowsableObject.ItemRevisionStatusIcon;
		}

		protected override object GetPropertyValue()
		{
			return m_RevisionStatus;
		}
	}

	/// <summary>
	/// name is the property key given to the base class; value is the text returned on every read.
	/// </summary>
	internal class StringPropertyAdapter : VersioningBrowsableObjectPropertyAdapter
	{
		public string VersioningBrowsableObjectName
		{
			get;
			private set;
		}

		internal StringPropertyAdapter(string name, string value) : base(name)
		{
			VersioningBrowsableObjectName = value;
		}

		protected override object GetPropertyValue()
		{
			return VersioningBrowsableObjectName;
		}
	}
}
