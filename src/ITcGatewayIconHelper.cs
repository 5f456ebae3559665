using Siemens.Automation.Basics;
using System.Drawing;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Interface for accessing TC Gateway UI Icon related
    /// functionalities.
    /// </summary>
    internal interface ITcGatewayIconHelper
    {
        /// <summary>
        /// Method to fetch bitmap from resources
        /// </summary>
        /// <param name="iconName">Name of Icon</param>
        /// <param name="baseName">Name of the resource file</param>
        /// <param name="assemblyName">Containing Assembly</param>
        Bitmap GetImageBitmap(string iconName, string baseName, string assemblyName);

        /// <summary>
        /// Get merged bitmap of base image & overlay image
        /// </summary>
        /// <param name="baseImageName">Name of the base image in resource.</param>
        /// <param name="overlayImageName">Overlay image which is also a flag that is required on base image</param>
        /// <param name="baseName">Name of the resource file</param>
        /// <param name="assemblyName">Name of the assembly where resource file resides</param>
        /// <param name="workingContext">Working context needed for proper localization for service.</param>
        /// <returns>Bitmap</returns>
        Bitmap GetMergedImageBitMap(string baseImageName, string overlayImageName, string baseName,
            string assemblyName, IWorkingContext workingContext);
    }
}
