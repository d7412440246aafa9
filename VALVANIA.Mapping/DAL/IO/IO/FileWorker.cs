using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace VALVANIA.Mapping.DAL.IO.IO
{
    /// <summary>
    /// Reads one tab-separated data file of the database folder; a missing file is written again
    /// from the copy embedded in the add-in.
    /// </summary>
    internal class FileWorker
    {
        public const string VALVANIAParametersFileName = "VALVANIAParameters.txt";
        public const string DefaultMappingsFileName = "DefaultMappings.txt";

        private readonly string _fileName;
        private readonly string _filePath;

        public FileWorker(string dataBasePath = null, string fileName = VALVANIAParametersFileName)
        {
            _fileName = fileName;
            _filePath = Path.Combine(dataBasePath ?? AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        /// <summary>
        /// The first line is a header and is skipped; empty lines are ignored.
        /// </summary>
        public Task<IEnumerable<string[]>> ReadFile()
        {
            if (!File.Exists(_filePath))
            {
                CreateFile();
            }

            IEnumerable<string[]> records = File.ReadAllLines(_filePath)
                .Skip(1)
                .Where(line => !string.IsNullOrWhiteSpace(line))
                .Select(line => line.Split(new[] { '\t' }, StringSplitOptions.None))
                .ToList();

            return Task.FromResult(records);
        }

        public void Delete()
        {
            if (File.Exists(_filePath))
            {
                File.Delete(_filePath);
            }
        }

        public void CreateFile()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));

            using (var stream = typeof(FileWorker).Assembly.GetManifestResourceStream($"VALVANIA.Mapping.Resources.Data.{_fileName}"))
            using (var file = File.Create(_filePath))
            {
                stream?.CopyTo(file);
            }
        }
    }
}
