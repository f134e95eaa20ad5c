/*
 * Builds an Excel macro workbook from an XML description on a background task, reporting progress
 * and failures through a string callback. A run deletes any old output file, opens a template
 * workbook, turns off Excel alerts, events, screen updating and automatic calculation, then turns
 * each WorkSheet node into a sheet whose model object hands back linked tables and cell formatting
 * states to collect. After all nodes are processed, Simulation or Calibration sheets that the XML
 * did not name are deleted, the collected formatting is applied, then the linked tables, and Excel
 * settings are restored before saving, closing and launching the file. The fields ws, wb and the
 * two sheet flags are shared between these steps, so the methods must run in this order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using BelneLia.ASWXL.Helper.Exceptions;
using BelneLia.ASWXL.Helper;
using Microsoft.Office.Interop.Excel;
using System.Reflection;
using System.Globalization;

namespace BelneLia.ASWXL.ASWWorkbookLib
{
    /// <summary>
    /// Utilities to create the XL based ASW file
    /// </summary>
    public partial class ASWWorkbookUtilities
    {
        #region Private Declarations

        /// <summary>
        /// Wrapper created and disposed inside WorkOnExcel; its UnderlyingObject becomes wb.
        /// </summary>
        private ASWWorkbook aswWorkbook = null;
        private Microsoft.Office.Interop.Excel.Workbook wb = null;
        /// <summary>
        /// Sheet currently being built; CreateHysysWorksheet sets it and SheetCreatorFactory reads
        /// it, so it must be set before the factory runs.
        /// </summary>
        private Worksheet ws = null;

        /// <summary>
        /// Set when the XML names a Simulation or Calibration sheet; RemoveUnusedWorksheets deletes
        /// the sheet of each flag still false.
        /// </summary>
        private bool hasCalibration = false;
        private bool hasSimulation = false;
        /// <summary>
        /// Case file path and process ID (as text), passed to every linked table when
        /// AddLinkedTables creates it.
        /// </summary>
        private string caseFilePath = null;
        private string processID = null;
        /// <summary>
        /// Filled from each sheet model's results while sheets are built and used afterwards, so
        /// links and formats are applied only once all sheets exist.
        /// </summary>
        private List<LinkTable> myLinkedTables;
        private List<CellModifyState> myCellModifyStates;
        /// <summary>
        /// Static, so shared by all instances; CalibrationSets reads it under the key CALIBRATION
        /// SETS to name its buttons.
        /// </summary>
        public static Dictionary<string, string> sheetNameModelClassNameMapping = null;

        #endregion

        #region Events

        /// <summary>
        /// Receives progress text, "FailedSave" on failure and an empty string when a run ends.
        /// </summary>
        private CallBackDelegate callback;
        public delegate void CallBackDelegate(string report);

        #endregion
        #region Constructor

        /// <summary>
        /// Constructor for ASWWorkbookUtilities class
        /// </summary>
        public ASWWorkbookUtilities(CallBackDelegate callback)
        {
            // Instance of delegate
            this.callback = callback;
            myLinkedTables = new List<LinkTable>();
            myCellModifyStates = new List<CellModifyState>();
            //
            // Create and Initialize the components of the XL Workbook.
            //
            this.aswWorkbook = null;
            this.wb = null;
            this.ws = null;
            this.hasCalibration = false;
            this.hasSimulation = false;
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Creates the ASW file for the given case file in input 
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <returns>true/false</returns>
        public bool CreateHysysASW(string xml, string filePath, string savePath, int processId)
        {
            caseFilePath = filePath;
            processID = processId.ToString();
            // Cleared per run so states, links and sheet flags from a previous workbook are not reapplied.
            myCellModifyStates.Clear();
            myLinkedTables.Clear();
            hasSimulation = hasCalibration = false;
            // Work runs on a background task, so this method returns true before the workbook
            // exists; a failed build is logged and reported as "FailedSave", and the final empty
            // callback always fires, even after a failure.
            Task.Run(() =>
            {
                try
                {
                    WorkOnExcel(xml, savePath);
                }
                catch (Exception ex)
                {
                    Logger.WriteString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "CreateHysysASW", "Launch multi thread exception:" + ex.Message);
                }
                finally
                {
                    callback("");
                }
            });
            return true;
        }

        /// <summary>
        /// Does the whole build synchronously on the background task; each failure path sends
        /// FailedSave and logs the message.
        /// </summary>
        private void WorkOnExcel(string xml, string savePath)
        {
            #region Excel Operation
            try
            {
                // An old .xlsm that cannot be removed stops the run before the template is opened.
                if (!DeleteOldFile(savePath))
                {
                    callback("FailedSave");
                    return;
                }
                // The using block disposes the wrapper on every path, including after a failed
                // save.
                using (aswWorkbook = new ASWWorkbook())
                {
                    // Template path is fixed relative to the application's base directory, not to
                    // the case file or the save path.
                    string templateFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\Support\Reactor Excel View Definition\ASWTemplate.xlsm";

                    //Open the ASW template file
                    aswWorkbook.Open2(templateFilePath);
                    wb = aswWorkbook.UnderlyingObject;
                    // Turn off XL alerts and screen updating while processing XL
                    wb.Application.DisplayAlerts = false;
                    //Avoid screen refreshing during the worksheets creation
                    wb.Application.ScreenUpdating = false;
                    // Events and automatic calculation stay off while sheets are built and are
                    // switched back on only after links are added, just before saving.
                    wb.Application.EnableEvents = false;
                    wb.Application.Calculation = XlCalculation.xlCalculationManual;
                    Helper.Init();
                    // Load the XML file and pass to method that processes the XL sheets.
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(xml);
                    // Each WorkSheet element directly under the HysysToExcelWorkbook root becomes
                    // one sheet, in document order.
                    XmlNodeList xmlNodes = xmlDoc.SelectNodes(Constants.WORKSHEETPATH);
                    //The number of the nodes will be the number of the new worksheets available
                    GetWorkbookDataFromXML(xmlNodes);
                    // Must run after all sheets are built, because the flags are set only while
                    // the XML nodes are processed.
                    RemoveUnusedWorksheets();
                    callback("Starting to Create Excel Link Table....");
                    // Formats go first and report 0–50% progress; linked tables then report
                    // 50–100%.
                    AddModStateFormats();

                    AddLinkedTables();

                    //At the end restore the ScreenUpdating to True - allow the screen update
                    wb.Application.ScreenUpdating = true;

                    wb.Application.EnableEvents = true;
                    wb.Application.Calculation = XlCalculation.xlCalculationAutomatic;
                    try
                    {
                        // A save failure here is caught so the workbook is still closed; it is
                        // then not launched.
                        aswWorkbook.SaveAs(savePath, true);

                        wb.Application.DisplayAlerts = true;

                        aswWorkbook.CloseWorkbook();

                        aswWorkbook.LaunchWorkbookAsync();

                    }
                    catch (ASWExcelException aswException)
                    {
                        callback("FailedSave");
                        Logger.WriteString(DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss"), "WorkOnExcel", "ASWExcelException:" + aswException.Message);

                        // Alerts are switched back on before closing, as on the success path.
                        wb.Application.DisplayAlerts = true;

                        aswWorkbook.CloseWorkbook();
                    }
                }
            }
            catch (ASWExcelException aswException)
            {
                callback("FailedSave");
                Logger.WriteString(DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss"), "WorkOnExcel", "ASWExcelException:" + aswException.Message);
            }
            catch (Exception ex)
            {
                callback("FailedSave");
                Logger.WriteString(DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss"), "WorkOnExcel", "Create hysys ASW workbook exception:" + ex.Message);
            }
            #endregion
        }

        /// <summary>
        /// Returns true when no file exists at savePath plus .xlsm or when it was deleted; any
        /// failure is logged and gives false.
        /// </summary>
        private bool DeleteOldFile(string savePath)
        {
            try
            {
                // savePath comes without an extension; e.g. Case1 is checked as Case1.xlsm.
                string filePath = savePath + ".xlsm";
                if (File.Exists(filePath))
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Logger.WriteString(DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss"), "WorkOnExcel", "Deleting old file:" + ex.Message);
                        return false;
                    }
                    catch (IOException ex)
                    {
                        Logger.WriteString(DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss"), "WorkOnExcel", "Deleting old file:" + ex.Message);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteString(DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss"), "WorkOnExcel", "Create hysys ASW workbook exception:" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Deletes the Simulation and Calibration sheets when the XML did not name them; a failed
        /// delete, such as for a sheet that is not there, is only logged.
        /// </summary>
        private void RemoveUnusedWorksheets()
        {
            if (!hasSimulation)
            {
                try
                {
                    wb.Worksheets["Simulation"].Delete();
                }
                catch (Exception ex)
                {
                    Logger.WriteString(DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss"), "RemoveUnusedWorkbooks", "Create hysys ASW workbook exception:" + ex.Message);
                }
            }
            if (!hasCalibration)
            {
                try
                {
                    wb.Worksheets["Calibration"].Delete();
                }
                catch (Exception ex)
                {
                    Logger.WriteString(DateTime.Now.ToString(@"yyyy-MM-dd HH:mm:ss"), "RemoveUnusedWorkbooks", "Create hysys ASW workbook exception:" + ex.Message);
                }
            }
        }
        /// <summary>
        /// Creates HYSYS workbook from the sheet attributes
        /// </summary>
        /// <param name="workSheets">Xml representation of sheets</param>
        private void GetWorkbookDataFromXML(XmlNodeList workSheets)
        {
            if (workSheets != null)
            {
                // Page numbers start at 1 and are used only for the default names of nameless
                // nodes.
                int page = 1;

                foreach (XmlNode workSheet in workSheets)
                {
                    CreateHysysWorksheet(workSheet, page);
                    page += 1;
                }
            }
        }
        /// <summary>
        /// Matching uses this.ws.Name, not the sheetName argument; "FACTOR SETS" matches as a
        /// substring, the others only as exact names, ignoring case.
        /// </summary>
        private IModel SheetCreatorFactory(string sheetName)
        {
            if (this.ws.Name.ToUpper() == "SIMULATION")
            {
                return (new Simulation(this.wb, this.ws));
            }

            if (this.ws.Name.ToUpper().Contains("FACTOR SETS"))
            {
                return (new FactorSets(this.wb, this.ws));
            }
            else if (this.ws.Name.ToUpper() == "CALIBRATION")
            {
                return (new Calibration(this.wb, this.ws));

            }
            else if (this.ws.Name.ToUpper() == "CALIBRATION SETS")
            {
                return (new CalibrationSets(this.wb, this.ws));
            }


            return null;
        }

        /// <summary>
        /// Creates a new Excel sheet in the workbook, based on the input Excel XML representation
        /// </summary>
        /// <param name="workSheet">The workbook XmlNode</param>
        /// <param name="page"></param>
        private void CreateHysysWorksheet(XmlNode workSheet, int page)
        {
            // A node with a missing or empty Name attribute gets a default name, e.g. the third
            // node becomes Sheet3.
            string worksheetName = "Sheet" + page;
            if (workSheet != null && workSheet.Attributes["Name"] != null && !string.IsNullOrEmpty(workSheet.Attributes["Name"].Value))
                worksheetName = workSheet.Attributes["Name"].Value;
            try
            {
                // Reuses an existing sheet of that name, such as one already in the template; the
                // interop lookup throws when none exists, which leads to creating it.
                this.ws = this.wb.Worksheets[worksheetName];
            }
            catch
            {
                // New sheets are added after the current last sheet, so created sheets follow the
                // XML order.
                this.ws = this.wb.Worksheets.Add(Missing.Value, this.wb.Worksheets[this.wb.Worksheets.Count], Missing.Value, Missing.Value);
                this.ws.Name = worksheetName;
            }

            // Like the factory, these checks ignore case, so a filled sheet is not deleted by
            // RemoveUnusedWorksheets.
            if (this.ws.Name.ToUpper() == "SIMULATION")
            {
                hasSimulation = true;
            }
            if (this.ws.Name.ToUpper() == "CALIBRATION")
            {
                hasCalibration = true;
            }
            // Sheets of no known kind are created or reused but get no content and add no links or
            // formats.
            var theModel = this.SheetCreatorFactory(this.ws.Name);
            if (theModel != null)
            {
                callback("Starting to Create Excel Link Table....");
                // The model fills the sheet and hands back its linked tables and cell states for
                // the later passes.
                ExcelSheetResults results = theModel.CreateExcelSheet(workSheet, callback);
                myLinkedTables.AddRange(results.LinkedTables);
                myCellModifyStates.AddRange(results.CellModifyStates);
            }

        }

        /// <summary>
        /// Creates every collected linked table against the case file and process, reporting
        /// progress every COUNT_CALLBACK tables.
        /// </summary>
        private void AddLinkedTables()
        {
            int i = 1;
            foreach (LinkTable linkTable in myLinkedTables)
            {
                linkTable.AddLinkedTable(aswWorkbook, caseFilePath, processID);
                if (i % Constants.COUNT_CALLBACK == 0)
                {
                    // Maps progress into the second half: with 100 tables, i = 5 gives 0.5 +
                    // 5/100/2 = 0.525, shown as 52.50% in the current culture.
                    double d = 0.5 + (double)i / myLinkedTables.Count / 2;
                    callback("Create excel link table: " + d.ToString("P2", CultureInfo.CurrentCulture));
                }
                i++;
            }
        }

        /// <summary>
        /// Applies each collected font state, reporting progress every 25 cells, then empties the
        /// list.
        /// </summary>
        private void AddModStateFormats()
        {
            int i = 1;
            foreach (CellModifyState cellModifyState in myCellModifyStates)
            {
                cellModifyState.SetState();
                if (i % 25 == 0)
                {
                    // First half of progress: with 200 states, i = 50 gives 50/200/2 = 0.25, shown
                    // as 25.00%.
                    double d = (double)i / myCellModifyStates.Count / 2;
                    callback("Create excel link table: " + d.ToString("P2", CultureInfo.CurrentCulture));
                }
                i++;
            }
            myCellModifyStates.Clear();
        }
        #endregion


    }
}
