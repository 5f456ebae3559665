/*
 * Serves as the grid's root object. Whatever relations, filter, sorter or preload attributes the
 * grid asks for, it hands back the one collection given to the constructor, so that collection's
 * rows become the grid's content.
 */
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.TcGateway.Ui
{
   /// <summary>
   /// Root browsable for the grid showing custom properties
   /// </summary>
   internal class CustomPropertiesGridRootBrowsable : IBrowsable
   {
      private readonly IBrowsableCollection m_CustomPropertiesBrowsableCollection;

      public CustomPropertiesGridRootBrowsable(IBrowsableCollection customPropertiesBrowsableCollection)
      {
         m_CustomPropertiesBrowsableCollection = customPropertiesBrowsableCollection;
      }

      /// <summary>
      /// Getter-only with no initializer, so this flag and the other two always report false.
      /// </summary>
      public bool IsLink { get;}

      public bool IsDeleted { get;}

      public IBrowsableTypeInfo GetBrowsableType()
      {
         return new CustomPropertyBrowsableTypeInfo(typeof(CustomPropertiesGridRootBrowsable));
      }

      public bool SupportsMultiRelationQuery { get;}

      // We return the collection with our custom teamcenter properties
      public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
      {
         return m_CustomPropertiesBrowsableCollection;
      }
   }
}
