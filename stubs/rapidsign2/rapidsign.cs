// Stand-in for the fiscal signature device library rapidsign2 (COM), which is not available.
// A plain simulated device: it reports itself ready, numbers each signed file, copies it into the
// A/B/C folder with a SHA-1 signature beside it, and closes a day (cmd "Z") with a C file.
using System;
using System.IO;
using System.Security.Cryptography;

namespace rapidsign2
{
    public class rapidsign
    {
        public int FSL_Status(string dev, ref int status, ref int optList)
        {
            status = 0;
            optList = 0;
            return 0;
        }

        public int FSL_GetMachineNo(string dev, ref string machineNo)
        {
            machineNo = "SIM" + dev;
            return 0;
        }

        public int FSL_Command(string abcDir, string cmd, string dev, string file, ref string no, ref string err, ref string fileName, ref string fileName2)
        {
            try
            {
                Directory.CreateDirectory(abcDir);
                string counterFile = Path.Combine(abcDir, "SIM" + dev + ".cnt");
                int n = File.Exists(counterFile) ? int.Parse(File.ReadAllText(counterFile)) + 1 : 1;
                string baseName = Path.Combine(abcDir, "SIM" + dev + DateTime.Now.ToString("yyyyMMdd") + n.ToString("0000"));
                if (cmd == "Z")
                {
                    fileName = baseName + "_c.txt";
                    File.WriteAllText(fileName, "Z " + n + Environment.NewLine);
                    fileName2 = null;
                }
                else
                {
                    byte[] content = File.ReadAllBytes(file);
                    fileName = baseName + "_a.txt";
                    fileName2 = baseName + "_b.txt";
                    File.WriteAllBytes(fileName, content);
                    using (SHA1 sha = SHA1.Create())
                        File.WriteAllText(fileName2, BitConverter.ToString(sha.ComputeHash(content)).Replace("-", ""));
                }
                File.WriteAllText(counterFile, n.ToString());
                no = n.ToString();
                err = "0";
                return 0;
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return 1;
            }
        }
    }
}
