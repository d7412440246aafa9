/*
 * Groups two read-only repository properties, one for VALVANIAParameter and one for DefaultMapping
 * records, behind one interface.
 */
using VALVANIA.Mapping.DAL.Contracts.Repositories;
using VALVANIA.Mapping.DAL.Models;

#pragma warning disable CS1591

namespace VALVANIA.Mapping.DAL.Contracts
{
    public interface IUnitOfWork
    {
        IRepository<VALVANIAParameter> VALVANIAParameters { get; }
        IRepository<DefaultMapping> DefaultMappings { get; }
    }
}
