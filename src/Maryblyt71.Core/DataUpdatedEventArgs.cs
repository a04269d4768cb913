namespace Maryblyt71.Core
{
   using System;

   /// <summary>
   /// Event args for updating data
   /// </summary>
   public class DataUpdatedEventArgs : EventArgs
   {
   }
}
