using System;
using System.IO;

namespace ManuelRALMETECFileCopy
{
    public class Program
    {
        public static string usbPath = "F:";
        static void Main(string[] args)
        {
            try
            {
                if (Directory.Exists(usbPath))
                {
                    DirectoryInfo d = new DirectoryInfo(@"E:\FisManTR\HISTORY");
                    FileInfo[] files = d.GetFiles();
                    int baslamaNum =files.Length;
                    foreach (FileInfo file in files)
                    {
                        Console.WriteLine(file.LastWriteTime);
                       DateTime bas=new DateTime(2012,10,1,0,0,0);
                       if (file.LastWriteTime >= bas)
                       {
                           // File.Copy replaces a file of the same name already on the drive.
                           File.Copy(file.FullName, usbPath + "\\" + file.Name, true);
                       }
                    }
                    DirectoryInfo di = new DirectoryInfo(@"E:\FisManTR\HISTORY\ManuelRALMETECCopyHistory");
                    if (!di.Exists)
                    {
                        di.Create();
                    }
                    FileInfo[] files1 = di.GetFiles();
                    // Walking from the highest index down shifts each existing archive file up by
                    // the number of new files. For example, with 3 new files and 5 archived, the
                    // archived ones become RALMETEC008 down to RALMETEC004, which leaves RALMETEC001 to RALMETEC003
                    // free.
                    for (int i = files1.Length - 1; i >= 0; i--)
                    {
                        File.Move(files1[i].FullName, @"E:\FisManTR\HISTORY\ManuelRALMETECCopyHistory\RALMETEC" + (i + 1+baslamaNum).ToString().PadLeft(3, '0') + ".DAT");                        
                    }
                    int j = 1;
                    // Every listed file is moved, including those older than the copy cutoff.
                    foreach (FileInfo file in files)
                    {
                        File.Move(file.FullName, @"E:\FisManTR\HISTORY\ManuelRALMETECCopyHistory\RALMETEC" + (j++).ToString().PadLeft(3, '0') + ".DAT");
                    }
                    files1 = di.GetFiles();
                    for (int i = files1.Length - 1; i >= 0; i--)
                    {
                        // Only indices 0 to 180, in GetFiles order, are kept, so 181 files remain.
                        if (i > 180)
                        {
                            File.Delete(files1[i].FullName);
                        }
                        
                    }
                }  
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                Environment.ExitCode = 1;
            }
        }
    }
}
