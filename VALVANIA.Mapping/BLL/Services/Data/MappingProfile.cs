/*
 * Registers the entity-to-DTO conversions that LocalDataService's mapper uses. Default mappings
 * copy VALVANIAGuid into VALVANIA and ADSKGuid into ADSK, while parameters map by matching
 * property names.
 */
using AutoMapper;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.DAL.Models;

namespace VALVANIA.Mapping.BLL.Services.Data;

public class MappingProfile : Profile
{
    #region Constructors

    public MappingProfile()
    {
        CreateMap<DefaultMapping, MappingDefaultDTO>()
            .ForMember(dest => dest.VALVANIA, opt => opt.MapFrom(p => p.VALVANIAGuid))
            .ForMember(dest => dest.ADSK, opt => opt.MapFrom(p => p.ADSKGuid));

        CreateMap<VALVANIAParameter, VALVANIAParameterDTO>();
    }

    #endregion
}
