/*
 * Registers AutoMapper maps that turn the data-layer ProjectFile and RequiredSchedule models into
 * FileDTO and RequiredScheduleDTO; the explicit members pair same-named properties, so any
 * remaining DTO members map by AutoMapper's name-matching convention.
 */
using AutoMapper;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.DAL.Models.Inputs;

namespace VALVANIA.Documentation.BLL.Services.Data;

public class MappingProfile : Profile
{
    public MappingProfile()
    {
        // From Entities
        CreateMap<ProjectFile, FileDTO>()
            .ForMember(d => d.Extension, m => m.MapFrom(p => p.Extension))
            .ForMember(d => d.Name, m => m.MapFrom(p => p.Name))
            .ForMember(d => d.Bytes, m => m.MapFrom(p => p.Bytes));
        CreateMap<RequiredSchedule, RequiredScheduleDTO>()
            .ForMember(d => d.Name, m => m.MapFrom(p => p.Name));
    }
}
