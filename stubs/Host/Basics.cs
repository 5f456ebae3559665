// Stand-in for the host application's framework: working contexts, DLCs, service lookup and the
// basic value types the plug-in uses (not the real framework; only what the plug-in calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

namespace Siemens.Automation.Basics
{
    /// <summary>Loads DLCs by ID in a working context.</summary>
    public interface IDlcManager
    {
        object Load(string dlcId);
    }

    /// <summary>Resolves DLCs of a working context by the interface they implement.</summary>
    public interface IDlcResolver
    {
        T Get<T>() where T : class;
    }

    public interface IPlatformServiceContainer
    {
        object GetService(string serviceId);
    }

    public interface IWorkingContext : IPlatformServiceContainer
    {
        IDlcManager DlcManager { get; }
        IDlcResolver DlcResolver { get; }
        IWorkingContext ParentWorkingContext { get; }
        /// <summary>"Application", "Project" or "Library".</summary>
        string Scope { get; }
    }

    public interface IWorkingContextProvider
    {
        IWorkingContext WorkingContext { get; }
    }

    public interface IDlc
    {
        IWorkingContext WorkingContext { get; }
    }

    public enum PreDetachResults { Success, Cancel }

    /// <summary>Base of every DLC: the host attaches it to its working context after creating it.</summary>
    public abstract class AbstractDlc : IDlc
    {
        public IWorkingContext WorkingContext { get; private set; }

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return DoAttach();
        }

        public void Detach() { DoDetach(); }

        protected virtual bool DoAttach() { return true; }
        protected virtual void DoDetach() { }
    }

    /// <summary>A working context: the application's, or one per open project or library.</summary>
    public class WorkingContext : IWorkingContext, IDlcManager, IDlcResolver, IServiceProvider
    {
        private readonly Dictionary<string, Func<IWorkingContext, object>> m_Factories = new Dictionary<string, Func<IWorkingContext, object>>();
        private readonly Dictionary<string, object> m_Instances = new Dictionary<string, object>();
        private readonly Dictionary<string, Func<IWorkingContext, object>> m_PerLoad = new Dictionary<string, Func<IWorkingContext, object>>();

        public WorkingContext(IWorkingContext parent, string scope)
        {
            ParentWorkingContext = parent;
            Scope = scope;
        }

        public IDlcManager DlcManager { get { return this; } }
        public IDlcResolver DlcResolver { get { return this; } }
        public IWorkingContext ParentWorkingContext { get; private set; }
        public string Scope { get; private set; }

        public void Register(string dlcId, Func<IWorkingContext, object> factory) { m_Factories[dlcId] = factory; }
        public void Register(string dlcId, object instance) { m_Instances[dlcId] = instance; }

        /// <summary>A DLC of which every Load creates a new instance (each grid its own generic browser).</summary>
        public void RegisterPerLoad(string dlcId, Func<IWorkingContext, object> factory) { m_PerLoad[dlcId] = factory; }

        public IEnumerable<object> LoadedInstances { get { return new List<object>(m_Instances.Values); } }

        public object Load(string dlcId)
        {
            if (dlcId == null) return null;
            object instance;
            Func<IWorkingContext, object> perLoad;
            if (m_PerLoad.TryGetValue(dlcId, out perLoad)) return perLoad(this);
            if (m_Instances.TryGetValue(dlcId, out instance)) return instance;
            Func<IWorkingContext, object> factory;
            if (m_Factories.TryGetValue(dlcId, out factory))
            {
                instance = factory(this);
                m_Instances[dlcId] = instance;
                (instance as AbstractDlc)?.Attach(this);
                return instance;
            }
            return ParentWorkingContext?.DlcManager.Load(dlcId);
        }

        public T Get<T>() where T : class
        {
            foreach (object instance in m_Instances.Values)
            {
                if (instance is T) return (T)instance;
            }
            return ParentWorkingContext?.DlcResolver.Get<T>();
        }

        public object GetService(string serviceId) { return Load(serviceId); }

        public object GetService(Type serviceType) { return serviceType.IsInstanceOfType(this) ? this : null; }

        /// <summary>Detaches every DLC of this context (the project or library closes).</summary>
        public void Close()
        {
            foreach (object instance in m_Instances.Values) (instance as AbstractDlc)?.Detach();
            m_Instances.Clear();
        }
    }

    public class NameObjectCollection : NameObjectCollectionBase, IEnumerable<KeyValuePair<string, object>>
    {
        public NameObjectCollection() { }
        public NameObjectCollection(int capacity) : base(capacity) { }

        /// <summary>Adds the value, or sets it where the key is present already: one entry a key.</summary>
        public void Add(string name, object value) { BaseSet(name, value); }
        public void Remove(string name) { BaseRemove(name); }
        public bool Contains(string name) { return BaseGet(name) != null || Array.IndexOf(BaseGetAllKeys(), name) >= 0; }
        public bool ContainsKey(string name) { return Contains(name); }
        public object this[string name] { get { return BaseGet(name); } set { BaseSet(name, value); } }
        public object this[int index] { get { return BaseGet(index); } set { BaseSet(index, value); } }
        public string[] AllKeys { get { return BaseGetAllKeys(); } }
        public bool HasKeys { get { return BaseHasKeys(); } }

        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return new KeyValuePair<string, object>(BaseGetKey(i), BaseGet(i));
        }
    }

    /// <summary>A text in several languages; the stand-in keeps one.</summary>
    public class MultiLanguageString
    {
        private readonly string m_Text;
        public MultiLanguageString(string text) { m_Text = text ?? string.Empty; }

        /// <summary>The text of a resource of the type's assembly, its parameters filled in.</summary>
        public MultiLanguageString(string resourceId, Type resourceType, params object[] parameters)
        {
            var manager = resourceType.GetProperty("ResourceManager", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.GetValue(null) as System.Resources.ResourceManager;
            string format = manager?.GetString(resourceId) ?? resourceId;
            m_Text = string.Format(CultureInfo.CurrentCulture, format, parameters);
        }
        public string GetText(CultureInfo culture) { return m_Text; }
        public override string ToString() { return m_Text; }
        public static implicit operator MultiLanguageString(string text) { return new MultiLanguageString(text); }
        public static implicit operator string(MultiLanguageString text) { return text?.m_Text; }
    }

    /// <summary>An exception the user can recover from; it names a feedback message.</summary>
    public class RecoverableException : Exception
    {
        public RecoverableException() { }
        public RecoverableException(string message) : base(message) { }
        public RecoverableException(string message, Exception inner) : base(message, inner) { }
    }

    public class UserException : RecoverableException
    {
        public UserException(string serviceId, string messageId, params object[] messageParameters)
            : this(serviceId, messageId, null, messageParameters) { }

        public UserException(string serviceId, string messageId, Exception inner, params object[] messageParameters)
            : base(messageId, inner)
        {
            ServiceId = serviceId;
            MessageId = messageId;
            MessageParameters = messageParameters ?? new object[0];
        }

        public string ServiceId { get; set; }
        public string MessageId { get; set; }
        public object[] MessageParameters { get; set; }

        public override string Message
        {
            get { return MessageParameters.Length > 0 ? MessageId + ": " + string.Join(" ", MessageParameters) : MessageId; }
        }
    }
}
