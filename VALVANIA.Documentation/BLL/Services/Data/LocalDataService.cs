/*
 * Reads stored project data through the unit of work and maps the entities to DTOs with
 * AutoMapper. Three methods each load all project files and return the first whose extension is
 * exactly .rvt, .rfa or .xlsx, throwing KeyNotFoundException when none matches. The fourth maps
 * every required schedule.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.DAL.Contracts;
using VALVANIA.Documentation.DAL.Models.Inputs;

namespace VALVANIA.Documentation.BLL.Services.Data
{
    public class LocalDataService : IDataService
    {
        private readonly IUnitOfWork _db;
        private readonly IMapper _mapper;

        public LocalDataService(IUnitOfWork db, IMapper mapper)
        {
            _db = db;
            _mapper = mapper;
        }

		public async Task<FileDTO> GetProjectFileAsync()
		{
			ProjectFile projectFile;
			IEnumerable<ProjectFile> projectFiles;

			projectFiles = await _db.ProjectFiles.GetAllAsync();
			// The extension comparison is case-sensitive, so ".RVT" would not match. If several
			// .rvt files exist, the first in enumeration order wins.
			projectFile = projectFiles.FirstOrDefault(a => a.Extension == ".rvt") ?? throw new KeyNotFoundException();

			return _mapper.Map<FileDTO>(projectFile);
		}

		#region Blocks

		public async Task<FileDTO> GetAnnotationFileAsync()
        {
            var projectFiles = await _db.ProjectFiles.GetAllAsync();
            var familyFile = projectFiles.FirstOrDefault(a => a.Extension == ".rfa") ??
                                            throw new KeyNotFoundException();
            return _mapper.Map<FileDTO>(familyFile);
        }
        
        /// <summary>
        /// Nothing is filtered, so an empty table gives an empty sequence rather than an exception.
        /// </summary>
        public async Task<IEnumerable<RequiredScheduleDTO>> GetRequiredScheduleNamesAsync()
        {
            var requiredSchedules = await _db.RequiredSchedules.GetAllAsync();
            return _mapper.Map<IEnumerable<RequiredScheduleDTO>>(requiredSchedules);
        }

        public async Task<FileDTO> GetExcelFileAsync()
        {
            var projectFiles = await _db.ProjectFiles.GetAllAsync();
            var excelFile = projectFiles.FirstOrDefault(a => a.Extension == ".xlsx") ??
                                            throw new KeyNotFoundException();
            return _mapper.Map<FileDTO>(excelFile);
        }
        #endregion
    }
}
