// Stand-in for Excel's object model (no Excel and no COM here): the application settings, a workbook and its
// sheets, kept in memory and read from and written to the plain XML form of the ASW helper's stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool DisplayAlerts { get; set; } = true;
        public bool ScreenUpdating { get; set; } = true;
        public bool EnableEvents { get; set; } = true;
        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;
    }

    public class Workbook
    {
        internal Workbook(XElement workbook)
        {
            Worksheets = new Sheets(workbook.Elements("Worksheet"));
        }

        public Application Application { get; } = new Application();
        public Sheets Worksheets { get; }

        internal XElement ToXml()
        {
            return new XElement("Workbook", Worksheets.ToXml());
        }
    }

    public class Sheets
    {
        private readonly List<Worksheet> sheets;

        internal Sheets(IEnumerable<XElement> worksheets)
        {
            sheets = worksheets.Select(sheet => new Worksheet(this, sheet)).ToList();
        }

        public int Count => sheets.Count;

        /// <summary>
        /// A sheet by its name, ignoring case, or by its 1-based number; like Excel, it throws when there is none.
        /// </summary>
        public Worksheet this[object Index]
        {
            get
            {
                Worksheet sheet = Index is string name
                    ? sheets.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                    : sheets.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                if (sheet == null)
                    throw new COMException("Invalid index.", unchecked((int)0x8002000B));
                return sheet;
            }
        }

        /// <summary>
        /// Adds a new sheet after the sheet After.
        /// </summary>
        public Worksheet Add(object Before, object After, object Count, object Type)
        {
            Worksheet sheet = new Worksheet(this, new XElement("Worksheet", new XAttribute("Name", "Sheet" + (sheets.Count + 1))));
            sheets.Insert(sheets.IndexOf((Worksheet)After) + 1, sheet);
            return sheet;
        }

        internal void Remove(Worksheet sheet)
        {
            sheets.Remove(sheet);
        }

        internal IEnumerable<XElement> ToXml()
        {
            return sheets.Select(sheet => sheet.ToXml());
        }
    }
}
