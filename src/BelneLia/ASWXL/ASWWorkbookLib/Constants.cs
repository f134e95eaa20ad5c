/*
 * Shared constants: sheet names, the XPath for worksheet nodes, the element and macro names used
 * for drop-downs, and the progress interval.
 */
namespace BelneLia.ASWXL.ASWWorkbookLib
{
    class Constants
    {
        public const string SIMULATION = "SIMULATION";
        public const string FACTOR_SETS = "FACTOR SETS";
        public const string CALIBRATION = "CALIBRATION";
        public const string CALIBRATIONSET = "CALIBRATION SETS";
        /// <summary>
        /// Absolute path, so only WorkSheet elements that are direct children of the document root
        /// count.
        /// </summary>
        public const string WORKSHEETPATH = "/HysysToExcelWorkbook/WorkSheet";

        public const string POSSIBLE_VALUE_LISTNAME = "PossibleValue";
        public const string DROPDOWN_CREATE_MACRO = "CreateDropDown";
        /// <summary>
        /// Linked tables made between two progress reports.
        /// </summary>
        public const int COUNT_CALLBACK = 5;
    }
}
