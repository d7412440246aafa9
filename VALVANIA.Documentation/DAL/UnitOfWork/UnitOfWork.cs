/*
 * Hands out repositories for project files and required schedules from one object, creating each
 * on its first property read and returning the same instance afterwards. Only the schedule
 * repository receives the stored database path.
 */
using System;
using VALVANIA.Documentation.DAL.Contracts;
using VALVANIA.Documentation.DAL.Contracts.Repositories;
using VALVANIA.Documentation.DAL.IO.Repositories;
using VALVANIA.Documentation.DAL.Models.Inputs;

namespace VALVANIA.Documentation.DAL.UnitOfWork
{
    public class UnitOfWork : IUnitOfWork
    {
        #region Fields
        private readonly string _dataBasePath;
        /// <summary>
        /// Both repository fields stay null until their property is first read.
        /// </summary>
        private IRepository<ProjectFile> _projectFileRepository;
        private IRepository<RequiredSchedule> _requiredScheduleRepository;
        #endregion

        public UnitOfWork(string dataBasePath)
        {
            _dataBasePath = dataBasePath;
        }

        /// <summary>
        /// The project file repository is created without the database path.
        /// </summary>
        public IRepository<ProjectFile> ProjectFiles => this._projectFileRepository ??
                                                                 (this._projectFileRepository = new ProjectFileRepository());

        public IRepository<RequiredSchedule> RequiredSchedules => this._requiredScheduleRepository ??
                                                                           (this._requiredScheduleRepository = new RequiredScheduleRepository(this._dataBasePath));
        public void Dispose()
        {
            // Only suppresses finalization; the cached repositories get no cleanup here.
            GC.SuppressFinalize(this);
        }
    }
}
