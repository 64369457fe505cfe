using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Utils
{
    public class CSVImporter
    {
        private string fileName;

        private StreamReader sr;

        //
        // Summary:
        //     Get or set the delimiter.
        public char Delimiter { get; set; }

        public CSVImporter()
        {
            Delimiter = ',';
        }

        //
        // Summary:
        //     Reads a line of data from the imported file. If be End of Stream, will throw
        //     an Exception.
        // Returns:
        //     A row contains the data information.
        public Row ReadLine()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new Exception("No file opened.");
            }

            // This is checked after the file-name check, so a reader that was never opened throws
            // "No file opened." instead of failing on a missing stream.
            if (EndOfStream)
            {
                throw new EndOfStreamException();
            }

            string line = sr.ReadLine();
            // Fields are split on the delimiter alone, so quotes are not honoured and a delimiter
            // inside a quoted field starts a new field. An empty line gives one empty field.
            return new Row(line.Split(Delimiter));
        }

        //
        // Summary:
        //     Reads all the lines from current position to end in the imported file.
        // Returns:
        //     The rows' list.
        public List<Row> ReadAll()
        {
            List<Row> list = new List<Row>();
            // Reads from the current position, so rows already taken by ReadLine are not returned
            // again. At end of file the list is empty.
            while (!EndOfStream)
            {
                list.Add(ReadLine());
            }

            return list;
        }

        //
        // Summary:
        //     Gets a value indicating whether the current stream position is at the end of
        //     the stream.
        // Returns:
        //     true if the is at the current position; otherwise, false.
        public bool EndOfStream => sr.EndOfStream;

        //
        // Summary:
        //     Imports the file with certain fileName.
        // Parameters:
        //   fileName:
        //     FileName of the file.
        //
        //   encoding:
        //     Encoding of the file.
        public void OpenFile(string fileName, Encoding encoding)
        {
            // FileShare.Read lets other readers open the file but blocks writers while it is open.
            var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            Close(); // a file opened before is closed once the new one is open
            sr = new StreamReader(stream, encoding);
            // The name is set only after the stream opens, so a failed open leaves the importer in
            // its previous state.
            this.fileName = fileName;
        }

        //
        // Summary:
        //     Imports the file with certain fileName.
        // Parameters:
        //   fileName:
        //     FileName of the file.
        public void OpenFile(string fileName)
        {
            OpenFile(fileName, Encoding.UTF8);
        }

        //
        // Summary:
        //     Closes the file.
        public void Close()
        {
            if (sr != null)
            {
                // The file name is kept after closing, so a later ReadLine fails on the closed
                // reader, not with "No file opened."
                sr.Close();
            }
        }
    }
}
