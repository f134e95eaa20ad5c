// Stand-in for Excel's Worksheet (no Excel and no COM here): what is set on the sheet's areas, its column widths,
// row heights and buttons, kept in memory as the elements of the plain XML form.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal const double DefaultColumnWidth = 8.43;
        internal const double DefaultRowHeight = 15;

        private readonly Sheets sheets;
        internal readonly Dictionary<int, double> ColumnWidths;
        internal readonly Dictionary<int, double> RowHeights;
        /// <summary>
        /// One Range element per area that got anything set, in the order first set.
        /// </summary>
        internal readonly List<XElement> Areas;
        private readonly List<XElement> buttons;

        internal Worksheet(Sheets sheets, XElement worksheet)
        {
            this.sheets = sheets;
            Name = (string)worksheet.Attribute("Name");
            ColumnWidths = worksheet.Elements("Column").ToDictionary(c => (int)c.Attribute("Index"), c => (double)c.Attribute("Width"));
            RowHeights = worksheet.Elements("Row").ToDictionary(r => (int)r.Attribute("Index"), r => (double)r.Attribute("Height"));
            Areas = worksheet.Elements("Range").Select(area => new XElement(area)).ToList();
            buttons = worksheet.Elements("Button").Select(button => new XElement(button)).ToList();
        }

        public string Name { get; set; }

        public Range Cells => new Range(this, 1, 1, Range.MaxRow, Range.MaxColumn);

        public Range Columns => Cells;

        public Range Range => Cells;

        public Range get_Range(object Cell1, object Cell2)
        {
            return Cells.get_Range(Cell1, Cell2);
        }

        public Buttons Buttons()
        {
            return new SheetButtons(buttons);
        }

        public void Delete()
        {
            sheets.Remove(this);
        }

        /// <summary>
        /// The element that keeps what is set on the area at this address; null, unless asked to add it.
        /// </summary>
        internal XElement Area(string address, bool add)
        {
            XElement area = Areas.Find(a => (string)a.Attribute("Address") == address);
            if (area == null && add)
            {
                area = new XElement("Range", new XAttribute("Address", address));
                Areas.Add(area);
            }
            return area;
        }

        internal XElement ToXml()
        {
            return new XElement("Worksheet", new XAttribute("Name", Name),
                ColumnWidths.OrderBy(c => c.Key).Select(c => new XElement("Column", new XAttribute("Index", c.Key), new XAttribute("Width", c.Value))),
                RowHeights.OrderBy(r => r.Key).Select(r => new XElement("Row", new XAttribute("Index", r.Key), new XAttribute("Height", r.Value))),
                Areas.Select(area => new XElement(area)),
                buttons.Select(button => new XElement(button)));
        }
    }
}
