using System.Reflection;
using System.Resources;

namespace Siemens.Automation.TcGateway.Ui
{
   /// <summary>
   /// Provide access to string resources anywhere in the plugin
   /// </summary>
   internal class ResourceManagerUtils
   {
      /// <summary>
      /// Created lazily on first access to Instance; the shown code takes no lock, so two threads
      /// arriving first could each build one, and both read the same resources.
      /// </summary>
      private static ResourceManagerUtils s_Instance;

      /// <summary>
      /// Holds the (cached) object which accesses the resources
      /// </summary>
      private readonly ResourceManager m_Resource = new ResourceManager(typeof(TcGatewayUiResources).ToString(), Assembly.GetExecutingAssembly());

      /// <summary>
      /// Prevent construction of <see cref="ResourceManagerUtils"/> objects
      /// </summary>
      private ResourceManagerUtils()
      {
      }

      /// <summary>
      /// Obtain string resources in every situation like in static methods or static class members
      /// </summary>
      public static ResourceManagerUtils Instance
      {
         get { return s_Instance ?? (s_Instance = new ResourceManagerUtils()); }
      }

      /// <summary>
      /// Returns a string resource from the assembly <see cref="TcGatewayUiResources"/> with the given key.
      /// </summary>
      public string GetString(string key)
      {
         // Looks up the key in the current UI culture, falling back to the neutral resources; a
         // key that is not present yields null.
         return m_Resource.GetString(key);
      }
   }
}
