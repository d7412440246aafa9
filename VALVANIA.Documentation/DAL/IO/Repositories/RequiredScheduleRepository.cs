/*
 * Loads required-schedule records from a file under the given database path, turning each row of
 * values into a RequiredSchedule. Both query methods reread the whole file through FileWorker on
 * every call and map rows with ExtractSchedule.
 */
using VALVANIA.Documentation.DAL.Contracts.Repositories;
using VALVANIA.Documentation.DAL.IO.IO;
using VALVANIA.Documentation.DAL.Models.Inputs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace VALVANIA.Documentation.DAL.IO.Repositories
{
    public class RequiredScheduleRepository : IRepository<RequiredSchedule>
    {
        #region private members

        private readonly FileWorker _file;

        #endregion private members

        public RequiredScheduleRepository(string dataBasePath)
        {
            _file = new FileWorker(dataBasePath);
        }

        #region public methods

        public async Task<IEnumerable<RequiredSchedule>> GetAllAsync()
        {
            var lines = await _file.ReadFile();
            return lines.Select(ExtractSchedule).Where(s => s != null);
        }

        public async Task<IEnumerable<RequiredSchedule>> FindAsync(Expression<Func<RequiredSchedule, bool>> predicate)
        {
            var lines = await _file.ReadFile();
            // The expression is compiled to a delegate and run on each mapped row, so filtering
            // happens in memory after the whole file is loaded.
            return lines.Select(ExtractSchedule).Where(s => s != null).Where(predicate.Compile());
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Column 0 holds the id and column 1 the name, so a row needs at least two values; an id
        /// cell of "abc" or empty becomes -1.
        /// </summary>
        private RequiredSchedule ExtractSchedule(string[] values)
        {
            return new RequiredSchedule
            {
                Id = IntParse(values[0]) ?? -1,
                Name = values[1]
            };
        }

        /// <summary>
        /// For example, "12" gives 12, while "x", empty or null text gives null.
        /// </summary>
        private int? IntParse(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            if (int.TryParse(value, out int result))
            {
                return result;
            }

            return null;
        }

        #endregion private methods
    }
}
