/*
 * Converts user input for one custom property into the value type that matches its mapped
 * attribute type. It also supplies the property's list of values as standard values, so the editor
 * can offer them for selection. CanConvertFrom and ConvertFrom switch on the same DataType, so
 * each accepted input type has a parser in ConvertFrom. Before GetStandardValues reads the list
 * data, it may ask a lazily created refresher to reload it. The list it offers depends on whether
 * the type is Date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.Ui
{
   /// <summary>
   /// Implements a type converter using a combobox for editing property values with list of values
   /// </summary>
   internal class CustomPropertyLovTypeConverter : TypeConverter
   {
      /// <summary>
      /// Toggled on each GetStandardValues call, so the refresh runs on the first, third, fifth
      /// call and so on, and is skipped on the calls in between.
      /// </summary>
      private bool m_RefreshFlag;
      private IRefreshCustomPropertyLov m_RefreshLov;

      private ITcPropertyListOfValues LovData { get; }

      private TcMappedAttributeType DataType { get; }

      private string PropertyName { get; }

      private IWorkingContext WorkingContext { get; }

      private string TeamcenterObjectType { get; }

      private ITcGatewayCommonUtils TcGatewayCommonUtils { get; }

      private ICommandProcessor CommandProcessor
      {
         get; set;
      }

      private IRefreshCustomPropertyLov RefreshLov
      {
         get
         {
            // Created on first use and reused for every later refresh.
            return m_RefreshLov ?? (m_RefreshLov = new RefreshCustomPropertyLov());
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="CustomPropertyLovTypeConverter" /> class
      /// </summary>
      public CustomPropertyLovTypeConverter(ITcPropertyListOfValues lovData, TcMappedAttributeType dataType, string propertyName, IWorkingContext workingContext, ITcGatewayCommonUtils tcGatewayCommonUtils, string teamcenterObjectType)
      {
         LovData = lovData;
         DataType = dataType;
         PropertyName = propertyName;
         WorkingContext = workingContext;
         TcGatewayCommonUtils = tcGatewayCommonUtils;
         TeamcenterObjectType = teamcenterObjectType;
      }

      /// <inheritdoc />
      public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      {
         // Strings are accepted for any DataType, because ConvertFrom parses the ToString text of
         // whatever value it receives.
         if (sourceType == typeof(string))
         {
            return true;
         }

         switch (DataType)
         {
            case TcMappedAttributeType.String:
               return sourceType == typeof(char);
            case TcMappedAttributeType.Date:
               return sourceType == typeof(DateTime);
            case TcMappedAttributeType.Double:
               return sourceType == typeof(double);
            case TcMappedAttributeType.Float:
               return sourceType == typeof(float);
            case TcMappedAttributeType.Integer:
               return sourceType == typeof(int);
            case TcMappedAttributeType.Logical:
               return sourceType == typeof(bool);
            case TcMappedAttributeType.Short:
               return sourceType == typeof(short);
            // Typed properties accept only strings, and the check above has already answered for
            // them, so this case yields false.
            case TcMappedAttributeType.Typed:
               return sourceType == typeof(string);
            default:
               // Data types not listed here defer to the base TypeConverter.
               return base.CanConvertFrom(context, sourceType);
         }
      }

      /// <inheritdoc />
      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      {
         if (value != null)
         {
            // Any non-null value is turned into text first and then parsed for DataType; for
            // example, Integer with the text "42" returns the int 42.
            var str = value.ToString();
            // Empty text clears the value by returning null, the same result as a null input.
            if (string.IsNullOrEmpty(str))
            {
               return null;
            }

            switch (DataType)
            {
               case TcMappedAttributeType.String:
                  char charValue;
                  // char.TryParse succeeds only for text of exactly one character, so "a" gives
                  // 'a' while "ab" falls through to the exception below.
                  if (char.TryParse(str, out charValue))
                  {
                     return charValue;
                  }

                  break;
               case TcMappedAttributeType.Date:
                  DateTime dateTimeValue;
                  // These TryParse calls read the text with the current thread culture.
                  if (DateTime.TryParse(str, out dateTimeValue))
                  {
                     return dateTimeValue;
                  }

                  break;
               case TcMappedAttributeType.Double:
                  double doubleValue;
                  if (double.TryParse(str, out doubleValue))
                  {
                     return doubleValue;
                  }

                  break;
               case TcMappedAttributeType.Float:
                  float floatValue;
                  if (float.TryParse(str, out floatValue))
                  {
                     return floatValue;
                  }

                  break;
               case TcMappedAttributeType.Integer:
                  int intValue;
                  if (int.TryParse(str, out intValue))
                  {
                     return intValue;
                  }

                  break;
               case TcMappedAttributeType.Logical:
                  bool boolValue;
                  if (bool.TryParse(str, out boolValue))
                  {
                     return boolValue;
                  }

                  break;
               case TcMappedAttributeType.Short:
                  short shortValue;
                  if (short.TryParse(str, out shortValue))
                  {
                     return shortValue;
                  }

                  break;
               case TcMappedAttributeType.Typed:
                  // Typed values are returned as the unchanged text.
                  return str;
            }

            // Reached when parsing fails or DataType is not one of the listed cases; for Integer,
            // "4.2" fails int.TryParse and ends here.
            throw new TypeConversionException(TcGatewayUiResources.TypeConversionFailed)
            {
               ExceptionMessage = (MultiLanguageString)TcGatewayUiResources.TypeConversionFailed
            };
         }

         return null;
      }

      // Using GetStandardValues for populating the ComboBox
      /// <inheritdoc />
      public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      {
         if (!m_RefreshFlag)
         {
            // The refresher receives the stored list data together with the object type, property
            // name and data type, so the list can be reloaded before it is shown.
            RefreshLov.RefreshLovList(LovData, CommandProcessor, WorkingContext, TeamcenterObjectType, PropertyName, TcGatewayCommonUtils, DataType);
            m_RefreshFlag = true;
         }
         else
         {
            m_RefreshFlag = false;
         }

         if (LovData != null)
         {
            // Date lists are offered from ListOfValues, the stored objects. Every other type
            // offers the ListOfDisplayValues strings, which ConvertFrom later parses back into
            // DataType.
            if (DataType == TcMappedAttributeType.Date)
            {
               return new StandardValuesCollection((List<object>)LovData?.ListOfValues);
            }
            return new StandardValuesCollection(LovData?.ListOfDisplayValues);
         }

         // Without list data there are no standard values to offer.
         return null;
      }

      /// <inheritdoc />
      public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
      {
         // Always true, so the host treats every property using this converter as having a list of
         // values.
         return true;
      }
   }
}
