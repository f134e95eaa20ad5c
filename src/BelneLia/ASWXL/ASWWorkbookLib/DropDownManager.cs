/*
 * Turns a cell node's PossibleValue child elements into an Excel list validation with an in-cell
 * drop-down that rejects other entries.
 */
using System;
using System.Xml;
using Microsoft.Office.Interop.Excel;

namespace BelneLia.ASWXL.ASWWorkbookLib
{
    static class DropDownManager
    {
        public static void CreateDropDown(XmlNode cell, Range ExcelRange)
        {
            
            string possibleValues = "";

            foreach (XmlNode tempNode in cell.SelectNodes(Constants.POSSIBLE_VALUE_LISTNAME))
            {   
                    // Values are joined with commas and end with one, e.g. A and B give "A,B,".
                    possibleValues = possibleValues + tempNode.InnerText + ",";                
            }

            ExcelRange.Validation.Add(XlDVType.xlValidateList, XlDVAlertStyle.xlValidAlertStop, XlFormatConditionOperator.xlEqual, possibleValues, Type.Missing);

            ExcelRange.Validation.IgnoreBlank = true;
            ExcelRange.Validation.InCellDropdown = true;
            ExcelRange.Validation.ShowError = true;

        }
    }
}
