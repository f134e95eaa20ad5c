/*
 * Runs one workbook build from the command line: it checks for four arguments, reads the XML file,
 * starts the build, prints each report and blocks until an empty report marks the end.
 */
using System;
using System.IO;
using System.Threading;
using BelneLia.ASWXL.ASWWorkbookLib;

namespace Example
{
    /// <summary>
    /// Builds an ASW workbook from an XML description: Example.exe input.xml savePath caseFilePath processId
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: Example.exe input.xml savePath caseFilePath processId");
                return 2;
            }
            ManualResetEvent done = new ManualResetEvent(false);
            ASWWorkbookUtilities utilities = new ASWWorkbookUtilities(report =>
            {
                Console.WriteLine(report == "" ? "Done: " + args[1] + ".xlsm" : report);
                if (report == "")
                    done.Set();
            });
            // The case file goes before the save path, so args[2] is passed ahead of args[1].
            utilities.CreateHysysASW(File.ReadAllText(args[0]), args[2], args[1], int.Parse(args[3]));
            done.WaitOne();
            return 0;
        }
    }
}
