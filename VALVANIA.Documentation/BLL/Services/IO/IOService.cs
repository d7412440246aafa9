/*
 * Gives each service instance its own temporary folder under the system temp path, writes file
 * bytes there, and can later open or delete those files. It can also clear that temp folder, or
 * the files directly inside the database folder. Most methods catch errors instead of throwing
 * them: delete and clear failures come back as return values, and open failures go to the event
 * aggregator.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;

namespace VALVANIA.Documentation.BLL.Services.IO
{
    /// <summary>
    /// Сервис работы с файлами: временная папка экземпляра и папка базы данных
    /// </summary>
    public class IOService : IIOService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly string _documentsPath;
        private readonly string _dataBasePath;
        private readonly string _tempPath;

        public IOService(IEventAggregator eventAggregator, string documentsPath, string dataBasePath)
        {
            _eventAggregator = eventAggregator;
            _documentsPath = documentsPath;
            _dataBasePath = dataBasePath;
            // The folder name is a new GUID in braces, so each instance gets a separate folder. It
            // is not created here, only in SaveFile.
            _tempPath = Path.Combine(Path.GetTempPath(), $"{{{Guid.NewGuid()}}}");
        }

        /// <summary>
        /// Записывает файл во временную папку под его именем (с расширением)
        /// </summary>
        public async Task<string> SaveFile(FileDTO file)
        {
            // CreateDirectory does nothing if the folder already exists, so repeated saves share
            // it, and the folder is recreated after ClearTemp.
            Directory.CreateDirectory(_tempPath);
            // File.Create overwrites an existing file of the same name in the temp folder.
            string path = Path.Combine(_tempPath, file.Name);
            using (FileStream stream = File.Create(path))
            {
                await stream.WriteAsync(file.Bytes, 0, file.Bytes.Length);
            }

            return path;
        }

        public async Task<(bool, string)> TryRemoveFile(string path)
        {
            await Task.Delay(1);
            try
            {
                File.Delete(path);
                return (true, string.Empty);
            }
            catch (Exception ex)
            {
                // On failure the tuple carries the exception message. On success the message is
                // empty.
                return (false, ex.Message);
            }
        }

        public async Task TryOpenFile(string saveFilePath)
        {
            await Task.Delay(1);
            try
            {
                Process.Start(saveFilePath);
            }
            catch (Exception ex)
            {
                // The exception is published to the event aggregator, so callers of this method
                // never see it.
                _eventAggregator.ThrowException(this, ex);
            }
        }

        public async Task<bool> ClearTemp()
        {
            await Task.Delay(1);
            try
            {
                if (Directory.Exists(_tempPath))
                {
                    // A recursive delete removes nested content too. Any error makes the method
                    // return false.
                    Directory.Delete(_tempPath, recursive: true);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> ClearDataBaseFolder()
        {
            await Task.Delay(1);
            try
            {
                if (Directory.Exists(_dataBasePath))
                {
                    // Only top-level files are deleted and subfolders stay. If one delete fails,
                    // files already removed stay deleted and the method returns false.
                    foreach (string file in Directory.GetFiles(_dataBasePath))
                    {
                        File.Delete(file);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
