/*
 * Models one row of a custom-attribute property grid, either a section header built from a
 * subheading or a value row built from an ITcProperty. The grid asks Properties for the three
 * column names, then reads each column through the string indexer. The indexer builds all three
 * adapters on its first lookup and caches them. The value column's adapter and validator are
 * chosen from the attribute's mapped type, its list-of-values usage, its bounds, its field length
 * and its required flag. Setting the value raises ObjectChanged, and changes in the adapters of
 * required properties are passed on through RequiredValuePropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.Ui
{
    internal class CustomAttributesBrowsablePropertyContainer : IBrowsable, IPropertyContainer
    {
        /// <summary>
        /// Backing store for CustomPropertyPropertyValue, holding the raw value as given by the
        /// property or the grid.
        /// </summary>
        private object m_PropertyValue;
        /// <summary>
        /// Parsed with the invariant culture to give a DATE adapter a starting DateTime when the
        /// value is null and the grid is editable, so the result does not depend on the user's
        /// culture.
        /// </summary>
        private const string NoDate = "Monday,January 01, 1753 00:00";
        /// <summary>
        /// Null for section header rows, which makes CustomPropertyPropertyType an empty string for
        /// them.
        /// </summary>
        private readonly TcMappedAttributeType? m_DataType;
        /// <summary>
        /// Filled on the first indexer lookup with a non-null name. The adapters receive the values
        /// current at that moment, and the cache is never rebuilt afterwards.
        /// </summary>
        private IDictionary<string, IPropertyAdapter> m_PropertyAdapters;
        /// <summary>
        /// Built lazily and kept for the life of the row. Its entries must match the keys used in
        /// the indexer's adapter dictionary.
        /// </summary>
        private IList<string> m_PropertyNames;
        public Category Parent;

        public string CustomPropertyPropertyName { get; }

        /// <summary>
        /// Localized display name of the mapped type. It is empty when DataType is null and throws
        /// ArgumentException for a type with no resource string.
        /// </summary>
        public string CustomPropertyPropertyType
        {
            get { return GetTcMappedAttributeMultilanguageString(this.DataType); }
        }

        public string SectionHeading { get; }

        /// <summary>
        /// Set to true only by the subheading constructor.
        /// </summary>
        public bool IsSectionHeaderRow { get; private set; }

        public TcMappedAttributeType? DataType
        {
            get { return this.m_DataType; }
        }


        private IWorkingContext WorkingContext { get; }

        private string TeamcenterObjectType { get; }
        
        private ITcGatewayCommonUtils TcGatewayCommonUtils { get; }

        public bool IsGridEditable { get; }

        /// <summary>
        /// Each set raises ObjectChanged with both flags false, including the assignment made
        /// inside the constructors, where no handler can yet be attached.
        /// </summary>
        public object CustomPropertyPropertyValue
        {
            get
            {
                return m_PropertyValue ;
            }
            set
            {
                m_PropertyValue = value;
                PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs = new PropertyAdapterUpdateEventArgs(false, false);
                ObjectChanged?.Invoke(this, propertyAdapterUpdateEventArgs);
            }
        }

        public ITcProperty TcProperty { get; set; }

        /// <summary>
        /// Builds a value row. The name and value are copied from the property's DisplayName and
        /// Value here, while flags such as IsReadOnly and IsRequired are read later from TcProperty
        /// when adapters are built.
        /// </summary>
        public CustomAttributesBrowsablePropertyContainer(ITcProperty tcProperty, bool isGridEditable,
            IWorkingContext workingContext, ITcGatewayCommonUtils tcGatewayCommonUtils,
            string teamcenterObjectType)
        {
            this.m_DataType = tcProperty.PropertyType;
            this.CustomPropertyPropertyName = tcProperty.DisplayName;
            this.CustomPropertyPropertyValue = tcProperty.Value;
            this.IsSectionHeaderRow = false;
            this.TcProperty = tcProperty;
            this.IsGridEditable = isGridEditable;
            this.WorkingContext = workingContext;
            this.TcGatewayCommonUtils = tcGatewayCommonUtils;
            this.TeamcenterObjectType = teamcenterObjectType;
        }

        /// <summary>
        /// Builds a header row whose name column shows the subheading. TcProperty and
        /// TeamcenterObjectType are not assigned and stay null.
        /// </summary>
        public CustomAttributesBrowsablePropertyContainer(string subheading)
        {
            this.SectionHeading = subheading;
            this.m_DataType = null;
            this.CustomPropertyPropertyName = subheading;
            this.CustomPropertyPropertyValue = null;
            this.IsSectionHeaderRow = true;
            this.IsGridEditable = false;
            this.WorkingContext = null;
            this.TcGatewayCommonUtils=null;
        }

        public bool IsLink
        {
            get { return false; }
        }

        public bool IsDeleted
        {
            get { return false; }
        }

        /// <summary>
        /// Every row, header or value, reports string as its browsable type.
        /// </summary>
        public IBrowsableTypeInfo GetBrowsableType()
        {
            return new CustomPropertyBrowsableTypeInfo(typeof(string));
        }

        public bool SupportsMultiRelationQuery { get; }

        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter,
            IBrowsingSorter sorter,
            string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null for a null name or for a name that is not one of the three column keys. The
        /// name and type columns use string adapters that are read-only when the property is
        /// read-only or the grid is not editable. The value column is built through
        /// CreateValuePropertyAdapter from DataType.Value, which requires a non-null DataType.
        /// </summary>
        public IPropertyAdapter this[string name]
        {
            get
            {
                IPropertyAdapter propertyAdapter = null;
                if (name != null)
                {
                    if (m_PropertyAdapters == null)
                    {
                        m_PropertyAdapters = new Dictionary<string, IPropertyAdapter>
                        {
                            {
                                "CustomPropertyPropertyName", new CustomPropertyPropertyAdapter
                                    (CustomPropertyPropertyName, this.CustomPropertyPropertyName,this, this.TcProperty.IsReadOnly || !this.IsGridEditable, typeof(string), null, null, null)
                            },
                            {
                                "CustomPropertyPropertyType", new CustomPropertyPropertyAdapter(CustomPropertyPropertyName
                                    ,this.DataType != null ? GetTcMappedAttributeMultilanguageString(this.DataType) : string.Empty
                                    ,this, this.TcProperty.IsReadOnly || !this.IsGridEditable, typeof(string), null, null, null)
                            },
                            { "CustomPropertyPropertyValue", CreateValuePropertyAdapter(this.DataType.Value)}
                        };
                    }
                    // On a miss, TryGetValue leaves propertyAdapter null, so an unknown column
                    // name yields null rather than an exception.
                    m_PropertyAdapters.TryGetValue(name, out propertyAdapter);

                    // The handler is removed before it is added, so repeated lookups of the same
                    // name keep one subscription and RequiredValuePropertyChanged fires once.
                    if (TcProperty.IsRequired && propertyAdapter != null)
                    {
                        propertyAdapter.PropertyChanged -= OnRequiredPropertyChanged;
                        propertyAdapter.PropertyChanged += OnRequiredPropertyChanged;
                    }
                }
                return propertyAdapter;
            }
        }

        /// <summary>
        /// Re-raises the adapter's change with this container as sender, so listeners receive the
        /// row instead of the adapter.
        /// </summary>
        private void OnRequiredPropertyChanged(object sender, PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs)
        {
            RequiredValuePropertyChanged?.Invoke(this, propertyAdapterUpdateEventArgs);
        }

        /// <summary>
        /// Gives the column order the grid reads: name, type, then value.
        /// </summary>
        public IList<string> Properties
        {
            get
            {
                return this.m_PropertyNames ??
                       (this.m_PropertyNames = new List<string>
                       {
                           "CustomPropertyPropertyName",
                           "CustomPropertyPropertyType",
                           "CustomPropertyPropertyValue"
                       });
            }
        }

        public event EventHandler ObjectChanged;

        /// <summary>
        /// The validator is chosen first, then passed to the adapter. A property without a list of
        /// values gets the plain per-type adapter, and one with a list of values goes through
        /// SetAdapterForLovTypes.
        /// </summary>
        private IPropertyAdapter CreateValuePropertyAdapter(TcMappedAttributeType tcMappedAttributeType)
        {
            IPropertyValidateValue fieldValidator = SetFieldValidator(tcMappedAttributeType);

            return TcProperty.LovAttributeValue == null
                ? GetTcAttributePropertyAdapter(tcMappedAttributeType, fieldValidator)
                : SetAdapterForLovTypes(tcMappedAttributeType, fieldValidator);
        }

        private IPropertyValidateValue SetFieldValidator(TcMappedAttributeType tcMappedAttributeType)
        {
            IPropertyValidateValue fieldValidator;

            // Precedence: any bound or a nonzero MaxFieldLength selects a type-specific validator,
            // otherwise a required property gets the required-only check, otherwise only the type
            // is checked. For example, a STRING with MaxFieldLength 20 and no bounds gets
            // CustomPropertyStringValidator with length 20. A LOGICAL property that has a bound
            // reaches the default case of GetFieldValidator and throws.
            if (TcProperty.UpperBound != null || TcProperty.LowerBound != null || TcProperty.MaxFieldLength != 0)
            {
                fieldValidator = GetFieldValidator(tcMappedAttributeType, TcProperty.UpperBound, TcProperty.LowerBound);
            }

            else if (TcProperty.IsRequired)
            {
                fieldValidator = new CustomPropertyRequiredFieldValidator();
            }
            else
            {
                fieldValidator = new CustomPropertyTypeValidator(tcMappedAttributeType);
            }
            return fieldValidator;
        }

        /// <summary>
        /// Bounds are passed on untyped, and each validator receives the required flag too. STRING
        /// ignores both bounds and checks against MaxFieldLength instead.
        /// </summary>
        private IPropertyValidateValue GetFieldValidator(TcMappedAttributeType tcMappedAttributeType, object upperBound, object lowerBound)
        {
            IPropertyValidateValue fieldValidator;
            switch (tcMappedAttributeType)
            {
                case TcMappedAttributeType.CHAR:
                    fieldValidator = new CustomPropertyCharValidator(upperBound, lowerBound, TcProperty.IsRequired);
                    break;

                case TcMappedAttributeType.DATE:
                    fieldValidator = new CustomPropertyDateValidator(upperBound, lowerBound, TcProperty.IsRequired);
                    break;

                case TcMappedAttributeType.STRING:
                    fieldValidator = new CustomPropertyStringValidator(TcProperty.IsRequired, TcProperty.MaxFieldLength);
                    break;

                case TcMappedAttributeType.DOUBLE:
                    fieldValidator = new CustomPropertyDoubleValidator(upperBound, lowerBound, TcProperty.IsRequired);
                    break;

                case TcMappedAttributeType.FLOAT:
                    fieldValidator = new CustomPropertyFloatValidator(upperBound, lowerBound, TcProperty.IsRequired);
                    break;

                case TcMappedAttributeType.INTEGER:
                    fieldValidator = new CustomPropertyIntegerValidator(upperBound, lowerBound, TcProperty.IsRequired);
                    break;

                case TcMappedAttributeType.SHORT:
                    fieldValidator = new CustomPropertyShortValidator(upperBound, lowerBound, TcProperty.IsRequired);
                    break;

                // LOGICAL and any other unlisted type end here with ArgumentException.
                default:
                    throw new ArgumentException(TcGatewayUiResources.UnsupportedDataType);
            }
            return fieldValidator;
        }

        /// <summary>
        /// NONE gets a list-of-values type converter. STATIC also gets an auto-completion provider
        /// that offers suggestions from the same list. DYNAMIC falls back to the plain per-type
        /// adapter. Any other usage value returns null, which the indexer then caches as the value
        /// column.
        /// </summary>
        private IPropertyAdapter SetAdapterForLovTypes(TcMappedAttributeType tcMappedAttributeType, IPropertyValidateValue fieldValidator)
        {
            switch (TcProperty.LovAttributeValue.LOVUsage)
            {
                case ListofValuesUsage.NONE:
                    CustomPropertyLovTypeConverter customPropertyLookupConverter = new CustomPropertyLovTypeConverter(TcProperty.LovAttributeValue, this.DataType.Value, TcProperty.Name, this.WorkingContext, TcGatewayCommonUtils, TeamcenterObjectType);

                    // The column type comes from GetTcMappedAttributeActualType, so a list-backed
                    // INTEGER is still edited as int?.
                    return new CustomPropertyPropertyAdapter(CustomPropertyPropertyName, CustomPropertyPropertyValue, this,
                        this.TcProperty.IsReadOnly || !this.IsGridEditable,
                        GetTcMappedAttributeActualType(this.DataType),
                        customPropertyLookupConverter, fieldValidator, this.DataType, this.IsGridEditable);
                
                case ListofValuesUsage.STATIC:
                    var typeConverter = new CustomPropertyLovTypeConverter(TcProperty.LovAttributeValue, this.DataType.Value, TcProperty.Name, this.WorkingContext, TcGatewayCommonUtils, TeamcenterObjectType);
                    IAutoCompletionSolutionProvider autoCompletionSolutionProvider = new SuggestiveLovAutoCompletionSolutionProvider(TcProperty.LovAttributeValue, this.DataType.Value, TcProperty.Name, this.WorkingContext, TcGatewayCommonUtils, TeamcenterObjectType);

                    return new CustomPropertyPropertyAdapter(CustomPropertyPropertyName, CustomPropertyPropertyValue, this,
                        this.TcProperty.IsReadOnly || !this.IsGridEditable,
                        GetTcMappedAttributeActualType(this.DataType),
                        typeConverter, fieldValidator, this.IsGridEditable,autoCompletionSolutionProvider, this.DataType);

                case ListofValuesUsage.DYNAMIC:
                    // The list's own limits replace the validator only when the property has
                    // neither bound. For example, a DYNAMIC INTEGER with no bounds and list limits
                    // 1 and 10 is validated against 1..10. If the property has either bound, the
                    // validator from SetFieldValidator is kept.
                    if (TcProperty.UpperBound == null && TcProperty.LowerBound == null)
                    {
                        fieldValidator = GetFieldValidator(tcMappedAttributeType,
                            TcProperty.LovAttributeValue.UpperLimit, TcProperty.LovAttributeValue.LowerLimit);
                    }
                    return GetTcAttributePropertyAdapter(tcMappedAttributeType, fieldValidator);
            }
            return null;
        }

        /// <summary>
        /// Each case uses the nullable CLR type matching the mapped type, so an empty cell can be
        /// represented. Read-only follows the same rule as the other columns.
        /// </summary>
        private IPropertyAdapter GetTcAttributePropertyAdapter(TcMappedAttributeType tcMappedAttributeType, IPropertyValidateValue fieldValidator)
        {
            switch (tcMappedAttributeType)
            {
                case TcMappedAttributeType.CHAR:
                    return new CustomPropertyPropertyAdapter(CustomPropertyPropertyName, CustomPropertyPropertyValue, this,
                        this.TcProperty.IsReadOnly || !this.IsGridEditable, typeof(char?), null, fieldValidator, this.DataType, this.IsGridEditable);

                case TcMappedAttributeType.DATE:
                    object date;
                    // A null value on a non-editable grid stays null, so the cell shows nothing.
                    // On an editable grid a null value becomes the parsed NoDate value. A DateTime
                    // is passed through unchanged, and anything else is parsed from its ToString()
                    // text with the current culture, which throws FormatException on text that is
                    // not a date.
                    if (this.CustomPropertyPropertyValue == null && !this.IsGridEditable) 
                        date = null;
                    else
                    {
                        date = this.CustomPropertyPropertyValue == null
                            ? DateTime.Parse(NoDate, CultureInfo.InvariantCulture)
                            : this.CustomPropertyPropertyValue is DateTime
                                ? this.CustomPropertyPropertyValue
                                : DateTime.Parse(this.CustomPropertyPropertyValue.ToString());
                    }

                    return new CustomPropertyPropertyAdapter(CustomPropertyPropertyName, date,this,
                        this.TcProperty.IsReadOnly || !this.IsGridEditable, typeof(DateTime?), null, fieldValidator, this.DataType, this.IsGridEditable);

                case TcMappedAttributeType.DOUBLE:
                    return new CustomPropertyPropertyAdapter(CustomPropertyPropertyName, CustomPropertyPropertyValue,this,
                        this.TcProperty.IsReadOnly || !this.IsGridEditable, typeof(double?), null, fieldValidator, this.DataType, this.IsGridEditable);

                case TcMappedAttributeType.FLOAT:
                    return new CustomPropertyPropertyAdapter(CustomPropertyPropertyName, CustomPropertyPropertyValue,this,
                        this.TcProperty.IsReadOnly || !this.IsGridEditable, typeof(float?), null, fieldValidator, this.DataType, this.IsGridEditable);

                case TcMappedAttributeType.INTEGER:
                    return new CustomPropertyPropertyAdapter(CustomPropertyPropertyName, CustomPropertyPropertyValue,this,
                        this.TcProperty.IsReadOnly || !this.IsGridEditable, typeof(int?), null, fieldValidator, this.DataType, this.IsGridEditable);

                case TcMappedAttributeType.LOGICAL:
                    // A null LOGICAL value becomes false, so the editor starts from an unchecked
                    // state instead of null.
                    return new CustomPropertyPropertyAdapter(CustomPropertyPropertyName, CustomPropertyPropertyValue ?? false,this,
                        this.TcProperty.IsReadOnly || !this.IsGridEditable, typeof(bool?), null, fieldValidator, this.DataType, this.IsGridEditable);

                case TcMappedAttributeType.SHORT:
                    return new CustomPropertyPropertyAdapter(CustomPropertyPropertyName, CustomPropertyPropertyValue, this,
                        this.TcProperty.IsReadOnly || !this.IsGridEditable, typeof(short?), null, fieldValidator, this.DataType, this.IsGridEditable);

                case TcMappedAttributeType.STRING:
                    return new CustomPropertyPropertyAdapter(CustomPropertyPropertyName, CustomPropertyPropertyValue,this,
                        this.TcProperty.IsReadOnly || !this.IsGridEditable, typeof(string), null, fieldValidator, this.DataType, this.IsGridEditable);
                
                default:
                    throw new ArgumentException(TcGatewayUiResources.UnsupportedDataType);
            }
        }

        /// <summary>
        /// Gives the nullable editing type for each supported mapped type. Both a null value and an
        /// unlisted type throw ArgumentException.
        /// </summary>
        private Type GetTcMappedAttributeActualType(TcMappedAttributeType? enumValue)
        {
            if (enumValue != null) 
                switch (enumValue.GetValueOrDefault())
                {
                    case TcMappedAttributeType.CHAR:
                        return typeof(char?);
                    case TcMappedAttributeType.DATE:
                        return typeof(DateTime?);
                    case TcMappedAttributeType.DOUBLE:
                        return typeof(double?);
                    case TcMappedAttributeType.FLOAT:
                        return typeof(float?);
                    case TcMappedAttributeType.INTEGER:
                        return typeof(int?);
                    case TcMappedAttributeType.LOGICAL:
                        return typeof(bool?);
                    case TcMappedAttributeType.SHORT:
                        return typeof(short?);
                    case TcMappedAttributeType.STRING:
                        return typeof(string);
                }
            throw new ArgumentException(TcGatewayUiResources.UnsupportedDataType);
        }

        /// <summary>
        /// Unlike GetTcMappedAttributeActualType, a null type yields an empty string instead of
        /// throwing. An unlisted type still throws ArgumentException.
        /// </summary>
        private string GetTcMappedAttributeMultilanguageString(TcMappedAttributeType? enumValue)
        {
            if (enumValue != null)
                switch (enumValue.GetValueOrDefault())
                {
                    case TcMappedAttributeType.CHAR:
                        return TcGatewayUiResources.TcType_Char;
                    case TcMappedAttributeType.DATE:
                        return TcGatewayUiResources.TcType_Date;
                    case TcMappedAttributeType.DOUBLE:
                        return TcGatewayUiResources.TcType_Double;
                    case TcMappedAttributeType.FLOAT:
                        return TcGatewayUiResources.TcType_Float;
                    case TcMappedAttributeType.INTEGER:
                        return TcGatewayUiResources.TcType_Int;
                    case TcMappedAttributeType.LOGICAL:
                        return TcGatewayUiResources.TcType_Bool;
                    case TcMappedAttributeType.SHORT:
                        return TcGatewayUiResources.TcType_Short;
                    case TcMappedAttributeType.STRING:
                        return TcGatewayUiResources.TcType_String;
                    default:
                        throw new ArgumentException(TcGatewayUiResources.UnsupportedDataType);
                }
            return string.Empty;
        }

        /// <summary>
        /// Raised only through OnRequiredPropertyChanged, so only rows whose property is required
        /// ever fire it.
        /// </summary>
        public event EventHandler RequiredValuePropertyChanged;
    }
}
