/*
 * Reads a tab-separated text file kept in a database folder, first writing it from an embedded
 * string resource when it is absent. ReadFile checks IsExists, calls CreateFile if needed, then
 * returns every line after the first, split into fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using VALVANIA.Documentation.DAL.IO.Files;

namespace VALVANIA.Documentation.DAL.IO.IO
{
    internal class FileWorker
    {
        #region ctor
        private readonly string _fileName;
        private readonly string _filePath;
        private readonly string _extension;

        /// <summary>
        /// For a dataBasePath of "db", the file path becomes "db/.VALVANIA_Document.txt".
        /// </summary>
        public FileWorker(string dataBasePath)
        {
                    _extension = "txt";
        _fileName = ".VALVANIA_Document";

        // The file sits in the database folder.
        _filePath = Path.Combine(dataBasePath, _fileName + '.' + _extension);
        }
        #endregion

        public async Task<IEnumerable<string[]>> ReadFile()
        {
            // Everything after this delay runs synchronously, including the file read.
            await Task.Delay(1);

            if (!IsExists)
            {
                CreateFile();
            }

            var doc = new List<string>();

            using (var sr = File.OpenText(_filePath))
            {
                // Peek returns -1 only at end of stream, so a last line without a trailing newline
                // is still read.
                while (sr.Peek() >= 0)
                {
                    doc.Add(sr.ReadLine());
                }
            }

            // The first line is skipped as a header. Empty fields are kept, so "a\t\tb" splits
            // into "a", "" and "b".
            return doc.Skip(1).Select(x => x.Split(new[] { "\t" }, StringSplitOptions.None));
        }

        private bool IsExists
        {
            get
            {
                try
                {
                    return File.Exists(_filePath);
                }

                catch
                {
                    throw new InvalidOperationException("Cannot get information of existing file");
                }
            }
        }

        private void CreateFile()
        {
            if (IsExists)
            {
                File.Delete(_filePath);
            }

            // A missing resource writes an empty file rather than failing.
            var str = DataBaseStorage.RequiredSchedule ?? string.Empty;
            // Creates the database folder if it does not exist yet, so the write below does not
            // fail on a missing directory.
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            File.WriteAllText(_filePath, str);
        }
    }
}
