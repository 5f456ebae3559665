// Stand-in for the host application's data binding: property adapters and containers, validation
// and error states (not the real framework; only what the plug-in calls).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>Error state of a validated value; the names of one state share one value.</summary>
    public enum ErrorState { None = 0, OK = None, Normal = None, Warning = 1, SoftError = Warning, Error = 2, HardError = Error }

    public interface IErrorInfo
    {
        ErrorState ErrorState { get; set; }
        string ErrorDescription { get; set; }
    }

    public class PropertyAdapterUpdateEventArgs : EventArgs
    {
        public PropertyAdapterUpdateEventArgs() { }

        public PropertyAdapterUpdateEventArgs(bool isUndo, bool isInternal)
        {
            IsUndo = isUndo;
            IsInternal = isInternal;
        }

        public bool IsUndo { get; private set; }
        public bool IsInternal { get; private set; }
    }

    /// <summary>One bindable property of an object.</summary>
    public interface IPropertyAdapter : IServiceProvider
    {
        object PropertyValue { get; set; }
        void SetValueWithoutCommand(object value);
        TypeConverter TypeConverter { get; }
        object TypeEditor { get; }
        bool ReadOnly { get; }
        bool Browsable { get; }
        bool Enable { get; }
        string PropertyName { get; }
        object PropertyOwner { get; }
        Type PropertyType { get; }
        event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;
    }

    public interface IPropertyContainer
    {
        IPropertyAdapter this[string name] { get; }
        IList<string> Properties { get; }
        event EventHandler ObjectChanged;
    }

    /// <summary>The context a value is validated or converted in: the property and its owner.</summary>
    public class PETypeDescriptorContext : ITypeDescriptorContext
    {
        public PETypeDescriptorContext(object instance, IPropertyAdapter propertyAdapter)
        {
            Instance = instance;
            PropertyAdapter = propertyAdapter;
        }

        public IPropertyAdapter PropertyAdapter { get; private set; }
        public IContainer Container { get { return null; } }
        public object Instance { get; private set; }
        public PropertyDescriptor PropertyDescriptor { get { return null; } }
        public object GetService(Type serviceType) { return PropertyAdapter?.GetService(serviceType); }
        public bool OnComponentChanging() { return true; }
        public void OnComponentChanged() { }
    }

    public interface IPropertyValidateValue
    {
        bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo);
    }
}

namespace Siemens.Automation.FrameApplication.SettingsEditor
{
    /// <summary>Names the objects a settings page binds its controls to.</summary>
    public interface IPropertyViewControlInfoProvider
    {
        IDictionary<string, object> GetTargetObjects();
    }
}
