// Stand-in for Excel's object model (no Excel and no COM here): the enums the library uses, with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlCalculation
    {
        xlCalculationAutomatic = -4105,
        xlCalculationManual = -4135
    }

    public enum XlDVType
    {
        xlValidateList = 3
    }

    public enum XlDVAlertStyle
    {
        xlValidAlertStop = 1
    }

    public enum XlFormatConditionOperator
    {
        xlEqual = 3
    }

    public enum XlHAlign
    {
        xlHAlignCenter = -4108
    }
}
