/*
 * Bundles a list of linked tables and a list of cell modification states into one result object.
 * Both lists are copied at construction, so later edits to the caller's lists do not reach it.
 */
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;

namespace BelneLia.ASWXL.ASWWorkbookLib
{
    public class ExcelSheetResults
    {
        private List<LinkTable> mylinkedTables;
        private List<CellModifyState> myCellModifyStates;

        /// <summary>
        /// A null argument throws ArgumentNullException from the list copy constructor.
        /// </summary>
        public ExcelSheetResults(List<LinkTable> alinkedTables, List<CellModifyState> aCellModifyStates)
        {
            mylinkedTables = new List<LinkTable>(alinkedTables);
            myCellModifyStates = new List<CellModifyState>(aCellModifyStates);
        }
        public List<LinkTable> LinkedTables
        {
            get
            {
                return mylinkedTables;
            }
        }

        public List<CellModifyState> CellModifyStates
        {
            get
            {
                return myCellModifyStates;
            }
        }
    }
}
