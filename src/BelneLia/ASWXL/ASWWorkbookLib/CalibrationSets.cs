/*
 * Sheet model for the Calibration Sets sheet: it formats every cell to three decimals, labels B4
 * as Active Set and sizes column C. When the static name mapping has a CALIBRATION SETS entry, it
 * also places two form buttons over C1 and C2 whose names end with the mapped class name and whose
 * clicks run workbook macros; without that entry no buttons are added.
 */
using System;
using Microsoft.Office.Interop.Excel;
namespace BelneLia.ASWXL.ASWWorkbookLib
{
    class CalibrationSets : ModelBase
    {
        public CalibrationSets(Microsoft.Office.Interop.Excel.Workbook wb, Microsoft.Office.Interop.Excel.Worksheet ws) : base(wb, ws)
        {
            
        }
        protected override void CreateSheetControls()
        {            
            this.myTargetWorkSheet.Cells.NumberFormat = "0.000";
            this.myTargetWorkSheet.Cells[4, 2] = "Active Set";
            this.myTargetWorkSheet.Columns["C:C"].ColumnWidth = 18;
            // AutoFit runs after column C is set to 18, so C may take another width; the C1 and C2
            // changes below then set it to 20.
            this.myTargetWorkSheet.Columns.AutoFit();
            
            Buttons buttons = this.myTargetWorkSheet.Buttons();            
            string modelClassName;
            if (ASWWorkbookUtilities.sheetNameModelClassNameMapping.ContainsKey("CALIBRATION SETS"))
            {
                modelClassName = ASWWorkbookUtilities.sheetNameModelClassNameMapping["CALIBRATION SETS"];
                Range range = this.myTargetWorkSheet.Range["C1:C1"];
                range.ColumnWidth = 20;
                range.RowHeight = 35;
                // Each button takes the position and size of its cell after the width and height
                // changes, so it covers the resized cell.
                Microsoft.Office.Interop.Excel.Button btnMake = buttons.Add(range.Left, range.Top, range.Width, range.Height);
                btnMake.Name = "btnMakeActive_" + modelClassName;
                btnMake.Text = "Make Active";
                // OnAction names the workbook macro run when the button is clicked.
                btnMake.OnAction = "btnMake_Click";

                range = this.myTargetWorkSheet.Range["C2:C2"];
                range.ColumnWidth = 20;
                range.RowHeight = 35;
                Microsoft.Office.Interop.Excel.Button btnAverage = buttons.Add(range.Left, range.Top, range.Width, range.Height);
                btnAverage.Name = "btnAverage_" + modelClassName;
                btnAverage.Text = "Average";
                btnAverage.Font.Color = "5.9";
                btnAverage.OnAction = "btnAverage_Click";

                range = this.myTargetWorkSheet.Range["D2:D2"];
                range.ColumnWidth = 20;
                range.RowHeight = 35;
            
            }
        }        
    }
}
