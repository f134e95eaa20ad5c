// Stand-in for Excel's Range (no Excel and no COM here): an area of a sheet. What is set on it is
// kept on the sheet for the area's address; sizes and positions in points come from the column widths and row heights.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BelneLia.ASWXL.ASWWorkbookLib;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        internal const int MaxRow = 1048576;
        internal const int MaxColumn = 16384;

        private readonly int row1, column1, row2, column2;

        internal Range(Worksheet sheet, int row1, int column1, int row2, int column2)
        {
            Worksheet = sheet;
            this.row1 = Math.Min(row1, row2);
            this.row2 = Math.Max(row1, row2);
            this.column1 = Math.Min(column1, column2);
            this.column2 = Math.Max(column1, column2);
        }

        internal Worksheet Worksheet { get; }

        /// <summary>
        /// "B2", "B2:D2", "C:C" (whole columns) or "1:1048576" (whole rows).
        /// </summary>
        internal string Address
        {
            get
            {
                if (column1 == 1 && column2 == MaxColumn)
                    return row1 + ":" + row2;
                if (row1 == 1 && row2 == MaxRow)
                    return Helper.FindLeftChar(column1) + ":" + Helper.FindLeftChar(column2);
                string first = Helper.ConvertToExcelLocation(row1, column1);
                return row1 == row2 && column1 == column2 ? first : first + ":" + Helper.ConvertToExcelLocation(row2, column2);
            }
        }

        /// <summary>
        /// Numbers give that cell; an A1 address gives that area. Setting it sets the value.
        /// </summary>
        public dynamic this[object RowIndex, object ColumnIndex = null]
        {
            // Numeric indices count from the sheet's first cell, whatever area this is; Excel's
            // Range.Item counts them from the area's top-left cell.
            get
            {
                if (RowIndex is string)
                    return get_Range(RowIndex);
                return new Range(Worksheet, Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex), Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex));
            }
            set
            {
                Range target = this[RowIndex, ColumnIndex];
                target.Value = value;
            }
        }

        public Range get_Range(object Cell1, object Cell2 = null)
        {
            string[] corners = ((string)Cell1).ToUpperInvariant().Split(':');
            int[] first = Corner(corners[0], false);
            int[] last = Corner(corners[corners.Length - 1], true);
            return new Range(Worksheet, first[0], first[1], last[0], last[1]);
        }

        /// <summary>
        /// Row and column of one corner of an address; a part without a row or a column reaches the sheet's edge.
        /// </summary>
        private static int[] Corner(string corner, bool last)
        {
            string letters = new string(corner.TakeWhile(char.IsLetter).ToArray());
            string digits = corner.Substring(letters.Length);
            int column = letters.Aggregate(0, (number, letter) => number * 26 + letter - 'A' + 1);
            return new[]
            {
                digits.Length > 0 ? int.Parse(digits, CultureInfo.InvariantCulture) : last ? MaxRow : 1,
                letters.Length > 0 ? column : last ? MaxColumn : 1
            };
        }

        internal object Get(string name)
        {
            return (string)Worksheet.Area(Address, false)?.Attribute(name);
        }

        internal void Set(string name, object value)
        {
            Worksheet.Area(Address, true).SetAttributeValue(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Write-only here, while Excel's Range.Value can also be read.
        /// </summary>
        public object Value
        {
            set { Set("Value", value); }
        }

        /// <summary>
        /// Reads through this font give the stored text, or null when nothing was set, rather than
        /// the typed value Excel reports for the cells.
        /// </summary>
        public Font Font => new SheetFont(Get, Set);

        public object NumberFormat
        {
            set { Set("NumberFormat", value); }
        }

        public object HorizontalAlignment
        {
            set { Set("HorizontalAlignment", value); }
        }

        public void Merge()
        {
            Set("Merged", true);
        }

        public Validation Validation => new Validation(this);

        public double ColumnWidth
        {
            set
            {
                for (int column = column1; column <= column2; column++)
                    Worksheet.ColumnWidths[column] = value;
            }
        }

        public double RowHeight
        {
            set
            {
                for (int row = row1; row <= row2; row++)
                    Worksheet.RowHeights[row] = value;
            }
        }

        private double ColumnWidthOf(int column)
        {
            double width;
            return Worksheet.ColumnWidths.TryGetValue(column, out width) ? width : Worksheet.DefaultColumnWidth;
        }

        private double RowHeightOf(int row)
        {
            double height;
            return Worksheet.RowHeights.TryGetValue(row, out height) ? height : Worksheet.DefaultRowHeight;
        }

        private double ColumnPoints(int from, int to)
        {
            double points = 0;
            for (int column = from; column <= to; column++)
                points += (7 * ColumnWidthOf(column) + 5) * 0.75;
            return points;
        }

        private double RowPoints(int from, int to)
        {
            double points = 0;
            for (int row = from; row <= to; row++)
                points += RowHeightOf(row);
            return points;
        }

        public double Left => ColumnPoints(1, column1 - 1);

        public double Top => RowPoints(1, row1 - 1);

        public double Width => ColumnPoints(column1, column2);

        public double Height => RowPoints(row1, row2);

        /// <summary>
        /// Each of this area's columns that holds values gets the length of its longest text as its width.
        /// </summary>
        public void AutoFit()
        {
            // Only areas holding a Value count, measured in characters, while Excel measures the
            // displayed text in its font.
            Dictionary<int, double> widths = new Dictionary<int, double>();
            foreach (XElement area in Worksheet.Areas.Where(a => a.Attribute("Value") != null))
            {
                Range cells = get_Range((string)area.Attribute("Address"));
                for (int column = Math.Max(cells.column1, column1); column <= Math.Min(cells.column2, column2); column++)
                {
                    double width;
                    widths.TryGetValue(column, out width);
                    widths[column] = Math.Max(width, ((string)area.Attribute("Value")).Length);
                }
            }
            foreach (KeyValuePair<int, double> width in widths)
                Worksheet.ColumnWidths[width.Key] = width.Value;
        }
    }
}
