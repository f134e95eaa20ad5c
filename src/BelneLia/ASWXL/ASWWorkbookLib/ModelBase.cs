#region Using directives

using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;

using Excel = Microsoft.Office.Interop.Excel;

using static BelneLia.ASWXL.ASWWorkbookLib.ASWWorkbookUtilities;
#endregion

namespace BelneLia.ASWXL.ASWWorkbookLib
{
    /// <summary>
    /// interface for creating an excel sheet
    /// </summary>
    interface IModel
    {
        ExcelSheetResults CreateExcelSheet(XmlNode workSheet, CallBackDelegate theCallBack);
    }
    /// <summary>
    /// Base class for implementing IModel
    /// </summary>
    public abstract class ModelBase : IModel
    {
        /// <summary>
        /// construction for ModelBase
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="ws"></param>
        protected ModelBase(Excel.Workbook wb, Excel.Worksheet ws)
        {
            // Both lists are owned by this instance and reused across calls to CreateExcelSheet,
            // which clears them before and after each build.
            linkedTables = new List<LinkTable>();
            theCellModifyStates = new List<CellModifyState>();

            myExcelWB = wb;
            myTargetWorkSheet = ws;
        }

        /// <summary>
        /// Create tables using monikers on the worksheet
        /// </summary>
        /// <param name="workSheet"></param>
        /// <param name="theCallback"></param>
        public ExcelSheetResults CreateExcelSheet(XmlNode workSheet, CallBackDelegate theCallback)
        {
            // Clearing first means a call that threw part way through an earlier build leaves no
            // stale tables or states behind.
            linkedTables.Clear();
            theCellModifyStates.Clear();

            // Add Tables to Worksheet.
            int addedTableCount = 0;

            // All tables are placed before any message, so message buttons are drawn over cells
            // that already hold table content.
            foreach (XmlNode aTable in from XmlNode pTable in workSheet.ChildNodes
                                       where pTable.Name == "Table"
                                       select pTable)
            {
                AddTabletoSheet(aTable);
                addedTableCount++;
                // The callback fires once per six tables, so a sheet with fewer than six tables
                // never reports progress.
                if (addedTableCount % 6 == 0)
                {
                    theCallback("Starting to Create Excel Link Table....");
                }
            }

            // Add Messages to Worksheet.
            foreach (XmlNode aMessage in from XmlNode pMessage in workSheet.ChildNodes
                                         where pMessage.Name == "Message"
                                         select pMessage)
            {
                AddMessageToSheet(aMessage);
            }

            // Subclasses add their own controls here, after every table and message exists on the
            // sheet.
            CreateSheetControls();

            // Return the linked tables and the cell modify states.
            ExcelSheetResults theCreationResults = new ExcelSheetResults(linkedTables, theCellModifyStates);

            // The results object gets the lists before they are cleared; if it holds the same list
            // instances rather than copies, clearing here would empty them, so keep this order in
            // mind when changing either side.
            linkedTables.Clear();
            theCellModifyStates.Clear();

            return theCreationResults;
        }

        protected abstract void CreateSheetControls();

        #region Protected Members

        /// <summary>
        /// Attempts to add the specified sheet's information to the main
        /// Excel worksheet
        /// </summary>
        /// <param name="table">the table we are adding to the excel
        /// workbook</param>
        protected virtual void AddTabletoSheet(XmlNode table)
        {
            // A fresh TableAttributes per table stops a title, label column or header flag from
            // one table carrying over to the next.
            attr = new TableAttributes();

            //Fill Table Attributes
            if (!attr.FillTableAttributes(table))
                return;

            //Add Table Body
            CreateTableBody(table);

            //Add Table Title if any
            CreateTableTitle(table);
        }

        /// <summary>
        /// Create the table body
        /// </summary>
        /// <param name="table"></param>
        protected virtual void CreateTableBody(XmlNode table)
        {
            if (attr.hasLabelColumn)
            {
                //Get Label column node
                XmlNode labelColumn = table.SelectSingleNode("LabelColumn");
                CreateLabelColumn(labelColumn);
            }

            //Get data Columns
            XmlNodeList DataColumnList = table.ChildNodes;
            // ChildNodes includes the LabelColumn node, so the header range is sized one larger
            // than the number of data columns whenever a label column exists.
            if (DataColumnList != null && DataColumnList.Count > 0)
            {
                if (attr.hasColumnHeader)
                    DefineHeaderColumnFont(DataColumnList.Count);

                // columnOrder counts only data columns, so a LabelColumn in any position does not
                // shift the data columns after it.
                int columnOrder = 0;
                foreach (XmlNode Column in DataColumnList)
                {
                    if (Column.Name == "LabelColumn")
                        continue;
                    CreateDataColumn(Column, columnOrder);
                    columnOrder++;
                }
            }
        }

