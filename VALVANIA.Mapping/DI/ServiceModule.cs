/*
 * Builds the application's object graph once per process through a lazily created singleton. A
 * Microsoft DI container holds the event aggregator, localization, unit of work, data and IO
 * services. The Revit, message, domain and configure-mapping services are built by hand and cached
 * in fields on first request. The real and mock paths differ only in the Revit service they inject
 * into the domain service. Views are built fresh on each call around the cached application
 * object, and CloseApplication clears the IO service's temp and database folders.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Data;
using VALVANIA.Mapping.BLL.Services.Domain;
using VALVANIA.Mapping.BLL.Services.EventAggregator;
using VALVANIA.Mapping.BLL.Services.IO;
using VALVANIA.Mapping.BLL.Services.Localization;
using VALVANIA.Mapping.BLL.Services.Revit;
using VALVANIA.Mapping.DAL.Contracts;
using VALVANIA.Mapping.DAL.UnitOfWork;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Applications;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Views;
using VALVANIA.Mapping.UI.ViewModels.Application;
using VALVANIA.Mapping.UI.Views;
using VALVANIA.Mapping.UI.Views.Views;
using Mapping.BLL.Mocks;
using Microsoft.Extensions.DependencyInjection;

namespace VALVANIA.Mapping.DI;
public class ServiceModule
{
	/// <summary>
	/// Lazy&lt;T&gt; defaults to thread-safe creation, so the private constructor runs at most once
	/// and every caller sees the same container.
	/// </summary>
	private static readonly Lazy<ServiceModule> lazy = new(() => new());
	private ServiceProvider _serviceProvider;
	private readonly string _locationDocumentsPath;
	private readonly string _locationDllPath;
	private readonly string _locationDataBasePath;
	private IDomainService _domainService;
	private IDomainService _mockDomainService;
	private IDataService _dataService;
	private IRevitService _revitService;
	private IMessageServise _messageService;
	private IConfigureMappingApplication _configureMappingApplication;
	private IConfigureMappingApplication _mockConfigureMappingApplication;

	public static ServiceModule Instance => lazy.Value;

	public static ServiceModule GetInstance() => Instance;

	private ServiceModule()
	{
		// Data lives under the user's roaming application data folder, for example
		// ...\AppData\Roaming\VALVANIA\Mapping, and the database sits in its DataBase subfolder.
		_locationDocumentsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VALVANIA", "Mapping");
		_locationDllPath = Path.GetDirectoryName(typeof(ServiceModule).Assembly.Location);
		_locationDataBasePath = Path.Combine(_locationDocumentsPath, "DataBase");
		// Factories run only when first resolved, which is after _serviceProvider is assigned, so
		// CreateLocalDataService can resolve IUnitOfWork back through this same provider.
		_serviceProvider = new ServiceCollection()
			.AddSingleton<IEventAggregator, BLL.Services.EventAggregator.EventAggregator>()
			.AddSingleton<ILocalizationService, BLL.Services.Localization.LocalizationService>()
			.AddSingleton<IUnitOfWork>(_ => CreateUnitOfWork())
			.AddSingleton<IDataService>(_ => CreateLocalDataService())
			.AddSingleton<IIOService>(CreateIOService)
			.BuildServiceProvider();
	}

    private string LocationDataBasePath =>_locationDataBasePath;

    private string LocationDllPath =>_locationDllPath;

    private string LocationDocumentsPath => _locationDocumentsPath;

    /// <summary>
    /// Resolves the registered singleton, so the data service and any other caller share one unit
    /// of work bound to the database path.
    /// </summary>
    private IUnitOfWork UnitOfWork => _serviceProvider.GetRequiredService<IUnitOfWork>();

    private LocalDataService CreateLocalDataService() => new(UnitOfWork);

    private UnitOfWork CreateUnitOfWork() => new(LocationDataBasePath);

    private IOService CreateIOService(IServiceProvider serviceProvider) => new(serviceProvider.GetRequiredService<IEventAggregator>(), LocationDocumentsPath, LocationDataBasePath);

  /// <summary>
  /// Cached after the first call, so later calls return the same instance and ignore the
  /// uiApplication they pass.
  /// </summary>
  public IDomainService DomainService(UIApplication uiApplication) => _domainService ?? (_domainService = new DomainService(this.DataService, this.EventAggregator, this.IOService, this.LocalizationService, this.RevitService(uiApplication), this.MessageService(uiApplication.MainWindowHandle)));

  public IDataService DataService => _serviceProvider.GetRequiredService<IDataService>();

  public IIOService IOService => _serviceProvider.GetRequiredService<IIOService>();

  public IRevitService RevitService(UIApplication uiApplication) => _revitService ?? (_revitService = new RevitService(uiApplication));

  public IConfigureMappingApplication ConfigureMappingApplication(UIApplication uiApplication) => _configureMappingApplication ?? (_configureMappingApplication = new ConfigureMappingApplication(this.DomainService(uiApplication)));

  /// <summary>
  /// As with the other cached members, the message service keeps the handle given on the first
  /// call.
  /// </summary>
  public IMessageServise MessageService(nint mainWindowHandle) => _messageService ?? (_messageService = new MessageServise(this.EventAggregator, mainWindowHandle));

  public IDomainService MockDomainService(nint mainWindowHandle) => _mockDomainService ?? (_mockDomainService = new DomainService(this.DataService, this.EventAggregator, this.IOService, this.LocalizationService, this.MockRevitService, this.MessageService(mainWindowHandle)));

  /// <summary>
  /// Shares the _revitService field with RevitService, so whichever is called first decides which
  /// Revit service both of them return.
  /// </summary>
  public IRevitService MockRevitService => _revitService ?? (_revitService = new MockRevitService(this.EventAggregator));

  public IConfigureMappingApplication MockConfigureMappingApplication(nint mainWindowHandle) => _mockConfigureMappingApplication ?? (_mockConfigureMappingApplication = new ConfigureMappingApplication(this.MockDomainService(mainWindowHandle)));

  /// <summary>
  /// Creates a new window on each call, wired to the cached configure-mapping application and the
  /// shared event aggregator.
  /// </summary>
  public IConfigureMappingView ConfigureMappingView(UIApplication uiApplication) => new ConfigureMappingWindow(uiApplication.MainWindowHandle, this.ConfigureMappingApplication(uiApplication), this.EventAggregator);

  public IConfigureMappingView MockConfigureMappingView(nint mainWindowHandle) => new ConfigureMappingWindow(mainWindowHandle, this.MockConfigureMappingApplication(mainWindowHandle), this.EventAggregator);

  public ILocalizationService LocalizationService => _serviceProvider.GetRequiredService<ILocalizationService>();

  /// <summary>
  /// Clears temp files first and then the database folder, awaiting each step before the next, and
  /// returns true unless a step throws.
  /// </summary>
  public async Task<bool> CloseApplication()
  {
		if (IOService != null)
            await IOService.ClearTemp();
    if (IOService != null)
            await IOService.ClearDataBaseFolder();
    return true;
  }

	public IEventAggregator EventAggregator => _serviceProvider.GetRequiredService<IEventAggregator>();
}
