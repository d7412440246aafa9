/*
 * Builds one shared, lazily created composition root for the add-in. Its constructor fixes the
 * per-user folder paths and registers the shared services in a Microsoft DI container, which the
 * properties then resolve. Revit-dependent services, application objects and windows are built by
 * hand and cached in nullable fields on first call, so later calls return that first instance
 * whatever arguments they pass. The real and mock chains share the container services, the Revit
 * service field and the message service field, but keep separate domain and application fields.
 * The sheet-placement view methods read the owner handle, which is only set when the message
 * service is first created.
 */
using Autodesk.Revit.UI;
using AutoMapper;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Domain;
using VALVANIA.Documentation.BLL.Services.Data;
using VALVANIA.Documentation.BLL.Services.EventAggregators;
using VALVANIA.Documentation.BLL.Services.IO;
using VALVANIA.Documentation.BLL.Services.Localization;
using VALVANIA.Documentation.BLL.Services.Revit;
using VALVANIA.Documentation.DAL.UnitOfWork;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Applications;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Views;
using VALVANIA.Documentation.UI.ViewModels.Applications;
using VALVANIA.Documentation.UI.Views;
using VALVANIA.Documentation.UI.Views.Views;
using Documentation.BLL.Mocks;
using Microsoft.Extensions.DependencyInjection;
using VALVANIA.Documentation.DAL.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace VALVANIA.Documentation.DI;

public class ServiceModule
{
    /// <summary>
    /// Экземпляр модуля
    /// </summary>
    private static readonly Lazy<ServiceModule> lazy = new(() => new ServiceModule());

    /// <summary>
    /// Поставщик сервиса 
    /// </summary>
    private ServiceProvider _serviceProvider;

    /// <summary>
    /// Assigned once in the constructor, before the container is built, because the registration
    /// lambdas read these fields when the services are first resolved.
    /// </summary>
    private readonly string _locationDocumentsPath;
    private readonly string _locationDllPath;
    private readonly string _locationDataBasePath;

    private IDomainService? _domainService;
    private IDomainService? _mockDomainService;
    private IExcelService? _excelService;
    private IDataService? _dataService;
    /// <summary>
    /// Shared by MockRevitService and RevitService: whichever is called first fixes the instance
    /// that both return from then on.
    /// </summary>
    private IRevitService? _revitService;
    private IMessageServise? _messageService;
    /// <summary>
    /// Recorded only by the first MessageService call and then read by the view methods that take
    /// no handle; it stays zero until that call happens.
    /// </summary>
    private nint _ownerHandle;

    private ICollectScheduleApplication? _collectScheduleApplication;
    private ICollectScheduleApplication? _mockCollectScheduleApplication;

    private IPlaceOnSheetMainScheduleApplication? _placeOnSheetMainScheduleApplication;
    private IPlaceOnSheetMainScheduleApplication? _mockPlaceOnSheetMainScheduleApplication;

    private IPlaceOnSheetScheduleApplication? _placeOnSheetScheduleApplication;
    private IPlaceOnSheetScheduleApplication? _mockPlaceOnSheetScheduleApplication;

    /// <summary>
    /// Экземпляр модуля
    /// </summary>
    public static ServiceModule Instance => lazy.Value;

    public static ServiceModule GetInstance() => lazy.Value;

    private ServiceModule()
    {
        // Directory of the loaded add-in assembly.
        _locationDllPath = Path.GetDirectoryName(typeof(ServiceModule).Assembly.Location);
        // Per-user roaming application data folder; the database folder sits beneath it.
        _locationDocumentsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VALVANIA", "Documentation");
        _locationDataBasePath = Path.Combine(_locationDocumentsPath, "DataBase");

        ServiceCollection services = new();
        // Одни и те же агрегатор и сервис локализации для всех подписчиков
        services.AddSingleton<IEventAggregator, EventAggregator>();
        services.AddSingleton<ILocalizationService, LocalizationService>();
        // Singleton factories run on first resolve, not here, so each of these is created once per
        // process, on demand.
        services.AddSingleton<IUnitOfWork>(provider => new UnitOfWork(_locationDataBasePath));
        // The mapper configuration is built from MappingProfile only when IMapper is first
        // requested.
        services.AddSingleton<IMapper>(provider => new MapperConfiguration(config => config.AddProfile<MappingProfile>()).CreateMapper());
        services.AddSingleton<IDataService, LocalDataService>();
        services.AddSingleton<IExcelService, ExcelService>();
        // IOService gets the same aggregator singleton as every other subscriber, plus both folder
        // paths.
        services.AddSingleton<IIOService>(provider => new IOService(provider.GetRequiredService<IEventAggregator>(), _locationDocumentsPath, _locationDataBasePath));
        // Registrations are fixed from here on; the properties below are the only way out of the
        // container.
        _serviceProvider = services.BuildServiceProvider();
    }

    public string LocationDocumentsPath => _locationDocumentsPath;

    public string LocationDllPath => _locationDllPath;

    public string LocationDataBasePath => _locationDataBasePath;

    /// <summary>
    /// Each call resolves from the provider, but these are all singletons, so repeated calls return
    /// the same object.
    /// </summary>
    public IEventAggregator EventAggregator => _serviceProvider.GetRequiredService<IEventAggregator>();

    public IUnitOfWork UnitOfWork => _serviceProvider.GetRequiredService<IUnitOfWork>();

    public ILocalizationService LocalizationService => _serviceProvider.GetRequiredService<ILocalizationService>();

    public IDataService DataService => _serviceProvider.GetRequiredService<IDataService>();

    public IExcelService ExcelService => _serviceProvider.GetRequiredService<IExcelService>();

    public IIOService IOService => _serviceProvider.GetRequiredService<IIOService>();

