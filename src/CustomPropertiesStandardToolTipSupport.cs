using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Automation.TcGateway.Ui
{
   /// <summary>
   /// To show ListOfValues Description as Tooltip
   /// </summary>
   internal class CustomPropertiesStandardToolTipSupport : StandardToolTipSupport
   {
      /// <summary>
      /// Called to request creating a tooltip for the grid's body
      /// </summary>
      protected override ToolTipInfo OnCreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e)
      {
         if (e == null)
         {
            throw new ArgumentNullException("e");
         }

         //Check the teamcenter custom Property's List of value is "Editable" or "Only Predefined values"
         if (e.Cell.ColumnIdentifier == "CustomPropertyPropertyValue")
         {
            // Rows that are not custom attribute containers yield null, so the tooltip checks
            // below are skipped.
            var containerForRow = e.Cell.RowIdentifier as CustomAttributesBrowsablePropertyContainer;
            if (containerForRow?.IsGridEditable == false)
            {
               return null;
            }

            var teamCenterProperty = containerForRow?.TcProperty;
            if (teamCenterProperty != null)
            {
               // Check whether the List of Value contains Custom Property's Value Description
               // If Yes, return the value description to show as ToolTip in the grid's body(Grid Cell of Properties column)
               if (teamCenterProperty.LovAttributeValue?.LOVUsage == ListofValuesUsage.ReadOnly)
               {
                  var propertyValueInGrid = containerForRow["CustomPropertyPropertyValue"].PropertyValue;
                  if (propertyValueInGrid != null)
                  {
                     var propertyValuesDescriptions = teamCenterProperty.LovAttributeValue.ListOfDescriptions;
                     if (propertyValuesDescriptions != null && propertyValuesDescriptions.Any())
                     {
                        int propertyValueIndex;
                        if (teamCenterProperty.PropertyType == TcMappedAttributeType.Date)
                        {
                           // Date values are matched against the raw values, since the grid holds
                           // the DateTime and not its display text.
                           propertyValueIndex = ((List<object>)teamCenterProperty.LovAttributeValue.ListOfValues)?.IndexOf(propertyValueInGrid) ?? -1;
                        }
                        else
                        {
                           // Other types match by text, so the grid value's ToString must equal
                           // the display string exactly.
                           propertyValueIndex = teamCenterProperty.LovAttributeValue.ListOfDisplayValues?.IndexOf(propertyValueInGrid.ToString()) ?? -1;
                        }

                        // A value not in the list gets no tooltip, rather than reading the
                        // descriptions out of range.
                        if (propertyValueIndex < 0)
                        {
                           return null;
                        }

                        // Assumes the descriptions are index-aligned with the value lists; a
                        // shorter description list would throw here.
                        return new ToolTipInfo((MultiLanguageString)teamCenterProperty.LovAttributeValue.ListOfDescriptions[propertyValueIndex]);
                     }
                  }
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Required standard tool tips sources
      /// </summary>
      protected override GridParts OnRequiredForGridParts
      {
         get
         {
            // Body tooltips come from the override above; header tooltips use the standard
            // behaviour.
            return GridParts.Body | GridParts.ColumnHeader | GridParts.RowHeader;
         }
      }
   }
}
