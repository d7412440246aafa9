/*
 * Reads default mappings and parameters through the unit of work's repositories and returns them
 * as DTOs, converted by an AutoMapper mapper built from MappingProfile. Each method awaits the
 * repository's GetAllAsync and then maps the whole collection in one call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.DAL.Contracts;

namespace VALVANIA.Mapping.BLL.Services.Data;

public class LocalDataService : IDataService
{
    #region Fields

    private readonly IUnitOfWork _db;
    private readonly IMapper _mapper;

    #endregion

    #region Constructors

    public LocalDataService(IUnitOfWork db)
    {
        _db = db;

        // The mapper is built once for each service instance and knows only the pairs registered
        // in MappingProfile, so Map throws for any entity and DTO pair not added there.
        var config = new MapperConfiguration(cfg => cfg.AddProfile<MappingProfile>());
        _mapper = config.CreateMapper();
    }

    #endregion

    #region Methods

    public async Task<IEnumerable<MappingDefaultDTO>> GetDefaultMappings()
    {
        var mappings
            = await _db.DefaultMappings.GetAllAsync();

        return _mapper.Map<IEnumerable<MappingDefaultDTO>>(mappings);
    }

    public async Task<IEnumerable<VALVANIAParameterDTO>> GetAllVALVANIAParameters()
    {
        var valvaNiaParameters
            = await _db.VALVANIAParameters.GetAllAsync();

        return _mapper.Map<IEnumerable<VALVANIAParameterDTO>>(valvaNiaParameters);
    }

    #endregion
}