    public IRevitService MockRevitService
    {
        get
        {
            return _revitService ??= new MockRevitService();
        }
    }

    /// <summary>
    /// uiApplication is used only on the first call; later calls ignore it and return the cached
    /// service.
    /// </summary>
    public IRevitService RevitService(UIApplication uiApplication)
    {
        return _revitService ??= new RevitService(uiApplication);
    }

    public IMessageServise MessageService(nint ownerHandle)
    {
        // A later call with a different handle changes neither the recorded handle nor the
        // returned service.
        if (_messageService == null)
        {
            _ownerHandle = ownerHandle;
        }

        return _messageService ??= new MessageServise(EventAggregator, ownerHandle);
    }

    public IDomainService DomainService(UIApplication uiApplication)
    {
        // The arguments are evaluated left to right, so the Revit service is created before the
        // message service. The message service receives Revit's main window handle if it does not
        // exist yet.
        return _domainService ??= new DomainService(IOService, ExcelService, DataService, EventAggregator, LocalizationService, RevitService(uiApplication), MessageService(uiApplication.MainWindowHandle));
    }

    public IDomainService MockDomainService(nint ownerHandle)
    {
        // Kept apart from _domainService, but it reuses whatever Revit service and message service
        // already exist, so calling it after a real call yields the real Revit service.
        return _mockDomainService ??= new DomainService(IOService, ExcelService, DataService, EventAggregator, LocalizationService, MockRevitService, MessageService(ownerHandle));
    }

    public ICollectScheduleApplication CollectScheduleApplication(UIApplication uiApplication)
    {
        // Application objects wrap the cached domain service, so every application of one chain
        // shares the same domain state.
        return _collectScheduleApplication ??= new CollectScheduleApplication(DomainService(uiApplication));
    }

    public ICollectScheduleApplication MockCollectScheduleApplication(nint ownerHandle)
    {
        return _mockCollectScheduleApplication ??= new CollectScheduleApplication(MockDomainService(ownerHandle));
    }

    public IPlaceOnSheetScheduleApplication PlaceOnSheetScheduleApplication(UIApplication uiApplication)
    {
        return _placeOnSheetScheduleApplication ??= new PlaceOnSheetScheduleApplication(DomainService(uiApplication));
    }

    public IPlaceOnSheetScheduleApplication MockPlaceOnSheetScheduleApplication(nint ownerHandle)
    {
        return _mockPlaceOnSheetScheduleApplication ??= new PlaceOnSheetScheduleApplication(MockDomainService(ownerHandle));
    }

    public IPlaceOnSheetMainScheduleApplication PlaceOnSheetMainScheduleApplication(UIApplication uiApplication)
    {
        return _placeOnSheetMainScheduleApplication ??= new PlaceOnSheetMainScheduleApplication(DomainService(uiApplication));
    }

    public IPlaceOnSheetMainScheduleApplication MockPlaceOnSheetMainScheduleApplication(nint ownerHandle)
    {
        return _mockPlaceOnSheetMainScheduleApplication ??= new PlaceOnSheetMainScheduleApplication(MockDomainService(ownerHandle));
    }

    public ICollectScheduleView CollectScheduleView(UIApplication uiApplication)
    {
        // A new window is created on every call, while the application behind it stays cached and
        // is reused.
        return new CollectScheduleWindow(uiApplication.MainWindowHandle, CollectScheduleApplication(uiApplication), EventAggregator);
    }

    public ICollectScheduleView MockCollectScheduleView(nint ownerHandle)
    {
        return new CollectScheduleWindow(ownerHandle, MockCollectScheduleApplication(ownerHandle), EventAggregator);
    }

    public IPlaceOnSheetScheduleView PlaceOnSheetScheduleView(IPlaceOnSheetScheduleApplication application, string documentTitle, IEnumerable<SheetDTO> sheets)
    {
        // Uses the handle captured by MessageService rather than a parameter; before any message
        // service exists this is zero.
        return new PlaceOnSheetScheduleWindow(_ownerHandle, application, EventAggregator, documentTitle, sheets);
    }

    public IPlaceOnSheetScheduleView MockPlaceOnSheetScheduleView(nint ownerHandle)
    {
        // This window is built without a document title or sheets.
        return new PlaceOnSheetScheduleWindow(ownerHandle, MockPlaceOnSheetScheduleApplication(ownerHandle), EventAggregator);
    }

    /// <summary>
    /// The window is owned by the Revit main window the message service was created for.
    /// </summary>
    public IPlaceOnSheetMainSheduleView PlaceOnSheetMainScheduleView(IPlaceOnSheetMainScheduleApplication application, string documentTitle, IEnumerable<SheetDTO> sheets)
    {
        return new PlaceOnSheetMainScheduleWindow(_ownerHandle, application, EventAggregator, documentTitle, sheets);
    }

    public IPlaceOnSheetMainSheduleView MockPlaceOnSheetMainScheduleView(nint ownerHandle)
    {
        return new PlaceOnSheetMainScheduleWindow(ownerHandle, MockPlaceOnSheetMainScheduleApplication(ownerHandle), EventAggregator);
    }

    public async Task<bool> CloseApplication()
    {
        // Returns whatever the temp cleanup reports.
        return await IOService.ClearTemp();
    }

    public async Task<bool> RunUpdateAsync()
    {
        // The two cleanups run one after the other, temp first, then the database folder. Their
        // results are discarded and true is returned once both finish, while an exception from
        // either call propagates to the caller.
        if (this.IOService != null)
        {
            await this.IOService.ClearTemp();
        }

        if (this.IOService != null)
        {
            await this.IOService.ClearDataBaseFolder();
        }

        return true;
    }
}
