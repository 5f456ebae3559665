using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.UI.Controls.Grid;


namespace Siemens.Automation.TcGateway.Ui
{
   /// <summary>
   /// Supports for the grid showing custom properties
   /// </summary>
   internal class CustomPropertiesGridColumnSupport : StandardColumnSupport
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="CustomPropertiesGridColumnSupport"/> class.
      /// </summary>
      /// <param name="rootObjectsParent">parent browsable of the root browsable</param>
      /// <param name="genericBrowser">Generic browser container for the grid.</param>
      public CustomPropertiesGridColumnSupport(IBrowsable rootObjectsParent, IGenericBrowser genericBrowser) : base(rootObjectsParent, genericBrowser)
      {
      }

      /// <summary>
      /// Called when the column information is required.
      /// Takes the column infos of the base implementation, makes every column resizable
      /// and resets their cell editor, cell painter and cell description factory.
      /// </summary>
      protected override IList<BrowsableGridColumnInfo> OnCreateColumnInfos()
      {
         // Keeps the base column layout but removes its editors, painters and description
         // factories, so cells fall back to the grid's defaults or to per-cell editors.
         var columnInfos = base.OnCreateColumnInfos();

         foreach (var infos in columnInfos)
         {
            infos.AllowResize = true;
            infos.CellEditor = null;
            infos.CellPainter = null;
            infos.CellDescriptionFactory = null;
         }

         return columnInfos;
      }

      /// <summary>
      /// Called when a cell editor is required for a cell in the specified column.
      /// No cell editor is provided.
      /// </summary>
      protected override CellEditor OnCreateEditor(BrowsableGridColumnInfo columnInfo)
      {
         // Returning null means this column support never provides an editor itself.
         return null;
      }

      /// <summary>
      /// Called when a cell painter is required for a cell in the specified column.
      /// </summary>
      /// <param name="columnInfo">The column information.</param>
      protected override CellPainter OnCreatePainter(BrowsableGridColumnInfo columnInfo)
      {
         // Only validates the argument; like the editor, no painter is created here.
         if (columnInfo == null)
         {
            throw new ArgumentNullException("columnInfo");
         }
         return null;
      }
   }
}