        /// <summary>
        /// Create the table label column
        /// </summary>
        /// <param name="labelColumn"></param>
        protected virtual void CreateLabelColumn(XmlNode labelColumn)
        {
            if (!labelColumn.HasChildNodes)
                return;

            int currentTop;
            // A title takes the first row at attr.top, so labels start one row lower.
            if (string.IsNullOrEmpty(attr.title))
                currentTop = attr.top;
            else
                currentTop = attr.top + 1;
            int currentLeft = attr.left;

            try
            {
                DefineLabelColumnFont(labelColumn.ChildNodes.Count);

                //fill the label
                foreach (XmlNode label in labelColumn.ChildNodes)
                {
                    // Vertical tables list labels down a column, horizontal ones across a row.
                    // With a column header the cursor moves before writing, leaving the first cell
                    // free for the header; without one it writes and then moves.
                    if (attr.vertical)
                    {
                        if (attr.hasColumnHeader)
                        {
                            ++currentTop;
                            myTargetWorkSheet.Cells[currentTop, currentLeft] = label.InnerText;
                        }
                        else
                            myTargetWorkSheet.Cells[currentTop++, currentLeft] = label.InnerText;
                    }
                    else
                    {
                        if (attr.hasColumnHeader)
                        {
                            ++currentLeft;
                            myTargetWorkSheet.Cells[currentTop, currentLeft] = label.InnerText;
                        }
                        else
                            myTargetWorkSheet.Cells[currentTop, currentLeft++] = label.InnerText;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "CreateLabelColumn",
                    "Exception on fill label column:" + e.Message);
            }
        }

        protected virtual void DefineHeaderColumnFont(int columnCount)
        {
            string rangeText = Helper.GetHeaderRange(attr, columnCount);
            Excel.Range headerRange = myTargetWorkSheet.Range[rangeText];
            headerRange.Font.Bold = true;
            headerRange.Font.Size = 12;
        }
        /// <summary>
        /// Creates the data columns for a particular table
        /// </summary>
        /// <param name="column"></param>
        /// <param name="orderCount">the count of this data column within its parent</param>
        protected virtual void CreateDataColumn(XmlNode column, int orderCount)
        {
            // A data column with no cells writes nothing, not even its Label header.
            if (column == null || column.ChildNodes == null || column.ChildNodes.Count <= 0)
                return;

            int currentTop, currentLeft;
            attr.GetCurrentDataArrayPosition(orderCount, out currentTop, out currentLeft);

            try
            {
                if (column.Attributes["Label"] != null)
                {
                    myTargetWorkSheet.Cells[currentTop, currentLeft] = column.Attributes["Label"].Value;
                }
            }
            catch (Exception e)
            {
                Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "CreateDataColumn",
                    "Exception on fill data column header:" + e.Message);
            }

            List<string> theMonikers = new List<string>();

            int MonikersIndex = 0;
            int ListOfMonikerIndex = 0;

            try
            {
                XmlNode theLastUnknownVariableNode = null;
                foreach (XmlNode theCell in column.ChildNodes)
                {
                    // ListOfMonikerIndex is the position within the current run of monikers. It
                    // resets to 0 on each Unknown.0 entry, so the next moniker is at 1.
                    ++ListOfMonikerIndex;

                    var theMonikerXMLNode = theCell.SelectSingleNode("Moniker");

                    // A cell without a Moniker in the Configuration XML ends the column.
                    if (theMonikerXMLNode == null)
                        return;

                    var theMonikerName = theMonikerXMLNode.InnerText;

                    // If we are dealing with an Unknown Table Entry, the set of linked monikers has been broken by
                    // a nonnumeric entry.
                    if (theMonikerName.Contains("Unknown.0"))
                    {
                        // Only Create a new table if we have a set of monikers.
                        if (theMonikers == null || theMonikers.Count == 0)
                            ++MonikersIndex;
                        else
                        {
                            CreateTable(currentTop, currentLeft, MonikersIndex, theMonikers, theLastUnknownVariableNode);

                            MonikersIndex += (theMonikers.Count + 1);
                            theMonikers = new List<string>();
                        }
                        ListOfMonikerIndex = 0;

                        theLastUnknownVariableNode = theCell;
                    }
                    else
                    {
                        // Add to the List of Monikers we are building.
                        theMonikers.Add(theMonikerName);
                        theMonikerName = "";

                        var theCellPosition = Helper.GetCellPosition(attr, currentTop, currentLeft, MonikersIndex, ListOfMonikerIndex);
                        // Every moniker node must carry a ModifyState attribute; without it this
                        // throws and the catch below drops the rest of the column.
                        var theModifyState = theMonikerXMLNode.Attributes["ModifyState"].Value;
                        theCellModifyStates.Add(new CellModifyState(myTargetWorkSheet, theCellPosition, theModifyState));

                        // Only cells with PossibleValue children get a drop-down list.
                        if (theCell.SelectNodes("PossibleValue").Count > 0)
                        {
                            var theCellRange = myTargetWorkSheet.Range[theCellPosition];
                            DropDownManager.CreateDropDown(theCell, theCellRange);
                        }
                    }
                }

                // Links the final run, if the column does not end on Unknown.0.
                if (theMonikers.Count > 0)
                    CreateTable(currentTop, currentLeft, MonikersIndex, theMonikers, theLastUnknownVariableNode);
            }
            catch (Exception e)
            {
                Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "CreateDataColumn",
                    "Exception on fill the variable:" + e.Message);
            }
        }

