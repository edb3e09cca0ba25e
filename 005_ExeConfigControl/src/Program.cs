/*
 * Merges the lines of exeConfigControlFile.txt into npApp.exe.config when the config has no
 * "<runtime>" text and the supplement file exists. The config is rewritten without its closing
 * tag, then the supplement's lines are appended followed by one "</configuration>". If "<runtime>"
 * already appears anywhere, nothing changes.
 */
using System;
using System.IO;
using System.Text;

namespace ExeConfigControl
{
    class Program
    {
        static void Main(string[] args)
        {
            string path = @"/Newpos61/bin/npApp.exe.config";
            string supplementPath = @"/FisManTR/config/exeConfigControlFile.txt";

            if (!File.ReadAllText(path).Contains("<runtime>"))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo("/FisManTR/config");
                FileInfo[] files = directoryInfo.GetFiles("exeConfigControlFile.txt");
                if (files.Length > 0)
                {
                    string closingTag = "</configuration>";
                    StringBuilder stringBuilder = new StringBuilder("");
                    string[] lines = File.ReadAllLines(path);
                    foreach (string line in lines)
                    {
                        // Only lines exactly equal to the tag are dropped, so an indented or
                        // space-padded "</configuration>" line is kept.
                        if (line != closingTag)
                        {
                            stringBuilder.Append(line);
                            stringBuilder.Append(Environment.NewLine);
                        }
                    }
                    if (File.Exists(path))
                    {
                        // Deleting first means OpenOrCreate starts from an empty file; otherwise
                        // shorter new content would leave trailing bytes from the old file.
                        File.Delete(path);
                    }
                    using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write))
                    {
                        StreamWriter streamWriter = new StreamWriter(fileStream);
                        streamWriter.BaseStream.Seek(0L, SeekOrigin.Begin);
                        streamWriter.Write(stringBuilder.ToString());
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                    StringBuilder stringBuilder2 = new StringBuilder("");
                    lines = File.ReadAllLines(supplementPath);
                    foreach (string line in lines)
                    {
                        // Any closing tag in the supplement is removed too, so exactly one ends
                        // the file.
                        if (line != closingTag)
                        {
                            stringBuilder2.Append(line);
                            stringBuilder2.Append(Environment.NewLine);
                        }
                    }
                    stringBuilder2.Append("</configuration>");
                    stringBuilder2.Append(Environment.NewLine);
                    // With config lines "A" and "</configuration>" and supplement line "B", the
                    // result is "A", "B", "</configuration>".
                    File.AppendAllText(path, stringBuilder2.ToString());
                }
            }
        }
    }
}
