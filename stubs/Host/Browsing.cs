// Stand-in for the host application's browsing model: objects the grids and the tree browse.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Automation.Basics.Browsing
{
    public interface IBrowsable
    {
        bool IsDeleted { get; }
        bool IsLink { get; }
        bool SupportsMultiRelationQuery { get; }
        IBrowsableTypeInfo GetBrowsableType();
        /// <summary>The objects related to this one: the children a grid or tree shows below it.</summary>
        IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior);
    }

    public interface IBrowsableTypeInfo
    {
        string TypeName { get; }
        IBrowsableTypeInfo[] GetBaseTypes();
        string GetNameOfNameAttribute();
        MultiLanguageString GetLocalizedTypeName(bool plural);
        MultiLanguageString GetLocalizedAttributeName(string attributeName);
        ImageResource GetIcon();
    }

    public interface IBrowsingFilter { }

    public interface IBrowsingSorter { }

    /// <summary>Whether related objects are collected as they are now or revised first.</summary>
    public enum BrowsableCollectionBehavior { AvailableNow, ReturnRevisedObjects }

    public interface IBrowsableCollection : IEnumerable, IDisposable
    {
        int Count { get; }
        IBrowsable this[int index] { get; }
    }

    public class BrowsableCollection : IBrowsableCollection
    {
        private readonly List<IBrowsable> m_Items = new List<IBrowsable>();

        public int Count { get { return m_Items.Count; } }
        public IBrowsable this[int index] { get { return m_Items[index]; } }
        public void Add(IBrowsable browsable) { m_Items.Add(browsable); }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
        public void Dispose() { m_Items.Clear(); }
    }
}
