/*
 * Lays out the factor sets worksheet: every cell gets a three-decimal number format, B4 gets a
 * label, and form buttons are placed over cells C1 and C2. The first button is added in every
 * case, but it is named, labelled and tied to a macro only when the sheet-name mapping that
 * Helper.Init fills has a FACTOR SETS entry. The second button is created only in that case.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using BelneLia.ASWXL.Helper;

namespace BelneLia.ASWXL.ASWWorkbookLib
{
    internal class FactorSets : ModelBase
    {
        public FactorSets(Excel.Workbook wb, Excel.Worksheet ws)
            : base(wb, ws)
        {
        }

        protected override void CreateSheetControls()
        {
            myTargetWorkSheet.Cells.NumberFormat = "0.000";

            myTargetWorkSheet.Cells[4, 2] = "Active Set";
            // C1's position and size give the bounds of the first button, and column C is widened
            // before the buttons are added.
            Excel.Range objRange = myTargetWorkSheet.get_Range("C1", System.Type.Missing);
            myTargetWorkSheet.Columns.get_Range("C:C").ColumnWidth = 18;

            myTargetWorkSheet.Columns.AutoFit();

            Excel.Buttons objBtns = myTargetWorkSheet.Buttons();
            Excel.Button objNewButton = objBtns.Add(objRange.Left, objRange.Top, objRange.Width, objRange.Height);
            string strModelName;
            if (ASWWorkbookUtilities.sheetNameModelClassNameMapping.ContainsKey("FACTOR SETS"))
            {
                strModelName = ASWWorkbookUtilities.sheetNameModelClassNameMapping["FACTOR SETS"];
                // The button name ends with the model class name from the mapping, and OnAction
                // names the macro Excel runs when the button is clicked.
                objNewButton.Name = "btnMakeActive_" + strModelName;
                objNewButton.Text = "Make Active";
                objNewButton.OnAction = "btnMake_Click";

                objRange = myTargetWorkSheet.get_Range("C2", System.Type.Missing);
                objRange.ColumnWidth = 20;
                Excel.Button btnAverage = objBtns.Add(objRange.Left, objRange.Top, objRange.Width, objRange.Height);

                btnAverage.Name = "btnAverage_" + strModelName;
                btnAverage.Text = "Average";
                btnAverage.Font.Color = "5.9";
                btnAverage.OnAction = "btnAverage_Click";
            }
        }
    }
}
