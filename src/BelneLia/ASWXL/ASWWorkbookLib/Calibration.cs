/*
 * Sheet model for sheets named Calibration; it adds no controls of its own.
 */
using Microsoft.Office.Interop.Excel;
namespace BelneLia.ASWXL.ASWWorkbookLib
{
    class Calibration : ModelBase
    {
        public Calibration(Microsoft.Office.Interop.Excel.Workbook wb, Worksheet ws)
            : base(wb, ws)
        { 
        
        }
        protected override void CreateSheetControls()
        {
        }

    }
}
