using System;

namespace PELRAVIA
{
   public class InvalidDocumentVersionException : Exception
   {
      public InvalidDocumentVersionException(uint v)
         : base("Invalid PELRAVIA Document Version: " + v.ToString())
      {
      }
   };

   // Don't change the values of these.  They are being serialized.
   internal class Common
   {
      /// <summary>
      /// Each constant must equal its PELRAVIA_TYPE member, since both name the same serialized
      /// type byte.
      /// </summary>
      public const int PELRAVIA_TYPE_BOOLEAN_TRUE = (int)PELRAVIA_TYPE.BOOLEAN_TRUE;
      public const int PELRAVIA_TYPE_BOOLEAN_FALSE = (int)PELRAVIA_TYPE.BOOLEAN_FALSE;
   }
}
