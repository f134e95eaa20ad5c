/*
 * Records one cell's address and state text while a sheet is built, and applies its font
 * formatting only later, when SetState is called. Specified cells get dark blue bold text and
 * Adjustable cells blue italic text; any other state leaves the cell unchanged.
 */
using Microsoft.Office.Interop.Excel;

namespace BelneLia.ASWXL.ASWWorkbookLib
{
    public class CellModifyState
    {
        
        private string myCellLocation;
        private string myState;
        private Worksheet myWorkSheet;
        /// <summary>
        /// OLE colour values are computed once and shared by all instances, in the form Excel's
        /// Font.Color takes.
        /// </summary>
        static object specifiedColor = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.DarkBlue);
        static object adjustableColor = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Blue);

        public CellModifyState(Worksheet theWorkSheet, string cellLocation, string theState)
        {
            myWorkSheet = theWorkSheet;
            myCellLocation = cellLocation;
            myState = theState;
            
        }
        public void SetState()
        {
            Range currentCell =  myWorkSheet.Range[myCellLocation, System.Type.Missing];
            if (myState == "Specified")
            {
                Font xlFont = currentCell.Font;
                xlFont.Color = specifiedColor;
                xlFont.Bold = true;
            }
            else if (myState == "Adjustable")
            {
                Font xlFont = currentCell.Font;
                xlFont.Color = adjustableColor;
                xlFont.Italic = true;
            }
        }
    }
}
