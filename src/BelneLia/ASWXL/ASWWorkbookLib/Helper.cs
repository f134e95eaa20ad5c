/*
 * Static helpers that turn 1-based row and column numbers into A1-style cell and range strings for
 * laying out linked data tables, plus the setup of the sheet-name-to-model-class mapping. The
 * range builders read a TableAttributes value and shift their start by one row or column when the
 * table has a header row, label column or title. Whether the table is vertical decides which axis
 * the cells run along. Each builder ends by passing column numbers through FindLeftChar and
 * joining them with row numbers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;
using BelneLia.ASWXL.Helper;
using System.Xml;

namespace BelneLia.ASWXL.ASWWorkbookLib
{
    public static class Helper
    {
        public static void Init()
        {
            // Keys are upper-case sheet names, and FactorSets looks up FACTOR SETS here, so this
            // runs before sheet controls are built. Calling it again replaces the whole
            // dictionary.
            ASWWorkbookUtilities.sheetNameModelClassNameMapping = new Dictionary<string, string>() { { "SIMULATION", "Simulation" }, { "FACTOR SETS", "FactorSets" }, { "CALIBRATION SETS", "CalibrationSets" }, { "CALIBRATION", "Calibration" } };
        }

        /// <summary>
        /// Converts a 1-based column number to letters. Zero or a negative value skips the loop and
        /// gives an empty string.
        /// </summary>
        public static string FindLeftChar(int left)
        {
            int myLeft = left;
            StringBuilder sb = new StringBuilder();

            while (myLeft > 0)
            {
                // Subtracting 1 makes the scheme bijective, since spreadsheet columns have no zero
                // digit. For example, 28 gives "AB" and 26 gives "Z".
                char c = Convert.ToChar('A' + ((myLeft - 1) % 26));
                sb.Insert(0, c);
                myLeft = (myLeft - 1) / 26;
            }
            return sb.ToString();
        }

        public static string ConvertToExcelLocation(int rowIdx, int ColumnIdx)
        {
            return FindLeftChar(ColumnIdx) + rowIdx.ToString();
        }

        /// <summary>
        /// Builds the range of one data series. In a vertical table, index shifts the start row,
        /// one more when there is a column header, and the series runs down varCount rows in column
        /// currentLeft. A horizontal table swaps these roles. For example, a vertical table with a
        /// header, currentTop 2, currentLeft 3, index 0 and varCount 4 gives C3:C6.
        /// </summary>
        public static string GetDataRangeStr(TableAttributes attr, int currentTop, int currentLeft, int index, int varCount)
        {
            int row1;
            int row2;
            int col1;
            int col2;

            //Find the row and col numbers for the ranges.
            if (attr.vertical)
            {
                if (attr.hasColumnHeader)
                {
                    row1 = currentTop + index + 1;
                }
                else
                {
                    row1 = currentTop + index;
                }
                row2 = row1 + varCount - 1;
                col2 = col1 = currentLeft;
            }
            else
            {
                row2 = row1 = currentTop;
                if (attr.hasColumnHeader)
                {
                    col1 = currentLeft + index + 1;
                }
                else
                {
                    col1 = currentLeft + index;
                }
                col2 = col1 + varCount - 1;
            }
            return FindLeftChar(col1) + row1 + ":" + FindLeftChar(col2) + row2;
        }

        /// <summary>
        /// Uses the same offsets as GetDataRangeStr but returns only the last cell of that range,
        /// so the example there gives C6.
        /// </summary>
        public static string GetCellPosition(TableAttributes attr, int currentTop, int currentLeft, int index, int varCount)
        {
            int row1;
            int row2;
            int col1;
            int col2;

            if (attr.vertical)
            {
                if (attr.hasColumnHeader)
                {
                    row1 = currentTop + index + 1;
                }
                else
                {
                    row1 = currentTop + index;
                }
                row2 = row1 + varCount - 1;
                col2 = col1 = currentLeft;
            }
            else
            {
                row2 = row1 = currentTop;
                if (attr.hasColumnHeader)
                {
                    col1 = currentLeft + index + 1;
                }
                else
                {
                    col1 = currentLeft + index;
                }
                col2 = col1 + varCount - 1;
            }
            return FindLeftChar(col2) + row2;

        }

        /// <summary>
        /// The title spans the table's top row starting at attr.left, and its width comes from the
        /// XML. The child count of table is the number of results, and the child count of its first
        /// child is the number of variables. A vertical table spans one column per result. A
        /// horizontal one spans one column per variable, plus one when there is a column header. On
        /// an exception the message is logged and null is returned.
        /// </summary>
        public static string GetTitleRange(TableAttributes attr, XmlNode table)
        {
            string titleRange = null;
            int nResults = 0;
            int nVariables = 0;

            try
            {
                XmlNodeList resultNodes = table.ChildNodes;
                if (resultNodes != null && resultNodes.Count > 0)
                {
                    nResults = resultNodes.Count;
                    nVariables = resultNodes[0].ChildNodes.Count;
                }

                int branchWidth;
                if (attr.vertical)
                {
                    branchWidth = nResults - 1;
                }
                else
                {
                    if (attr.hasColumnHeader)
                    {
                        branchWidth = nVariables;
                    }
                    else
                    {
                        branchWidth = nVariables - 1;
                    }
                }

                titleRange = FindLeftChar(attr.left) + attr.top + ":" + FindLeftChar(attr.left + branchWidth) + attr.top;
            }
            catch (Exception excep)
            {
                Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "GetTitleRange", "Exception on create table title:" + excep.Message);
            }

            return titleRange;
        }

        /// <summary>
        /// In a vertical table the labels form a column at attr.left that starts below any header
        /// and ends at rowIdx + columnCount, so it covers columnCount + 1 cells. In a horizontal
        /// table they form a row of columnCount cells that starts one column right when there is a
        /// header and one row lower when there is a title.
        /// </summary>
        public static string GetLabelColumnRange(TableAttributes attr, int columnCount)
        {
            int rowIdx;
            int lastRowIdx;
            int colIdx;
            string labelRange;

            if (attr.vertical)
            {
                if (attr.hasColumnHeader)
                {
                    rowIdx = attr.top + 1;
                }
                else
                {
                    rowIdx = attr.top;
                }
                lastRowIdx = rowIdx + columnCount;

                labelRange = FindLeftChar(attr.left) + rowIdx + ":" + FindLeftChar(attr.left) + lastRowIdx;
            }
            else
            {
                if (attr.hasColumnHeader)
                {
                    colIdx = attr.left + 1;
                }
                else
                {
                    colIdx = attr.left;
                }
                int lastColIdx = colIdx + columnCount - 1;
                if (String.IsNullOrEmpty(attr.title))
                {
                    rowIdx = attr.top;
                }
                else
                {
                    rowIdx = attr.top + 1;
                }
                labelRange = FindLeftChar(colIdx) + rowIdx + ":" + FindLeftChar(lastColIdx) + rowIdx;
            }
            return labelRange;
        }

        /// <summary>
        /// The header row is attr.top, or one row lower when the table has a title. In a vertical
        /// table it runs across from attr.left over columnCount columns with a label column, and
        /// over columnCount + 1 without one. In a horizontal table it runs down from that row over
        /// columnCount + 1 cells.
        /// </summary>
        public static string GetHeaderRange(TableAttributes attr, int columnCount)
        {
            int rowIdx;
            int lastRowIdx;
            string headerRange;

            if (String.IsNullOrEmpty(attr.title))
            {
                rowIdx = attr.top;
            }
            else
            {
                rowIdx = attr.top + 1;
            }
            if (attr.vertical)
            {
                int lastIdx;
                if (attr.hasLabelColumn)
                {
                    lastIdx = attr.left + columnCount - 1;
                }
                else
                {
                    lastIdx = attr.left + columnCount;
                }
                headerRange = FindLeftChar(attr.left) + rowIdx + ":" + FindLeftChar(lastIdx) + rowIdx;
            }
            else
            {
                lastRowIdx = rowIdx + columnCount;
                headerRange = FindLeftChar(attr.left) + rowIdx + ":" + FindLeftChar(attr.left) + lastRowIdx;
            }
            return headerRange;
        }

        /// <summary>
        /// Packs the strings into an n-by-1 two-dimensional array, the shape used to write a column
        /// of values to a range in one assignment.
        /// </summary>
        public static object[,] MakeTestArray(string[] var)
        {
            Object[,] pArray = new Object[var.Length, 1];
            for (int j = 0; j < var.Length; j++)
            {
                pArray[j, 0] = var[j];
            }
            return pArray;
        }
    }
}
