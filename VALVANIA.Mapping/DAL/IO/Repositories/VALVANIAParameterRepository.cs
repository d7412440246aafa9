/*
 * Reads parameter rows through a FileWorker and maps each row of string fields to a
 * VALVANIAParameter. GetAllAsync and Find share this read-then-map path. Create and Update act on
 * the file itself through the same worker.
 */
using VALVANIA.Mapping.DAL.Contracts.Repositories;
using VALVANIA.Mapping.DAL.IO.IO;
using VALVANIA.Mapping.DAL.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace VALVANIA.Mapping.DAL.IO.Repositories
{
    public class VALVANIAParameterRepository : IRepository<VALVANIAParameter>
    {
        readonly FileWorker _file;

        public VALVANIAParameterRepository() { _file = new(); }
        /// <summary>
        /// Binds the worker to the given folder and the parameters file name; the parameterless
        /// constructor uses FileWorker's own constructor instead.
        /// </summary>
        public VALVANIAParameterRepository(string dataBasePath) { _file = new(dataBasePath, FileWorker.VALVANIAParametersFileName); }
        /// <summary>
        /// Unlike Find, rows whose id failed to parse are kept here with Guid.Empty.
        /// </summary>
        public async Task<IEnumerable<VALVANIAParameter>> GetAllAsync() => (await _file.ReadFile()).Select(ExtractVALVANIAParameter).Where(obj => obj != null);
        /// <summary>
        /// The expression is compiled and run in memory over the mapped rows, after rows with
        /// Guid.Empty are removed.
        /// </summary>
        public async Task<IEnumerable<VALVANIAParameter>> Find(Expression<Func<VALVANIAParameter, bool>> predicate) => (await _file.ReadFile()).Select(ExtractVALVANIAParameter).Where(obj => obj != null && obj.Guid != Guid.Empty).Where(predicate.Compile());
        public void Create(VALVANIAParameter item)
        {
            _file.CreateFile();
        }
        public void Update(VALVANIAParameter item)
        {
            _file.Delete();
            _file.CreateFile();
        }
        /// <summary>
        /// Needs at least three fields, or indexing throws. An unparsable id becomes Guid.Empty,
        /// and a category field "a, b" yields "a" and "b".
        /// </summary>
        VALVANIAParameter ExtractVALVANIAParameter(string[] info)
        {
            return new VALVANIAParameter
            {
                Name = info[0].Trim(),
                Guid = Guid.TryParse(info[1].Trim(), out var guid) ? guid : Guid.Empty,
                Categories = info[2].Split(',').Select(category => category.Trim())
            };
        }
    }
}
