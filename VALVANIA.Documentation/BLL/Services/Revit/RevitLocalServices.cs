/*
 * Builds one set of Revit helper services for a given UIApplication and exposes them through
 * read-only properties, so callers share the same instances. Some services are wired together at
 * construction: the element loader reuses the shared collector, and the schedule-stock service
 * reuses the schema service.
 */
using Autodesk.Revit.UI;
using VALVANIA.Documentation.BLL.Services.Revit.ServiceAbstract;
using VALVANIA.Documentation.BLL.Services.Revit.ServicesAbstract;
using VALVANIA.Documentation.BLL.Services.Revit.ServicesLocal;

namespace VALVANIA.Documentation.BLL.Services.Revit
{
    class RevitLocalServices
    {

        private readonly CollectorService _collectorService;
        /// <summary>
        /// No property returns this instance, so callers reach it only through
        /// SchemaScheduleStockService.
        /// </summary>
        private readonly SchemaService _schemaService;
        private readonly TransactionBuider _transactionBuider;
        
        private readonly ViewService _viewService;
        
        private readonly LoadElementsService _loadElementsService;
        private readonly SchemaScheduleStockService _schemaScheduleStockService;
        private readonly SheduleInformationService _sheduleInformationService;
        private readonly ViewSheetService _viewSheetService;

        public RevitLocalServices(UIApplication uiApplication)
        {
            // The collector and schema services are created first because later constructors
            // receive them as arguments.
            _collectorService = new CollectorService();
            _schemaService = new SchemaService();
            _transactionBuider = new TransactionBuider();
            // Among these services, only ViewService gets the UIApplication, assigned through an
            // object initializer.
            _viewService = new ViewService { UIApplication = uiApplication };
            _loadElementsService = new LoadElementsService(_collectorService);
            _schemaScheduleStockService = new SchemaScheduleStockService(_schemaService);
            _sheduleInformationService = new SheduleInformationService();
            _viewSheetService = new ViewSheetService();
        }

        /// <summary>
        /// Each property returns the readonly field set in the constructor, so repeated calls yield
        /// the same instance.
        /// </summary>
        public CollectorService CollectorService => _collectorService;
        public TransactionBuider TransactionBuider => _transactionBuider;
        public ViewService ViewService => _viewService;
        public LoadElementsService LoadElementsService => _loadElementsService;
        public SchemaScheduleStockService SchemaScheduleStockService => _schemaScheduleStockService;
        public SheduleInformationService SheduleInformationService => _sheduleInformationService;
        public ViewSheetService ViewSheetService => _viewSheetService;
    }
}
