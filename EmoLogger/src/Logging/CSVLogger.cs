/*
 * Writes rows of text cells to a file, joining each row's cells with a delimiter that defaults to
 * a comma. Open must come before Log or Flush, which throw otherwise; Close releases the writer so
 * Open can be called again.
 */
using System;
using System.IO;
using System.Text;

namespace Logging
{
    public class CSVLogger
    {
        private bool IsInitialized { get { return writer != null; } }
        
        /// <summary>
        /// Character used for joining data items.
        /// </summary>
        public virtual Char Delimiter { get; set; }

        public virtual String Filename { get; private set; }

        private StreamWriter writer = null;

        public CSVLogger()
        {
            Delimiter = ',';
        }

        public void Open(String filename, FileMode mode, Encoding encoding)
        {
            // FileShare.Read lets others read the file while it is written; FileMode.Append adds
            // to the end of an existing file.
            var stream = new FileStream(filename, mode, FileAccess.Write, FileShare.Read);
            writer = new StreamWriter(stream, encoding);
            Filename = filename;
        }

        public void Log(params String[] cells)
        {
            if (!IsInitialized)
            {
                throw new Exception("No file is opened.");
            }
            else if (cells == null)
            {
                throw new ArgumentNullException("cells");
            }
            // With the default delimiter, cells "a", "b", "c" become the line "a,b,c".
            writer.WriteLine(String.Join(Delimiter.ToString(), cells));
        }

        public void Close()
        {
            if (IsInitialized)
            {
                writer.Close();
                // Clearing writer makes IsInitialized false, so a second Close does nothing.
                writer = null;
                Filename = null;
            }
        }

        public void Flush()
        {
            if (!IsInitialized)
            {
                throw new Exception("No file is opened.");
            }
            writer.Flush();
        }
    }
}
