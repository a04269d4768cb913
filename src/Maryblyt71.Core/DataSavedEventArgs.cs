namespace Maryblyt71.Core
{
   using System;

   /// <summary>
   /// Arguments passed for the data saved event
   /// </summary>
   public class DataSavedEventArgs : EventArgs
   {
      /// <summary>
      /// This holds the path of the data file written, not of its .props file.
      /// </summary>
      public string SaveFileName;
   }
}
