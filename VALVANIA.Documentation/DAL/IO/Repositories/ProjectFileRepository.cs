/*
 * Serves three fixed files (a project template, an annotation family and a spreadsheet template)
 * as a read-only, in-memory repository. The list is built once in the constructor from byte data
 * held in DataBaseStorage, and both query methods answer from it after a short awaited delay.
 */
using VALVANIA.Documentation.DAL.Contracts.Repositories;
using VALVANIA.Documentation.DAL.IO.Files;
using VALVANIA.Documentation.DAL.Models.Inputs;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace VALVANIA.Documentation.DAL.IO.Repositories
{
    /// <summary>
    /// Repository for project files.
    /// </summary>
    public class ProjectFileRepository : IRepository<ProjectFile>
    {
        /// <summary>
        /// Set only in the constructor; no member adds or removes entries.
        /// </summary>
        private readonly IEnumerable<ProjectFile> _projectFiles;

        /// <summary>
        /// The stored files: template project, annotation family and Excel template.
        /// </summary>
        public ProjectFileRepository()
        {
            // Extension repeats the suffix of Name, so keep both in step when adding an entry.
            _projectFiles = new List<ProjectFile>
            {
                new ProjectFile { Name = "DKCD_Template.rvt", Extension = ".rvt", Bytes = DataBaseStorage.DKCD_Template_ },
                new ProjectFile { Name = "403_VALVANIA_Schedule.rfa", Extension = ".rfa", Bytes = DataBaseStorage._403_VALVANIA_Schedule },
                new ProjectFile { Name = "Excel_Template.xlsx", Extension = ".xlsx", Bytes = DataBaseStorage.Excel_Template_ },
            };
        }
        /// <summary>
        /// Query all entities.
        /// </summary>
        public async Task<IEnumerable<ProjectFile>> GetAllAsync()
        {
            // Awaiting a real delay makes the method yield instead of completing synchronously.
            await Task.Delay(1);
            // Returns the same list instance on each call.
            return _projectFiles;
        }

        /// <summary>
        /// Query the entities matching the predicate.
        /// </summary>
        public async Task<IEnumerable<ProjectFile>> FindAsync(
            Expression<System.Func<ProjectFile, bool>> predicate)
        {
            await Task.Delay(1);
            // The expression is compiled on each call and applied in memory; Where is deferred, so
            // filtering runs when the caller enumerates. For example, f => f.Extension == ".rfa"
            // yields only the schedule family.
            return _projectFiles.Where(predicate.Compile());
        }
    }
}
