/*
 * Appends error entries to a text file in a Log folder under the application base directory. The
 * static constructor creates the folder before the first write. Each WriteString call opens the
 * file in append mode and writes the timestamp, location and message on separate lines, followed
 * by a blank separator line.
 */
using System;
using System.IO;

namespace BelneLia.ASWXL.ASWWorkbookLib
{
    public class Logger
    {
        static Logger()
        {
            //Initialize log folder
            string ReportPath = string.Format("{0}//Log", AppDomain.CurrentDomain.BaseDirectory);
            try
            {
                if (!Directory.Exists(ReportPath))
                {
                    Directory.CreateDirectory(ReportPath);
                }
            }
            catch
            {

            }

        }
        public static void WriteString(string timestamp, string location, string message)
        {
            // Opening the file also happens inside this try, so any logging failure is dropped
            // silently.
            try
            {
                using (StreamWriter myStream = new StreamWriter(string.Format("{0}//Log//{1}", AppDomain.CurrentDomain.BaseDirectory, "ASWWorkbookLibError.txt"), true))
                {
                    myStream.WriteLine(timestamp);
                    myStream.WriteLine(location);
                    myStream.WriteLine(message);
                    myStream.WriteLine("");
                }
            }
            catch
            {
            }
        }
    }
}
