// Stand-in for the ASW helper's workbook (the helper drives Excel and links cells to a running simulation; neither
// is here). It opens and saves workbooks in the plain XML form of the Excel stand-in, and records each linked table
// in the workbook as a LinkedTable element.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using BelneLia.ASWXL.Helper.Exceptions;
using Microsoft.Office.Interop.Excel;

namespace BelneLia.ASWXL.Helper
{
    public class ASWWorkbook : IDisposable
    {
        private List<XElement> linkedTables = new List<XElement>();

        public Workbook UnderlyingObject { get; private set; }

        public void Open2(string path)
        {
            try
            {
                XElement workbook;
                using (FileStream file = File.OpenRead(path))
                    workbook = XElement.Load(file);
                UnderlyingObject = new Workbook(workbook);
                linkedTables = workbook.Elements("LinkedTable").ToList();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException)
            {
                throw new ASWExcelException("Cannot open " + path + ": " + e.Message, e);
            }
        }

        /// <summary>
        /// The attributes linked when a table names none.
        /// </summary>
        public StandardAttributes GetStandardAttributes()
        {
            return new StandardAttributes();
        }

        public void AddLinkedTable(Range range, string[] monikers, string[] attributes, string caseFile, string processID,
            string server, bool vertical, bool flag)
        {
            linkedTables.Add(new XElement("LinkedTable",
                new XAttribute("Worksheet", range.Worksheet.Name),
                new XAttribute("Address", range.Address),
                new XAttribute("Server", server),
                new XAttribute("CaseFile", caseFile),
                new XAttribute("ProcessID", processID),
                new XAttribute("Vertical", vertical.ToString()),
                new XAttribute("Attributes", string.Join(",", attributes)),
                monikers.Select(moniker => new XElement("Moniker", moniker))));
        }

        /// <summary>
        /// Writes the workbook to path + ".xlsm".
        /// </summary>
        public void SaveAs(string path, bool flag)
        {
            try
            {
                XElement workbook = UnderlyingObject.ToXml();
                workbook.Add(linkedTables.Select(table => new XElement(table)));
                using (FileStream file = File.Create(path + ".xlsm"))
                    workbook.Save(file);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new ASWExcelException("Cannot save " + path + ": " + e.Message, e);
            }
        }

        public void CloseWorkbook()
        {
            UnderlyingObject = null;
        }

        /// <summary>
        /// There is no Excel here to show the saved workbook in, so this does nothing.
        /// </summary>
        public Task LaunchWorkbookAsync()
        {
            return Task.FromResult(0);
        }

        public void Dispose()
        {
            CloseWorkbook();
        }
    }

    /// <summary>
    /// Stand-in for the helper's standard attributes: Value is the attribute linked by default.
    /// </summary>
    public class StandardAttributes
    {
        public string Value => "Value";
    }
}
