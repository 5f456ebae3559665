namespace Siemens.Automation.TcGateway.Ui
{
   /// <summary>
   /// Class to hold the category of the property
   /// </summary>
   internal class Category
   {
      // Property holding the Name of the category
      public string CategoryName { get; set; }

      /// <summary>
      /// Constructor initializes the category name
      /// </summary>
      /// <param name="categoryName">string value holding the category name.</param>
      public Category(string categoryName)
      {
         // The name is stored as given; null or empty is not rejected.
         CategoryName = categoryName;
      }
   }
}
