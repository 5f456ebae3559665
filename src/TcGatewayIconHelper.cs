using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;
using System.Drawing;
using System.Reflection;
using System.Resources;


namespace Siemens.Automation.TcGateway.Ui
{
    [ConnectableLibraryClass(typeof(ITcGatewayIconHelper))]
    internal class TcGatewayIconHelper : ITcGatewayIconHelper
    {
        /// <summary>
        /// Gets the process render bitmap object.
        /// </summary>
        /// <param name="iconName">The icon name.</param>
        /// <param name="baseName">The base name.</param>
        /// <param name="assemblyName">The assembly name.</param>
        /// <returns></returns>
        public Bitmap GetImageBitmap(string iconName, string baseName, string assemblyName)
        {
            // Always 16x16 pixels, so the bitmap matches the small icon size used elsewhere on
            // this page.
            return this.GetIcon(iconName, baseName, assemblyName, new Size(16, 16)).ToBitmap();
        }

        /// <summary>
        /// Gets the merged image bit map.
        /// </summary>
        /// <param name="baseImageName">Name of the base image.</param>
        /// <param name="overlayImageName">Name of the overlay image.</param>
        /// <param name="baseName">The base name.</param>
        /// <param name="assemblyName">The assembly name.</param>
        /// <param name="workingContext">Working context for the overlay action</param>
        /// <returns></returns>
        public Bitmap GetMergedImageBitMap(string baseImageName, string overlayImageName, string baseName, string assemblyName, IWorkingContext workingContext)
        {
            // The base icon is 16x16 and the overlay 8x8, so the overlay covers a quarter of the
            // base area when merged.
            Icon baseIcon = GetIcon(baseImageName, baseName, assemblyName, new System.Drawing.Size(16, 16));
            Icon overlayIcon = GetIcon(overlayImageName, baseName, assemblyName, new System.Drawing.Size(8, 8));
            // The icon service is loaded by name each call; if the load yields something other
            // than IIconService the cast gives null and the Merge call throws.
            IIconService iconservice = workingContext.DlcManager.Load("Siemens.Automation.CommonServices.IconService") as IIconService;

            return iconservice.Merge(new ImageResource(baseIcon), new ImageResource(overlayIcon)).Icon(new System.Drawing.Size(16, 16)).ToBitmap();
        }

        private Icon GetIcon(string iconName, string baseName, string assemblyName, Size size)
        {
            ResourceManager manager = GetResourceManager(baseName, assemblyName);
            // A resource that is missing or not an Icon becomes null here, and the Icon
            // constructor then throws rather than returning an empty image.
            return new Icon(manager.GetObject(iconName) as Icon, size);
        }

        private static ResourceManager GetResourceManager(string baseName, string assemblyName)
        {
            // A new ResourceManager and assembly load happen on every icon request; nothing is
            // cached.
            return new ResourceManager(baseName, Assembly.Load(assemblyName));
        }
    }
}
