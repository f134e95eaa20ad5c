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
            // The "Make Active" button is sized and placed to cover cell C1 exactly, using this
            // range's position and size.
            Excel.Range objRang = myTargetWorkSheet.get_Range("C1", System.Type.Missing);
            myTargetWorkSheet.Columns.get_Range("C:C").ColumnWidth = 18;

            myTargetWorkSheet.Columns.AutoFit();

            // Both buttons are added through this same Buttons collection, so the second Add does
            // not replace the first.
            Excel.Buttons objBtns = myTargetWorkSheet.Buttons();
            Excel.Buttons objNewBtns = objBtns;
            Double left = (double)(objRang.Left);
            Double top = (double)(objRang.Top);
            Double width = (double)(objRang.Width);
            Excel.Button objNewButton = objNewBtns.Add(left, top, width, (double)(objRang.Height));
            string strModelName;
            // Without Helper.Init having filled the mapping, neither button gets a name, caption
            // or macro. The first button is still added to the sheet, unnamed.
            if (ASWWorkbookUtilities.sheetNameModelClassNameMapping.ContainsKey("FACTOR SETS"))
            {
                strModelName = ASWWorkbookUtilities.sheetNameModelClassNameMapping["FACTOR SETS"];
                objNewButton.Name = "btnMakeActive_" + strModelName;
                objNewButton.Text = "Make Active";
                objNewButton.OnAction = "btnMake_Click";

                // C2 is widened before its Left, Top and Width are read, so the "Average" button
                // picks up the new width.
                objRang = myTargetWorkSheet.get_Range("C2", System.Type.Missing);
                objRang.ColumnWidth = 20;
                Excel.Buttons objBtnsFactor = objBtns;
                left = (double)(objRang.Left);
                top = (double)(objRang.Top);
                width = (double)(objRang.Width);
                Excel.Button btnFactorSet = objBtnsFactor.Add(left, top, width, (double)(objRang.Height));

                btnFactorSet.Name = "btnAverage_" + strModelName;
                btnFactorSet.Text = "Average";
                btnFactorSet.Font.Color = "5.9";
                btnFactorSet.OnAction = "btnAverage_Click";
            }
        }
    }
}
