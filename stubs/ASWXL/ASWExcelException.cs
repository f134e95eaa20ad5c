// Stand-in for the ASW helper's exception: thrown when a workbook can't be opened or saved.
using System;

namespace BelneLia.ASWXL.Helper.Exceptions
{
    public class ASWExcelException : Exception
    {
        public ASWExcelException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
