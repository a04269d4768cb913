namespace Maryblyt71.Core
{
   using System;

   /// <summary>
   /// Event args for removing data
   /// </summary>
   public class DataRemovedEventArgs : EventArgs
   {
   }
}
