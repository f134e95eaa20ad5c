/*
 * Checks how tables described in XML are laid out on a sheet: column letters, the data, title,
 * label and header ranges of vertical and horizontal tables, and where each data column starts.
 * Each table is parsed from an inline string by the Attributes helper, which also requires
 * FillTableAttributes to accept it.
 */
using System.Xml;
using BelneLia.ASWXL.ASWWorkbookLib;
using Xunit;

// Mono's test host has crashed now and then while test classes ran in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelneLia.ASWXL.ASWWorkbookLib.Tests
{
    public class LayoutTests
    {
        /// <summary>
        /// The root element is the Table; the out node lets range tests hand it to methods that
        /// read the table itself, such as GetTitleRange.
        /// </summary>
        private static TableAttributes Attributes(string xml, out XmlNode table)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            table = document.DocumentElement;
            TableAttributes attributes = new TableAttributes();
            Assert.True(attributes.FillTableAttributes(table));
            return attributes;
        }

        [Fact]
        public void ColumnLetters()
        {
            // Columns are 1-based: 26 is the last single letter and 27 starts the two-letter
            // names; ConvertToExcelLocation takes the row first, so (5, 3) is C5.
            Assert.Equal("Z", Helper.FindLeftChar(26));
            Assert.Equal("AA", Helper.FindLeftChar(27));
            Assert.Equal("AB", Helper.FindLeftChar(28));
            Assert.Equal("C5", Helper.ConvertToExcelLocation(5, 3));
        }

        [Fact]
        public void VerticalTableRanges()
        {
            XmlNode table;
            TableAttributes attributes = Attributes("<Table Vertical='true' Title='T' Top='2' Left='3'>" +
                "<LabelColumn><Label>a</Label></LabelColumn><DataColumn Label='D1'><Cell /></DataColumn><DataColumn Label='D2'><Cell /></DataColumn></Table>", out table);

            Assert.Equal("C3:C6", Helper.GetDataRangeStr(attributes, 2, 3, 0, 4));
            Assert.Equal("C6", Helper.GetCellPosition(attributes, 2, 3, 0, 4));
            // The title in row 2 spans the label column and both data columns, C to E; header row
            // 3 spans the same three columns, and the single label takes C3:C4.
            Assert.Equal("C2:E2", Helper.GetTitleRange(attributes, table));
            Assert.Equal("C3:C4", Helper.GetLabelColumnRange(attributes, 1));
            Assert.Equal("C3:E3", Helper.GetHeaderRange(attributes, 3));
        }

        [Fact]
        public void HorizontalTableRanges()
        {
            XmlNode table;
            TableAttributes attributes = Attributes("<Table Vertical='false' Title='T' Top='2' Left='3'>" +
                "<LabelColumn><Label>a</Label><Label>b</Label></LabelColumn><DataColumn><Cell /><Cell /></DataColumn></Table>", out table);

            Assert.Equal("C4:D4", Helper.GetDataRangeStr(attributes, 4, 3, 0, 2));
            Assert.Equal("D4", Helper.GetCellPosition(attributes, 4, 3, 0, 2));
            // Horizontally, two labels make the title two columns wide, C to D, and the label
            // range sits in row 3 beneath it.
            Assert.Equal("C2:D2", Helper.GetTitleRange(attributes, table));
            Assert.Equal("C3:D3", Helper.GetLabelColumnRange(attributes, 2));
        }

        [Fact]
        public void PlacesDataColumns()
        {
            XmlNode table;
            int top, left;
            const string columns = "<LabelColumn><Label>a</Label></LabelColumn><DataColumn Label='D'><Cell /></DataColumn></Table>";

            Attributes("<Table Vertical='true' Title='T' Top='2' Left='3'>" + columns, out table).GetCurrentDataArrayPosition(1, out top, out left);
            // The bare vertical table places data column 1 at row 2, column 4; adding a title and
            // a label column moves it to row 3, column 5.
            Assert.Equal(new[] { 3, 5 }, new[] { top, left });
            Attributes("<Table Vertical='true' Top='2' Left='3'><DataColumn Label='D'><Cell /></DataColumn></Table>", out table).GetCurrentDataArrayPosition(1, out top, out left);
            Assert.Equal(new[] { 2, 4 }, new[] { top, left });
            Attributes("<Table Vertical='false' Title='T' Top='2' Left='3'>" + columns, out table).GetCurrentDataArrayPosition(0, out top, out left);
            Assert.Equal(new[] { 4, 3 }, new[] { top, left });
            Attributes("<Table Vertical='false' Top='2' Left='3'><DataColumn><Cell /></DataColumn></Table>", out table).GetCurrentDataArrayPosition(1, out top, out left);
            Assert.Equal(new[] { 3, 3 }, new[] { top, left });
        }
    }
}
