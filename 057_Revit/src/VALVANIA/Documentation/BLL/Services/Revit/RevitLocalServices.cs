using VALVANIA.Documentation.BLL.Services.Revit.ServiceAbstract;
using VALVANIA.Documentation.BLL.Services.Revit.ServicesAbstract;
using VALVANIA.Documentation.BLL.Services.Revit.ServicesLocal;

namespace VALVANIA.Documentation.BLL.Services.Revit
{
    /// <summary>
    /// Internal by default, so only code in this assembly can see it; it holds one instance of each
    /// Revit helper service used for documentation.
    /// </summary>
    class RevitLocalServices
    {

        /// <summary>
        /// Readonly, so these references can only be set by an initializer or constructor, never
        /// replaced later.
        /// </summary>
        private readonly CollectorService _collectorService;
        private readonly SchemaService _schemaService;
        private readonly TransactionBuider _transactionBuider;
        
        private readonly ViewService _viewService;
        
        private readonly LoadElementsService _loadElementsService;
        private readonly SchemaScheduleStockService _schemaScheduleStockService;
        private readonly SheduleInformationService _sheduleInformationService;
        private readonly ViewSheetService _viewSheetService;
    }
}
