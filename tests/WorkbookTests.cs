/*
 * Runs whole builds through ASWWorkbookUtilities as a caller would and checks the saved .xlsm,
 * read back as XML: cell values and formats, linked tables, buttons, the extra sheets, failure
 * reports and the error log. Build wraps the sheets in a HysysToExcelWorkbook root, waits for the
 * empty report that ends a run and returns the saved workbook, or null when nothing was saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using BelneLia.ASWXL.ASWWorkbookLib;
using Xunit;

namespace BelneLia.ASWXL.ASWWorkbookLib.Tests
{
    /// <summary>
    /// Builds workbooks through ASWWorkbookUtilities as a caller does, then reads the saved .xlsm.
    /// </summary>
    public class WorkbookTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so these fields span only the Build calls of
        /// one test.
        /// </summary>
        private readonly List<string> reports = new List<string>();
        private readonly ManualResetEventSlim done = new ManualResetEventSlim();
        private readonly ASWWorkbookUtilities utilities;

        public WorkbookTests()
        {
            utilities = new ASWWorkbookUtilities(report =>
            {
                lock (reports)
                    reports.Add(report);
                if (report == "")
                    done.Set();
            });
        }

        private XElement Build(string workSheets, string savePath = null)
        {
            // A GUID in "N" form keeps each run's file apart; the saver appends ".xlsm" itself.
            savePath = savePath ?? Path.Combine(Path.GetTempPath(), "ASWWorkbookLibTest" + Guid.NewGuid().ToString("N"));
            // Cleared first so the wait ends only on this build's empty report, not on one left
            // from an earlier Build.
            done.Reset();
            utilities.CreateHysysASW("<HysysToExcelWorkbook>" + workSheets + "</HysysToExcelWorkbook>", "Reactor.hsc", savePath, 42);
            // Fails the test when no empty report arrives within 60 seconds; the next line then
            // requires the empty report to be the last one.
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            Assert.Equal("", reports.Last());
            // Null when no file was written, as after a failed save.
            return File.Exists(savePath + ".xlsm") ? XElement.Load(savePath + ".xlsm") : null;
        }

        private static XElement Sheet(XElement workbook, string name)
        {
            return workbook.Elements("Worksheet").Single(sheet => (string)sheet.Attribute("Name") == name);
        }

        private static string Get(XElement sheet, string address, string attribute)
        {
            // Single fails unless exactly one area has this address, so an address must name the
            // whole area as it was set, such as "B2:C2" for the merged title.
            return (string)sheet.Elements("Range").Single(range => (string)range.Attribute("Address") == address).Attribute(attribute);
        }

        private static string[] Links(XElement workbook)
        {
            // Each linked table becomes "address monikers", such as "C4:C5 T,C".
            return workbook.Elements("LinkedTable")
                .Select(table => table.Attribute("Address").Value + " " + string.Join(",", table.Elements("Moniker").Select(m => m.Value)))
                .ToArray();
        }

        private static string Column(string label, params string[] monikers)
        {
            // Every cell gets one moniker marked Specified.
            return "<DataColumn Label='" + label + "'>" +
                string.Concat(monikers.Select(m => "<Cell><Moniker ModifyState='Specified'>" + m + "</Moniker></Cell>")) + "</DataColumn>";
        }

        [Fact]
        public void BuildsTheWorkbookFromTheXml()
        {
            XElement workbook = Build(
                "<WorkSheet Name='Simulation'>" +
                "  <Table Vertical='true' Title='Feed' Top='2' Left='2'>" +
                "    <LabelColumn><Label>Temperature</Label><Label>Catalyst</Label></LabelColumn>" +
                "    <DataColumn Label='Feed 1'>" +
                "      <Cell><Moniker ModifyState='Specified'>T</Moniker></Cell>" +
                "      <Cell><Moniker ModifyState='Adjustable'>C</Moniker><PossibleValue>Fresh</PossibleValue><PossibleValue>Spent</PossibleValue></Cell>" +
                "    </DataColumn>" +
                "  </Table>" +
                "  <Message Object='Reactor' VisibleName='Run' Top='8' Left='2'>RunCase</Message>" +
                "</WorkSheet>" +
                "<WorkSheet Name='Factor Sets' /><WorkSheet Name='Calibration Sets' />");

            // The title goes to B2 and is merged over B2:C2, the label column and the one data
            // column; header row 3 holds "Feed 1" at C3, labels start at B4. The Specified cell C4
            // is bold, the Adjustable cell C5 italic with a list whose Formula1 ends in a comma,
            // and both monikers share one link, C4:C5.
            XElement simulation = Sheet(workbook, "Simulation");
            Assert.Equal("Feed", Get(simulation, "B2", "Value"));
            Assert.Equal("True", Get(simulation, "B2:C2", "Merged"));
            Assert.Equal("16", Get(simulation, "B2:C2", "Size"));
            Assert.Equal("Temperature", Get(simulation, "B4", "Value"));
            Assert.Equal("Feed 1", Get(simulation, "C3", "Value"));
            Assert.Equal("True", Get(simulation, "C4", "Bold"));
            Assert.Equal("9109504", Get(simulation, "C4", "Color"));
            Assert.Equal("True", Get(simulation, "C5", "Italic"));
            Assert.Equal("16711680", Get(simulation, "C5", "Color"));
            Assert.Equal("xlValidateList", Get(simulation, "C5", "Validation"));
            Assert.Equal("Fresh,Spent,", Get(simulation, "C5", "Formula1"));
            Assert.Equal(new[] { "C4:C5 T,C" }, Links(workbook));
            XElement button = simulation.Element("Button");
            // The button takes its name from the message text and its action from that name plus
            // "_Click".
            Assert.Equal(new[] { "RunCase", "Run", "RunCase_Click" },
                new[] { (string)button.Attribute("Name"), (string)button.Attribute("Text"), (string)button.Attribute("OnAction") });
            Assert.Equal("Reactor", Get(Sheet(workbook, "HiddenWorkBook"), "B2", "Value"));
            foreach (string name in new[] { "Factor Sets", "Calibration Sets" })
            {
                XElement sets = Sheet(workbook, name);
                Assert.Equal("Active Set", Get(sets, "B4", "Value"));
                Assert.Equal(new[] { "Make Active", "Average" }, sets.Elements("Button").Select(b => (string)b.Attribute("Text")));
                // Button names end with the sheet name without spaces, such as
                // "btnAverage_FactorSets".
                string model = name.Replace(" ", "");
                Assert.Equal(new[] { "btnMakeActive_" + model, "btnAverage_" + model }, sets.Elements("Button").Select(b => (string)b.Attribute("Name")));
            }
            Assert.DoesNotContain(workbook.Elements("Worksheet"), sheet => (string)sheet.Attribute("Name") == "Calibration");
        }

        [Fact]
        public void ReportsFailedSaveAndStillEnds()
        {
            // The folder does not exist, so creating the file fails; the build must still send its
            // empty report, and no file is left.
            string savePath = Path.Combine(Path.GetTempPath(), "missing" + Guid.NewGuid().ToString("N"), "Reactor");

            Assert.Null(Build("<WorkSheet Name='Simulation' />", savePath));
            Assert.Contains("FailedSave", reports);
        }

        [Fact]
        public void SkipsAndLogsATableWithoutVerticalOrWithTopBelowOne()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "ASWWorkbookLibError.txt");
            // Deleted first so the asserts below see only this run's entries.
            File.Delete(log);

            XElement workbook = Build(
                "<WorkSheet Name='Simulation'>" +
                "  <Table Top='2' Left='2'>" + Column("A", "a") + "</Table>" +
                "  <Table Vertical='true' Top='0' Left='3'>" + Column("B", "b") + "</Table>" +
                "  <Table Vertical='true' Top='2' Left='5'>" + Column("Good", "g") + "</Table>" +
                "</WorkSheet>");

            // The first table lacks Vertical and the second has Top 0, so only the third is
            // written: with no title, its header sits in Top row 2 at E2 and its one cell at E3.
            Assert.Equal("Good", Get(Sheet(workbook, "Simulation"), "E2", "Value"));
            Assert.Equal(new[] { "E3 g" }, Links(workbook));
            string logged = File.ReadAllText(log);
            Assert.Contains("No Attributes Vertical is defined.", logged);
            Assert.Contains("Attributes Top value is wrong", logged);
        }

        [Fact]
        public void BreaksMonikerRunsAtUnknownEntries()
        {
            XElement workbook = Build("<WorkSheet Name='Simulation'><Table Vertical='true' Top='2' Left='2'>" +
                Column("S1", "m1", "X.Unknown.0", "m2", "Y.Unknown.0", "m3", "m4", "Z.Unknown.0") + "</Table></WorkSheet>");

            // Cells run down from B3; the expected links put m1 alone, X.Unknown.0 with m2 and m3
            // with m4, and leave Y.Unknown.0 at B6 and Z.Unknown.0 at B9 in no link.
            Assert.Equal(new[] { "B3 m1", "B4:B5 X.Unknown.0,m2", "B7:B8 m3,m4" }, Links(workbook));
        }

        [Fact]
        public void ASecondRunKeepsNothingOfTheFirst()
        {
            // Both builds share one utilities instance; the second must hold only its own link, B7
            // under a header at Top row 6, and no Simulation sheet from the first.
            Build("<WorkSheet Name='Simulation'><Table Vertical='true' Top='2' Left='2'>" + Column("S1", "m1") + "</Table></WorkSheet>");
            XElement workbook = Build("<WorkSheet Name='Factor Sets'><Table Vertical='true' Top='6' Left='2'>" + Column("S1", "m1") + "</Table></WorkSheet>");

            Assert.Equal(new[] { "B7 m1" }, Links(workbook));
            Assert.DoesNotContain(workbook.Elements("Worksheet"), sheet => (string)sheet.Attribute("Name") == "Simulation");
        }

        [Fact]
        public void KeepsASheetNamedSimulationInLowerCase()
        {
            XElement workbook = Build("<WorkSheet Name='simulation'><Table Vertical='true' Top='2' Left='2'>" + Column("S1", "m1") + "</Table></WorkSheet>");

            // The XML's "simulation" ends up on the sheet saved as "Simulation", so the sheet name
            // is matched without regard to case.
            Assert.Equal("S1", Get(Sheet(workbook, "Simulation"), "B2", "Value"));
        }
    }
}
