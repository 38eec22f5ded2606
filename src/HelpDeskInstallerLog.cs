/*
 * Appends one timestamped line to HelpDeskInstaller.log in a HelpDesk folder beneath
 * App.ApplicationPath, creating the folder and file as needed. Before appending to an existing
 * file larger than 1 MB, it cuts the file down to its last 512 KB. Every exception is swallowed,
 * so a logging failure never reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;

namespace HelpDeskInstaller
{
    public class HelpDeskInstallerLog
    {
        public static void WriteLogFile(string sLogMessage)
        {
            try
            {
                StreamWriter sw = null;
                string LogFilePath = App.ApplicationPath + "\\HelpDesk\\";
                string sDataFile = "HelpDeskInstaller.log";

                try
                {
                    if (!Directory.Exists(LogFilePath))
                    {
                        Directory.CreateDirectory(LogFilePath);
                    }

                    LogFilePath += sDataFile;
                    if (!File.Exists(LogFilePath))
                        sw = new StreamWriter(LogFilePath);
                    else
                    {
                        try
                        {
                            // The file is opened with ReadWrite sharing so the trim can run while
                            // other handles hold it. For example, a 1,200,000-byte file keeps its
                            // last 524,288 bytes, starting at offset 675,712; they are copied to
                            // the front and the length is set to 524,288.
                            using (FileStream fs = new FileStream(LogFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                            {
                                if ((fs != null) && (fs.Length > 1048576)) //1MB
                                {
                                    int NB_BYTES_TO_KEEP = 524288;	//512KB
                                    using (MemoryStream tempStream = new MemoryStream(NB_BYTES_TO_KEEP))
                                    {
                                        //Fetch the 512KB of the file from File and copy to  MemoryStream
                                        fs.Seek(-NB_BYTES_TO_KEEP, SeekOrigin.End);
                                        byte[] buffer = new byte[NB_BYTES_TO_KEEP];
                                        fs.Read(buffer, 0, NB_BYTES_TO_KEEP);
                                        tempStream.Write(buffer, 0, NB_BYTES_TO_KEEP);

                                        //Copy from MemoryStream to File
                                        tempStream.Position = 0;
                                        fs.SetLength(NB_BYTES_TO_KEEP);
                                        fs.Position = 0;
                                        tempStream.CopyTo(fs);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                        // The trim stream is disposed before this point, so AppendText opens the
                        // file again and writes after the kept tail.
                        sw = File.AppendText(LogFilePath);
                    }

                    // The timestamp is month-day-year on a 12-hour clock, with milliseconds and an
                    // AM/PM marker.
                    string line = "Data Time: "
                                + DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff tt")
                                + " --> "
                                + sLogMessage;
                    sw.WriteLine(line);


                }
                catch (Exception ex)
                {
                }

                // The writer is closed outside the inner try, so a writer that was opened before a
                // write failure is still released.
                if (sw != null)
                    sw.Close();


            }
            catch (Exception Ex)
            {
            }
        }
    }
}
