/*
 * Builds the Revit-side services once, in the constructor, and wires each one to the services it
 * depends on. The event handler service feeds the transaction builder, the schema service feeds
 * the schema mapping service, and that service plus the parameter service feed the mapping
 * updater. The updater and the Revit UI application then feed the updater mapping service. Three
 * of these objects are exposed through read-only properties, and each property returns the same
 * instance on every call.
 */
using VALVANIA.Mapping.BLL.Services.Revit.Interfaces;
using VALVANIA.Mapping.BLL.Services.Revit.LocalServices;
using VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract;
using VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal;
using VALVANIA.Mapping.BLL.Services.Revit.Updaters;

namespace VALVANIA.Mapping.BLL.Services.Revit
{
    internal partial class RevitLocalServices : BaseRevit, VALVANIA.Mapping.BLL.Services.Revit.Interfaces.IRevitServices
    {
        /// <summary>
        /// Shared event handler service; it is handed only to the transaction builder.
        /// </summary>
        private readonly VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract.EventHandlerService _serviceEventHandler;


        /// <summary>
        /// Used only to construct the schema mapping service and not exposed directly.
        /// </summary>
        private readonly VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract.SchemaService _schemaService;


        /// <summary>
        /// Reaches callers only through the mapping updater, which receives it in the constructor.
        /// </summary>
        private readonly VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract.ParameterService _parameterService;


        /// <summary>
        /// Held here and passed into the updater mapping service, so that service and this class
        /// share one updater.
        /// </summary>
        private readonly VALVANIA.Mapping.BLL.Services.Revit.Updaters.MappingUpdater _mappingUpdater;

        private readonly VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract.TransactionBuider _transactionBuider;


        private readonly VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal.SchemaMappingService _schemaMappingService;

        private readonly VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal.MappingUpdaterService _updaterMappingService;

        private static nint[] _handles;

        /// <summary>
        /// Order matters: each service is created after the fields it takes, so moving a line such
        /// as 38 above 35 would pass a null reference, because readonly fields are null until
        /// assigned.
        /// </summary>
        public RevitLocalServices(Autodesk.Revit.UI.UIApplication uiApplication) : base(uiApplication)
        {
            _serviceEventHandler = new EventHandlerService();
            _schemaService = new SchemaService();
            _parameterService = new ParameterService();
            // The transaction builder receives the same event handler instance stored in
            // _serviceEventHandler.
            _transactionBuider = new TransactionBuider(_serviceEventHandler);
            _schemaMappingService = new SchemaMappingService(_schemaService);
            _mappingUpdater = new MappingUpdater(_schemaMappingService, _parameterService);
            // The same UIApplication given to the base class is also handed to the updater mapping
            // service.
            _updaterMappingService = new MappingUpdaterService(uiApplication, _mappingUpdater);
        }

        public VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract.TransactionBuider TransactionBuider
        {
            // The three locals start at 0 and are discarded after the call, so the getter returns
            // the field that was set in the constructor.
            get { int state = 0, exitKind = 0, leaveTarget = 0; return GetTransactionBuider(ref state, ref exitKind, ref leaveTarget, this); }
        }

        public VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal.SchemaMappingService SchemaMappingService
        {
            // Works like TransactionBuider: it returns the schema mapping service built from
            // _schemaService.
            get { int state = 0, exitKind = 0, leaveTarget = 0; return GetSchemaMappingService(ref state, ref exitKind, ref leaveTarget, this); }
        }

        public VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal.MappingUpdaterService UpdaterMappingService
        {
            // Returns the updater mapping service that wraps _mappingUpdater.
            get { int state = 0, exitKind = 0, leaveTarget = 0; return GetUpdaterMappingService(ref state, ref exitKind, ref leaveTarget, this); }
        }

        private static void getIconFileGetPublicKeyString()
        {
        }

        static RevitLocalServices()
        {
            getIconFileGetPublicKeyString();
        }

        /// <summary>
        /// Returns the instance's transaction builder and always sets exitKind to 0. state and leaveTarget
        /// are passed by reference but left unchanged. A null instance throws
        /// NullReferenceException on the field read.
        /// </summary>
        private static VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract.TransactionBuider GetTransactionBuider(ref int state, ref int exitKind, ref int leaveTarget, RevitLocalServices instance)
        {
            VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract.TransactionBuider result = instance._transactionBuider;
            exitKind = 0;
            return result;
        }

        /// <summary>
        /// Same contract as GetTransactionBuider: exitKind is reset to 0, and state and leaveTarget are
        /// untouched.
        /// </summary>
        private static VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal.SchemaMappingService GetSchemaMappingService(ref int state, ref int exitKind, ref int leaveTarget, RevitLocalServices instance)
        {
            VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal.SchemaMappingService result = instance._schemaMappingService;
            exitKind = 0;
            return result;
        }

        /// <summary>
        /// Same contract again: exitKind is set to 0 and the field is returned as is.
        /// </summary>
        private static VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal.MappingUpdaterService GetUpdaterMappingService(ref int state, ref int exitKind, ref int leaveTarget, RevitLocalServices instance)
        {
            VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal.MappingUpdaterService result = instance._updaterMappingService;
            exitKind = 0;
            return result;
        }
    }
}
