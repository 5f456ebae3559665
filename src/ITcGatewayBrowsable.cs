using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.TcGateway.Basic;
namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Represents a browsable Teamcenter gateway object.
	/// </summary>
	public interface ITcGatewayBrowsable : IBrowsable,ICloneable
	{
		/// <summary>
		/// Gets the gateway object represented by this browsable.
		/// </summary>
        ITcGatewayObject TcGatewayObject
		{
			// This is read-only, so a browsable is tied to one gateway object for its whole
			// lifetime.
			get;
		}

		/// <summary>
		/// View of the children for a given view.
		/// </summary>
		BrowsableCollection Children
		{
			get;
            set;
		}

		/// <summary>
		/// Display name of the object
		/// </summary>
        string DisplayName
		{
			get;
            set;
		}
	}

    /// <summary>
    /// Adds dataset, cache and item-revision status values, each paired with the icon shown for it.
    /// </summary>
    public interface ITcGatewayBrowsableDataset : ITcGatewayBrowsable
    {
        /// <summary>
        /// Dataset lock status icon. e.g In-Process/Checked-in/Released.
        /// </summary>
        object DatasetStatusIcon { get; set; }

        /// <summary>
        /// Dataset lock status. e.g checkin/locked etc.
        /// </summary>
        TeamcenterStatus DatasetStatus { get; set; }

        /// <summary>
        /// Cache status icon e.g Checked-In/Indeterminate/Checked-Out 
        /// </summary>
        object CacheStatusIcon { get; set; }

        /// <summary>
        /// Cache status.
        /// </summary>
        TcDatasetCacheStatus CacheStatus { get; set; }

        /// <summary>
        /// Itemrevision status icon e.g Released/E9
        /// </summary>
        object ItemRevisionStatusIcon { get; set; }

        /// <summary>
        /// Item and Itemrevision status. e.g. Released/E9
        /// </summary>
        TeamcenterStatus ItemRevisionStatus { get; set; }
    }
}
