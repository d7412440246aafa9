/*
 * Groups a transaction builder, a schema mapping service and a mapping updater service as
 * read-only properties on one interface.
 */
using VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract;
using VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal;

namespace VALVANIA.Mapping.BLL.Services.Revit.Interfaces
{
    internal interface IRevitServices
    {
        TransactionBuider TransactionBuider { get; }
        SchemaMappingService SchemaMappingService { get; }
        MappingUpdaterService UpdaterMappingService { get; }
    }
}
