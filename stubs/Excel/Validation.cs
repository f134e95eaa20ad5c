// Stand-in for Excel's Validation (no Excel and no COM here): what is set is kept on its range's area.
namespace Microsoft.Office.Interop.Excel
{
    public class Validation
    {
        private readonly Range range;

        internal Validation(Range range)
        {
            this.range = range;
        }

        public void Add(XlDVType Type, object AlertStyle, object Operator, object Formula1, object Formula2)
        {
            range.Set("Validation", Type);
            range.Set("AlertStyle", AlertStyle);
            range.Set("Operator", Operator);
            range.Set("Formula1", Formula1);
        }

        public bool IgnoreBlank
        {
            set { range.Set("IgnoreBlank", value); }
        }

        public bool InCellDropdown
        {
            set { range.Set("InCellDropdown", value); }
        }

        public bool ShowError
        {
            set { range.Set("ShowError", value); }
        }
    }
}
