/*
 * Supplies plugin folder paths for documents, logs, database and a per-instance temporary folder,
 * and each path property creates its folder when read. The constructor subscribes LogException to
 * the aggregator's exception event, so each reported exception becomes a text file in that day's
 * logger folder. ClearDataBaseFolder and ClearTemp catch any exception and return false instead of
 * throwing.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;

namespace VALVANIA.Mapping.BLL.Services.IO
{
    public class IOService : IIOService
    {
        private readonly string _documentsPath;
        private readonly string _dataBasePath;

        private readonly string _tempPath;

        public string PluginPath => GetPluginPath($"{_documentsPath}");
        /// <summary>
        /// One log subfolder per calendar day under the documents path, named by the current date
        /// as year.month.day.
        /// </summary>
        public string PluginLoggerPath => GetPluginPath($"{_documentsPath}",
                                                        $"logger",
                                                        $"{DateTime.Now:yyy.MM.dd}");
        public string PluginDataBasePath => GetPluginPath($"{_dataBasePath}");
        /// <summary>
        /// Every read of these path properties creates the folder if it is absent, so callers can
        /// use the result directly; reading PluginTempPath after ClearTemp recreates an empty
        /// temporary folder.
        /// </summary>
        public string PluginTempPath => GetPluginPath($"{_tempPath}");

        public IOService(IEventAggregator eventAggregator, string documentsPath, string dataBasePath)
        {
            _documentsPath = documentsPath;
            _dataBasePath = dataBasePath;
            eventAggregator.OnExceptionThrowned += (sender, ex) => LogException(ex);
            // The escaped braces wrap a new Guid in literal braces, so each instance gets its own
            // uniquely named folder under the system temp path.
            _tempPath = Path.Combine(Path.GetTempPath(), $"{{{Guid.NewGuid()}}}");
            if (!Directory.Exists(_tempPath))
            {
                Directory.CreateDirectory(_tempPath);
            }
        }

        public async Task<bool> ClearDataBaseFolder()
        {
            try
            {
                await Task.Delay(1);
                DirectoryInfo directoryInfo = new DirectoryInfo(PluginDataBasePath);
                // Only top-level files are taken, so subfolders and their contents stay. If a
                // delete throws midway, files already deleted stay deleted and the method returns
                // false.
                FileInfo[] files = directoryInfo.GetFiles();
                int i = 0;
                while (i < files.Length)
                {
                    FileInfo file = files[i];
                    file.Delete();
                    file = null;
                    i++;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> ClearTemp()
        {
            try
            {
                await Task.Delay(1);
                // Reading PluginTempPath first recreates the folder if it is missing, so the
                // delete has a folder to remove.
                Directory.Delete(PluginTempPath, recursive: true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void LogException(Exception ex)
        {
            // The file name is the time to the millisecond plus the exception type name, for
            // example 14_03_27.512_IOException.txt.
            string logPath = Path.Combine(PluginLoggerPath, $"{DateTime.Now:HH_mm_ss.fff}_{ex.GetType().Name}.txt");
            Exception current = ex;
            string logText = current.ToString();
            // Walks the inner-exception chain, appending each one's text after a separator line.
            while (current.InnerException != null)
            {
                current = current.InnerException;
                logText = logText + "\n\n\n \\\\----------------- Inner Exception -----------------\\\\ \n" + current.ToString();
            }
            File.WriteAllText(logPath, logText);
        }

        private string GetPluginPath(params string[] path)
        {
            string pluginPath = Path.Combine(path);
            if (!Directory.Exists(pluginPath))
            {
                Directory.CreateDirectory(pluginPath);
            }
            return pluginPath;
        }
    }
}
