/*
 * Holds what is needed to add one linked table to a workbook: the range where it starts, the
 * variable monikers, an optional attribute list and whether it runs vertically. AddLinkedTable
 * passes these to the workbook and uses the workbook's standard attributes when none were given.
 * Exceptions are logged rather than thrown.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using BelneLia.ASWXL.Helper;

namespace BelneLia.ASWXL.ASWWorkbookLib
{
    public class LinkTable
    {
        /// <summary>
        /// The parameterless form leaves every property null or false, to be assigned afterwards.
        /// </summary>
        public LinkTable()
        {
            OffsetRange = null;
            Variables = null;
            Attributes = null;
            Vertical = false;
        }

        public LinkTable(Excel.Range pOffRange, string[] linkedMonikers, bool bVert, string[] pAttributes = null)
        {
            OffsetRange = pOffRange;
            Variables = linkedMonikers;
            Vertical = bVert;
            Attributes = pAttributes;
        }

        public Excel.Range OffsetRange { set; get; }
        public string[] Variables { set; get; }
        public string[] Attributes { set; get; }
        public bool Vertical { set; get; }

        public void AddLinkedTable(ASWWorkbook pWorkbook, string filePath, string processID)
        {
            try
            {
                string[] attributes = Attributes;

                if (attributes == null)
                {
                    attributes = new string[] { pWorkbook.GetStandardAttributes().Value };
                }

                // The provider name and the final flag are fixed for every table added through
                // this method.
                pWorkbook.AddLinkedTable(OffsetRange, Variables, attributes, filePath, processID, "AspenHysys", Vertical, true);
            }
            catch (Exception ee)
            {
                Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "FillDataColumn", "Exception on create data table:" + ee.Message);
            }
        }
    }
}
