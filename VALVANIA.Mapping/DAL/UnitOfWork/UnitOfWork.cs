/*
 * Hands out two repositories that share one database path, building each on first access and
 * returning that same instance afterwards.
 */
using System;
using VALVANIA.Mapping.DAL.Contracts;
using VALVANIA.Mapping.DAL.Contracts.Repositories;
using VALVANIA.Mapping.DAL.IO.Repositories;
using VALVANIA.Mapping.DAL.Models;

namespace VALVANIA.Mapping.DAL.UnitOfWork
{
    public class UnitOfWork : IUnitOfWork, IDisposable
    {
        private readonly string _dataBasePath;
        private IRepository<VALVANIAParameter> _valvaNiaParameters;
        /// <summary>
        /// Any non-null value assigned to this field is what DefaultMappings returns; no new
        /// repository is built.
        /// </summary>
        public IRepository<DefaultMapping> _defaultMappings;

        public UnitOfWork(string dataBasePath)
        {
            _dataBasePath = dataBasePath;
        }

        public IRepository<VALVANIAParameter> VALVANIAParameters => _valvaNiaParameters ?? (_valvaNiaParameters = new VALVANIAParameterRepository(_dataBasePath));
        public IRepository<DefaultMapping> DefaultMappings => _defaultMappings ?? (_defaultMappings = new DefaultMappingRepository(_dataBasePath));

        public void Dispose()
        {
            // Finalization of this instance is suppressed; nothing else is released here.
            GC.SuppressFinalize(this);
        }
    }
}