        /// <summary>
        /// Creates a LinkTable for a set of monikers and adds it to the linked tables
        /// </summary>
        /// <param name="currentTop"></param>
        /// <param name="currentLeft"></param>
        /// <param name="Index"></param>
        /// <param name="theMonikers"></param>
        /// <param name="LastUnknownVar"></param>
        protected void CreateTable(int currentTop, int currentLeft, int Index, List<string> theMonikers, XmlNode LastUnknownVar)
        {
            // A run of one moniker that follows an Unknown.0 entry is widened to include that
            // entry: the range starts one cell earlier and the Unknown.0 moniker is placed first.
            if ((theMonikers.Count == 1) && (LastUnknownVar != null))
            {
                string theLabelString = LastUnknownVar.SelectSingleNode("Moniker").InnerText;

                --Index;

                // Copying before the insert leaves the caller's list unchanged.
                theMonikers = new List<string>(theMonikers);
                theMonikers.Insert(0, theLabelString);
            }

            Excel.Range monikerRange = myTargetWorkSheet.Range[Helper.GetDataRangeStr(attr, currentTop, currentLeft, Index, theMonikers.Count)];
            var theMonikersArray = theMonikers.ToArray();
            LinkTable tempLinkTable = new LinkTable(monikerRange, theMonikersArray, this.attr.vertical, null);

            linkedTables.Add(tempLinkTable);
        }

        protected virtual void DefineLabelColumnFont(int columnCount)
        {
            if (columnCount <= 0)
                return;

            string rangeText = Helper.GetLabelColumnRange(attr, columnCount);
            Excel.Range labelColumnRange = myTargetWorkSheet.Range[rangeText];
            labelColumnRange.Font.Bold = true;
            labelColumnRange.Font.Size = 12;
        }
        /// <summary>
        /// Create the table title
        /// </summary>
        /// <param name="table"></param>
        protected virtual void CreateTableTitle(XmlNode table)
        {
            if (string.IsNullOrEmpty(attr.title))
                return;

            // Columns are autofitted before the title is merged, so the long title text does not
            // widen the first column.
            myTargetWorkSheet.Columns.AutoFit();

            string rangeString = Helper.GetTitleRange(attr, table);

            // The title goes in the top-left cell, which is the first cell of the merged range.
            myTargetWorkSheet.Cells[attr.top, attr.left] = attr.title;
            Excel.Range temprange = myTargetWorkSheet.Range[rangeString];
            temprange.Merge();
            temprange.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
            temprange.Font.Bold = true;
            temprange.Font.Size = 16;
        }

