/*
 * Manages one state file, CSTATE.BIN in a given directory, with a writer and a reader held in
 * fields. Writing needs CreateNewStateFile or OpenExistingStateFileWriter first, then
 * AddRecordToStateFile calls, then CloseStateFileWriter. Reading needs OpenStateFileReader before
 * GetRecordFromStateFile and CloseStateFileReader. Open, write and read failures are reported as
 * false or null instead of being thrown.
 */
using System.Text;
using System.IO;

namespace ZaldeVio.Plugin.US.Cashless30
{
    public class CStateFile
    {
        string FilePath;
        const string FileName = "CSTATE.BIN";
        string FullPathName;
        StreamWriter writeFileStream ;
        StreamReader readFileStream;

	    public CStateFile(string path)
	    {
		    this.FilePath = path;
		    FullPathName = Path.Combine(FilePath, FileName);
	    }

        public bool IsStateFilePresent() { 
            return File.Exists(FullPathName); 
        }

        public bool CreateNewStateFile(){
            return OpenStateFileWriter(true);
        }

        public bool OpenExistingStateFileWriter()
        {
            return OpenStateFileWriter(false);
        }

        public void CloseStateFileWriter()
        {
            // Must follow a successful open; if no writer was ever opened, the field is null and
            // this throws.
            writeFileStream.Close();
        }

        public void DeleteStateFile()
        {
            if (IsStateFilePresent())
                File.Delete(FullPathName);
        }

        private bool OpenStateFileWriter(bool truncate)
        {
            bool rc = true;
	        try
	        {
                if (truncate == true)
                {
                    // Passing false for append truncates an existing file, or creates it if
                    // absent.
                    writeFileStream = new StreamWriter(FullPathName, false);
                }
                else
                {
                    // Appends to an existing file, creating it if absent.
                    writeFileStream = new StreamWriter(FullPathName, true);
                }
	        }
	        catch 
	        {
                rc = false;
	        }
	        return rc;
        }

        public bool AddRecordToStateFile(string newRecord)
        {
            bool rc = true;
            try
            {
                // Write, not WriteLine, so records get no separator and the caller supplies any
                // delimiter.
                writeFileStream.Write(newRecord);
                // Flushing each time moves the record from the writer's buffer to the file before
                // the call returns.
                writeFileStream.Flush();
            }
            catch 
            {
                rc = false;
            }
            return rc;
        }

        public bool OpenStateFileReader()
        {
            bool rc = true;
            try
            {
                readFileStream = new StreamReader(FullPathName);
            }
            catch
            {
                rc = false;
            }
            return rc;
        }

        public string GetRecordFromStateFile()
        {
            StringBuilder line = new StringBuilder();
            
            try
            {
                string currentLine;
                // Reads to the end and joins all lines with no separator, so a file with "ab" and
                // "cd" on two lines returns "abcd". A read error returns null instead.
                while ((currentLine = readFileStream.ReadLine()) != null)
                {
                    line.Append(currentLine);
                }
            }
            catch
            {
                line = null;
            }
            return line == null ? null : line.ToString();
        }

        public void CloseStateFileReader()
        {
            // Like the writer, this needs a prior successful OpenStateFileReader.
            readFileStream.Close();
        }
    }
}
