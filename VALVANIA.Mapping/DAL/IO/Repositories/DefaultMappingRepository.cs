/*
 * Reads default name-and-GUID mappings from one file under the given database path through
 * FileWorker, turning each record's string fields into DefaultMapping objects. Both query methods
 * reread the whole file on every call, so results reflect the file's current contents.
 */
using VALVANIA.Mapping.DAL.Contracts.Repositories;
using VALVANIA.Mapping.DAL.IO.IO;
using VALVANIA.Mapping.DAL.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VALVANIA.Mapping.DAL.IO.Repositories;

public class DefaultMappingRepository : IRepository<DefaultMapping>
{
    private readonly FileWorker _file;

    public DefaultMappingRepository(string dataBasePath)
    {
        _file = new FileWorker(dataBasePath, FileWorker.DefaultMappingsFileName);
    }

    /// <summary>
    /// The expression is compiled to a delegate on each call and applied in memory, after every
    /// record has been parsed.
    /// </summary>
    public async Task<IEnumerable<DefaultMapping>> GetByPredicate(
        System.Linq.Expressions.Expression<Func<DefaultMapping, bool>> predicate
    )
    {
        var records = await _file.ReadFile();

        return records
            .Select(s => ExtractMapping(s))
            .Where(s => s is not null)
            .Where(predicate.Compile());
    }

    public async Task<IEnumerable<DefaultMapping>> GetAllAsync()
    {
        var records = await _file.ReadFile();

        return records
            .Select(s => ExtractMapping(s))
            .Where(s => s is not null);
    }

    public Task Insert(DefaultMapping model)
    {
        _file.Delete();

        _file.CreateFile();

        return Task.CompletedTask;
    }

    /// <summary>
    /// Expects at least four fields per record, in the order name, GUID, name, GUID, and trims each
    /// one. A GUID that fails to parse, such as "n/a", becomes Guid.Empty instead of throwing. A
    /// record with fewer than four fields throws IndexOutOfRangeException.
    /// </summary>
    private DefaultMapping ExtractMapping(string[] record)
    {
        var result = new DefaultMapping()
        {
            VALVANIAName = record[0].Trim()
        };

        result.VALVANIAGuid = Guid.TryParse(record[1].Trim(), out var valvaniaGuid) ? valvaniaGuid : Guid.Empty;
        result.ADSKName = record[2].Trim();
        result.ADSKGuid = Guid.TryParse(record[3].Trim(), out var adskGuid) ? adskGuid : Guid.Empty;

        return result;
    }
}