        /// <summary>
        /// The message's Object attribute is written to B2 of the sheet named HiddenWorkBook before
        /// the button is made; if the sheet or the attribute is missing, no button is added.
        /// </summary>
        protected virtual void AddMessageToSheet(XmlNode message)
        {
            Excel.Range currentCell = GetTopLeftCellFromNode(message);
            Excel.Button theButton;
            XmlAttribute theVisibleName;
            try
            {
                Excel.Worksheet theHiddenSheet = myExcelWB.Worksheets["HiddenWorkBook"];
                theHiddenSheet.Range["B2"].Value = message.Attributes["Object"].Value;
            }
            catch (Exception e)
            {
                Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "AddMessageToSheet", "Failed to create message " + message.InnerText +
                    "\nFailed because of " + e.Message);
                return;
            }

            Excel.Buttons theButtons = myTargetWorkSheet.Buttons();
            // The button covers exactly one cell, the one given by the Top and Left attributes.
            theButton = theButtons.Add(currentCell.Left, currentCell.Top, currentCell.Width, currentCell.Height);
            // The element text is the button name and the macro base name, so a message Foo runs
            // the macro Foo_Click. VisibleName, if present, only changes the caption.
            theButton.Name = message.InnerText;
            theButton.Text = message.InnerText;
            theVisibleName = message.Attributes["VisibleName"];
            if (theVisibleName != null)
                theButton.Text = theVisibleName.InnerText;
            theButton.Font.Color = "5.9";
            var theEvent = message.InnerText + "_Click";
            theButton.OnAction = theEvent;
        }

        /// <summary>
        /// A missing or non-numeric Top or Left falls back to 1, so a bad message node places its
        /// button at A1.
        /// </summary>
        protected virtual Excel.Range GetTopLeftCellFromNode(XmlNode Node)
        {
            int left = 1;
            int top = 1;

            if (Node.Attributes["Top"] != null)
            {
                if (!int.TryParse(Node.Attributes["Top"].Value, out top))
                {
                    Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "GetTopLeftCellFromNode", "Top value not correctly defined, defaulting to 1");
                    top = 1;
                }
            }

            if (Node.Attributes["Left"] != null)
            {
                if (!int.TryParse(Node.Attributes["Left"].Value, out left))
                {
                    Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "GetTopLeftCellFromNode", "left value not correctly defined, defaulting to 1");
                    left = 1;
                }
            }

            return myTargetWorkSheet.Cells[top, left];
        }
        #endregion

        #region Protected Data
        /// <summary>
        /// Attributes for defining the table
        /// </summary>
        private TableAttributes attr;
        /// <summary>
        /// A List of LinkTable objects in the worksheet
        /// </summary>
        private List<LinkTable> linkedTables;
        /// <summary>
        /// A List of CellModifyState objects in the worksheet
        /// </summary>
        private List<CellModifyState> theCellModifyStates;

        /// <summary>
        /// Excel workbook object
        /// </summary>
        private Excel.Workbook myExcelWB;
        /// <summary>
        /// Excel worksheet object
        /// </summary>
        protected Excel.Worksheet myTargetWorkSheet;
        #endregion
    }

    #region Class Simulation

    /// <summary>
    /// Adds no sheet controls; it only uses the base table and message layout.
    /// </summary>
    class Simulation : ModelBase
    {
        public Simulation(Excel.Workbook wb, Excel.Worksheet ws) : base(wb, ws)
        {
        }

        protected override void CreateSheetControls()
        {
        }
    }
    #endregion

    /// <summary>
    /// 
    /// Tables are mapped into a spread sheet the same way in the report sheet and the input sheet.

    /// A table is a set of values of monikers from XML, and the table can have a title.

    /// There are supported two ways to build a table, vertical and horizontal. 
    ///Tables are tied in 

    /// •	the ASW Configuration XML file 

    ///<Table Name  = ”MyTable” Vertical = “true|false” Title=”MyArrayTitle” Top = “20” Left = “10”>

    ///<Table Name = ”MyTable” Vertical = ”true|false” Top = “20” Left = “10”>

    /// Vertical:
    ///--Set true, the table set will be aligned vertically. The title of each column should be set in the DataColumn in XML configuration file. The Title field appears as the first row in the table.
    ///--Set false, the table set will be aligned horizontally. The title of each row should be set in the LabelColumn in XML configuration file. The Title field appears as the first column in the table.

    /// Title: 
    ///--the title of the data array provided as the title on the label column side.
    ///--Title is not a required field.
    /// 
    /// </summary>
    public class TableAttributes
    {
        public bool vertical { get; set; }
        public bool hasLabelColumn { get; set; }
        public bool hasColumnHeader { get; set; }
        public string title { get; set; }
        public int top { get; set; }
        public int left { get; set; }

        /// <summary>
        /// fill the table attribute from xml file
        /// </summary>
        /// <param name="table">the table node</param>
        /// <returns></returns>
        public bool FillTableAttributes(XmlNode table)
        {
            int top_Temp = 0;
            int left_Temp = 0;

            // Get Table Attributes.
            if (table.Attributes["Vertical"] != null)
            {
                bool tbIsVertical;
                if (!bool.TryParse(table.Attributes["Vertical"].Value, out tbIsVertical))
                {
                    Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "GetTableAttributes", "Attributes Vertical format is wrong");
                    return false;
                }
                this.vertical = tbIsVertical;
            }
            else
            {
                Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "GetTableAttributes", "No Attributes Vertical is defined.");
                return false;
            }

            if (table.Attributes["Title"] != null)
            {
                this.title = table.Attributes["Title"].Value;
            }

            if (table.Attributes["Top"] != null)
            {
                // Top and Left are 1-based row and column numbers; 0 or a negative value rejects
                // the whole table.
                if ((!int.TryParse(table.Attributes["Top"].Value, out top_Temp)) ||
                    (top_Temp < 1))
                {
                    Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "GetTableAttributes", "Attributes Top value is wrong");
                    return false;
                }
                this.top = top_Temp;
            }
            else
            {
                Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "GetTableAttributes", "No Attributes Top is defined.");
                return false;
            }

            if (table.Attributes["Left"] != null)
            {
                if ((!int.TryParse(table.Attributes["Left"].Value, out left_Temp)) ||
                    (left_Temp < 1))
                {
                    Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "GetTableAttributes", "Attributes Left value is wrong");
                    return false;
                }
                this.left = left_Temp;
            }
            else
            {
                Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "GetTableAttributes", "No Attributes Left is defined.");
                return false;
            }

            //check if table has data column with label
            XmlNodeList DataColumnList = table.ChildNodes;
            
            if ((DataColumnList != null) && (DataColumnList.Count > 0))
            {
                foreach (XmlNode Column in DataColumnList)
                {
                    // hasColumnHeader is set if any child with cells has a non-empty Label, the
                    // LabelColumn included.
                    if (Column == null || Column.ChildNodes == null ||
                        Column.ChildNodes.Count <= 0 || Column.Attributes["Label"] == null ||
                        string.IsNullOrEmpty(Column.Attributes["Label"].Value))
                    {
                        continue;
                    }
                    else
                    {
                        this.hasColumnHeader = true;
                        break;
                    }
                }
            }

            // An empty LabelColumn element counts as no label column, so it shifts no data
            // positions.
            if ((table.SelectSingleNode("LabelColumn") != null) &&
                (table.SelectSingleNode("LabelColumn").HasChildNodes))
            {
                this.hasLabelColumn = true;
            }

            return true;
        }

        /// <summary>
        /// Gets the top and left cell of a data column, according to the table orientation
        /// </summary>
        /// <param name="columnOrder"></param>
        /// <param name="top"></param>
        /// <param name="left"></param>
        public void GetCurrentDataArrayPosition(int columnOrder, out int top, out int left)
        {
            if (vertical)
            {
                //get top of current column
                if (string.IsNullOrEmpty(title))
                {
                    top = this.top;
                }
                else
                {
                    top = this.top + 1;
                }
                //get left of current column
                if (hasLabelColumn)
                {
                    // With a label column in a vertical table, data column 0 starts one column
                    // right of attr.left. Example: Left=10 with a label column gives data columns
                    // at 11, 12, and so on.
                    left = this.left + columnOrder  + 1;
                }
                else
                {
                    left = this.left + columnOrder;
                }
            }
            else
            {
                //get top of current column
                if (string.IsNullOrEmpty(title))
                {
                    // In a horizontal table each data column is a row. Example: Top=20, a title
                    // and a label column place data column 0 at row 22, below the title row and
                    // the label row.
                    if (hasLabelColumn)
                    {
                        top = this.top + columnOrder +1;
                    }
                    else
                    {
                        top = this.top + columnOrder;
                    }
                }
                else
                {
                    if (hasLabelColumn)
                    {
                        top = this.top + columnOrder + 2;
                    }
                    else
                    {
                        top = this.top + columnOrder + 1;
                    }
                }
                //get left of current column
                left = this.left;
            }
        }
    }
}
