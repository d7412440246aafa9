// Stand-in for Revit itself (not part of the add-ins): a console host that plays Revit's part for the VALVANIA add-ins.
// It loads each add-in named by the .addin manifests, calls OnStartup, prints the ribbon, raises ViewActivated, runs the
// command-line actions in order (activate a view, select or pick an element, press a button, edit a parameter), calls
// the Initializer API as an outside loader would, calls OnShutdown and prints what changed in the document.
//
// Usage: mono RevitHost.exe [--model FILE] [--lang en|ru] --addin FILE.addin... [--dump] ACTION...
//   ACTION: --view NAME            activate the view (raises ViewActivated)
//           --select NAME          make the element the current selection (NAME: element name or id)
//           --pick NAME            answer the next PickObject prompts with the element
//           --press BUTTON         press a ribbon button (its name, text or command class name)
//           --edit NAME:PARAM=VALUE  set a parameter in a transaction, as a user would (updaters fire)
// Default model: the sample model beside the program.
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.StandIn;
using Autodesk.Revit.UI;

namespace RevitHost
{
    internal static class Program
    {
        private static readonly List<string> _addinFolders = new List<string>();
        private static readonly List<Assembly> _addinAssemblies = new List<Assembly>();

        private static int Main(string[] args)
        {
            var exeFolder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            var model = Path.Combine(exeFolder, "SampleModel.txt");
            var language = LanguageType.English_USA;
            var manifests = new List<string>();
            var actions = new List<(string, string)>();
            var dump = false;
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--model": model = args[++i]; break;
                    case "--lang": language = args[++i].StartsWith("ru", StringComparison.OrdinalIgnoreCase) ? LanguageType.Russian : LanguageType.English_USA; break;
                    case "--addin": manifests.Add(Path.GetFullPath(args[++i])); break;
                    case "--dump": dump = true; break;
                    case "--view": case "--select": case "--pick": case "--press": case "--edit": actions.Add((args[i], args[++i])); break;
                    default: Console.Error.WriteLine("Unknown argument " + args[i]); return 2;
                }
            }
            AppDomain.CurrentDomain.AssemblyResolve += ResolveFromAddinFolders;

            // Revit: the session, the open project and the UI.
            var document = ModelFile.Load(model);
            var application = new Autodesk.Revit.ApplicationServices.Application();
            var uiApplication = new UIApplication(application) { ActiveUIDocument = new UIDocument(document) };
            var controlled = new UIControlledApplication(uiApplication, new ControlledApplication { Language = language });
            Console.WriteLine("== Model " + model + ": " + document.Elements.Count() + " elements, language " + language);

            var addins = new List<(string Name, IExternalApplication Application, Assembly Assembly)>();
            foreach (var manifest in manifests) addins.AddRange(LoadAddins(manifest));
            foreach (var addin in addins)
                Run("OnStartup " + addin.Name, () => Console.WriteLine("   -> " + addin.Application.OnStartup(controlled)));
            PrintRibbon(uiApplication);

            // Add-ins that use Filters register their configuration at startup.
            foreach (var addin in addins) CallInitializer(addin.Assembly, "config", controlled, language);

            var view = document.ActiveView ?? document.Elements.OfType<View>().First(v => v.ViewType == ViewType.ThreeD);
            Run("ViewActivated \"" + view.Name + "\"", () => uiApplication.ActivateView(view));

            foreach (var (action, value) in actions)
            {
                switch (action)
                {
                    case "--view":
                        Run("ViewActivated \"" + value + "\"", () => uiApplication.ActivateView(Find<View>(document, value)));
                        break;
                    case "--select":
                        Run("Select \"" + value + "\"", () => uiApplication.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { Find<Element>(document, value).Id }));
                        break;
                    case "--pick":
                        uiApplication.ActiveUIDocument.Selection.PickHandler = (type, filter, prompt) =>
                        {
                            var element = Find<Element>(document, value);
                            Console.WriteLine("   PickObject \"" + prompt + "\": user picks " + element.Id + " \"" + element.Name + "\""
                                + (filter == null || filter.AllowElement(element) ? "" : " (refused by the selection filter, cancelled)"));
                            return filter == null || filter.AllowElement(element) ? new Reference(element) : null;
                        };
                        break;
                    case "--press":
                        Run("Press " + value, () => Press(uiApplication, value));
                        break;
                    case "--edit":
                        Run("Edit " + value, () => Edit(document, value));
                        break;
                }
                // Raised external events run only here, after each action. Those raised during
                // OnStartup or the first ViewActivated wait for the first action, and those raised
                // later by the Initializer steps or OnShutdown are not run. Revit, by contrast,
                // runs them whenever it is idle.
                Idle(uiApplication);
            }

            // An outside loader drives the add-ins through their Initializer API on its own tab.
            foreach (var addin in addins)
                foreach (var step in new[] { "start", "panels", "language", "shutdown" })
                    CallInitializer(addin.Assembly, step, controlled, language);
            PrintRibbon(uiApplication);

            foreach (var addin in addins)
                Run("OnShutdown " + addin.Name, () => Console.WriteLine("   -> " + addin.Application.OnShutdown(controlled)));

            Console.WriteLine("== Changes in the document (" + document.History.Count + ")");
            foreach (var line in document.History) Console.WriteLine("   " + line);
            if (dump) Console.WriteLine("== Document\n" + ModelFile.Print(document));
            return 0;
        }

        /// <summary>Revit idling: runs the raised external events until none was raised for half a second (add-ins raise
        /// them from asynchronous code too), for at most ten seconds.</summary>
        private static void Idle(UIApplication application)
        {
            var started = DateTime.Now;
            for (var quiet = 0; quiet < 5 && DateTime.Now - started < TimeSpan.FromSeconds(10); quiet++)
            {
                var log = ExternalEvent.RunPending(application);
                foreach (var line in log) Console.WriteLine("   " + line);
                if (log.Count > 0) quiet = -1;
                System.Threading.Thread.Sleep(100);
            }
        }

        private static IEnumerable<(string, IExternalApplication, Assembly)> LoadAddins(string manifest)
        {
            var result = new List<(string, IExternalApplication, Assembly)>();
            Run("Manifest " + manifest, () =>
            {
                // Only AddIn entries of Type Application are loaded; Revit also loads entries of
                // Type Command, which this host skips.
                foreach (var addin in XDocument.Load(manifest).Root.Elements("AddIn").Where(x => (string)x.Attribute("Type") == "Application"))
                {
                    var path = Path.Combine(Path.GetDirectoryName(manifest), (string)addin.Element("Assembly"));
                    _addinFolders.Add(Path.GetDirectoryName(path));
                    var assembly = Assembly.LoadFrom(path);
                    _addinAssemblies.Add(assembly);
                    var type = assembly.GetType((string)addin.Element("FullClassName"), true);
                    result.Add(((string)addin.Element("Name"), (IExternalApplication)Activator.CreateInstance(type), assembly));
                    Console.WriteLine("   loaded " + type.FullName + " from " + path);
                }
            });
            return result;
        }

        private static Assembly ResolveFromAddinFolders(object sender, ResolveEventArgs args)
        {
            var name = new AssemblyName(args.Name).Name;
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            if (loaded != null) return loaded;
            var path = _addinFolders.Select(f => Path.Combine(f, name + ".dll")).FirstOrDefault(File.Exists);
            return path == null ? null : Assembly.LoadFrom(path);
        }

        private static void PrintRibbon(UIApplication application)
        {
            Console.WriteLine("== Ribbon");
            foreach (var tab in application.Tabs)
            {
                Console.WriteLine("   Tab \"" + tab.Key + "\"");
                foreach (var panel in tab.Value)
                {
                    Console.WriteLine("     Panel \"" + panel.Name + "\" title \"" + panel.Title + "\"");
                    foreach (var item in panel.Items)
                    {
                        PrintItem(item, "       ");
                        if (item is PulldownButton pulldown) foreach (var button in pulldown.Items) PrintItem(button, "         ");
                    }
                }
            }
        }

        private static void PrintItem(RibbonItem item, string indent) =>
            Console.WriteLine(indent + item.GetType().Name + " " + item.Name + " \"" + item.ItemText + "\""
                + (item is PushButton push ? " -> " + push.ClassName + " [" + push.AvailabilityClassName + "]" : "")
                + (item.Enabled ? "" : " (disabled)"));

        /// <summary>Revit's part of a click: availability class first, then the command named by the button.</summary>
        private static void Press(UIApplication application, string name)
        {
            var button = application.Tabs.Values.SelectMany(p => p).SelectMany(p => p.Items)
                .SelectMany(i => i is PulldownButton pulldown ? pulldown.Items.Cast<RibbonItem>() : new[] { i })
                .OfType<PushButton>()
                .FirstOrDefault(b => b.Name == name || b.ItemText == name || b.ClassName.EndsWith("." + name));
            Type commandType, availabilityType = null;
            if (button != null)
            {
                var assembly = Assembly.LoadFrom(button.AssemblyName);
                commandType = assembly.GetType(button.ClassName, true);
                if (!string.IsNullOrEmpty(button.AvailabilityClassName)) availabilityType = assembly.GetType(button.AvailabilityClassName, true);
            }
            else
            {
                // The ribbon stopped where it reached WPF (the button images): take the command class the button would name.
                commandType = _addinAssemblies.SelectMany(Types)
                    .FirstOrDefault(t => typeof(IExternalCommand).IsAssignableFrom(t) && (t.Name == name || t.FullName == name))
                    ?? throw new ArgumentException("No button and no command class " + name + ".");
                var availabilities = Types(commandType.Assembly).Where(t => typeof(IExternalCommandAvailability).IsAssignableFrom(t) && !t.IsAbstract).ToList();
                if (availabilities.Count == 1) availabilityType = availabilities[0];
                Console.WriteLine("   (not on the ribbon) command " + commandType.FullName + ", availability " + availabilityType?.FullName);
            }
            if (availabilityType != null)
            {
                var availability = (IExternalCommandAvailability)Activator.CreateInstance(availabilityType);
                // Revit passes the categories of the selected elements and asks the availability
                // class whenever it refreshes the button's state. This host passes an empty
                // CategorySet and asks once, just before it runs the command.
                if (!availability.IsCommandAvailable(application, new CategorySet()))
                {
                    Console.WriteLine("   the button is unavailable in the active view \"" + application.ActiveUIDocument?.Document.ActiveView?.Name + "\"");
                    return;
                }
            }
            var command = (IExternalCommand)Activator.CreateInstance(commandType);
            var message = "";
            var result = command.Execute(new ExternalCommandData(application), ref message, new ElementSet());
            Console.WriteLine("   -> " + result + (message == "" ? "" : " \"" + message + "\""));
        }

        private static Type[] Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException ex) { return ex.Types.Where(t => t != null).ToArray(); }
        }

        /// <summary>A user's edit of one parameter: NAME:PARAM=VALUE, committed in its own transaction.</summary>
        private static void Edit(Document document, string edit)
        {
            var colon = edit.IndexOf(':');
            var equals = edit.IndexOf('=', colon + 1);
            var element = Find<Element>(document, edit.Substring(0, colon));
            var parameter = element.LookupParameter(edit.Substring(colon + 1, equals - colon - 1))
                ?? throw new ArgumentException("The element has no parameter " + edit.Substring(colon + 1, equals - colon - 1));
            var value = edit.Substring(equals + 1);
            using (var transaction = new Transaction(document, "Host edit"))
            {
                transaction.Start();
                switch (parameter.StorageType)
                {
                    case StorageType.Integer: parameter.Set(int.Parse(value)); break;
                    case StorageType.Double: parameter.Set(double.Parse(value, System.Globalization.CultureInfo.InvariantCulture)); break;
                    default: parameter.Set(value); break;
                }
                transaction.Commit();
            }
        }

        /// <summary>Calls one step of a product's static Initializer API, found by its signature.</summary>
        private static void CallInitializer(Assembly assembly, string step, UIControlledApplication application, LanguageType language)
        {
            var types = Types(assembly);
            var initializer = types.FirstOrDefault(t => t.Name == "Initializer" && t.IsAbstract && t.IsSealed && t.Namespace?.EndsWith(".Revit.Application") == true);
            if (initializer == null) return;
            foreach (var method in initializer.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                var parameters = method.GetParameters().Select(p => p.ParameterType).ToArray();
                object[] arguments = null;
                if (step == "config" && parameters.Length == 1 && parameters[0] == typeof(Func<(bool, string, string, IEnumerable<int>, IEnumerable<int>)>))
                {
                    Func<(bool, string, string, IEnumerable<int>, IEnumerable<int>)> question = () => (true, "VALVANIA Host", "DKCH",
                        new[] { (int)BuiltInCategory.OST_CableTray, (int)BuiltInCategory.OST_CableTrayFitting },
                        new[] { (int)BuiltInCategory.OST_DuctCurves, (int)BuiltInCategory.OST_DuctFitting });
                    arguments = new object[] { question };
                }
                else if (step == "start" && parameters.Length == 2 && parameters.Contains(typeof(string)) && parameters.Contains(typeof(UIControlledApplication)))
                    arguments = parameters[0] == typeof(string) ? new object[] { "VALVANIA Host", application } : new object[] { application, "VALVANIA Host" };
                else if (step == "panels" && (method.Name.Contains("Panel") || method.Name == "Asing"))
                    arguments = parameters.Length == 0 ? new object[0] : parameters.Length == 1 && parameters[0] == typeof(UIControlledApplication) ? new object[] { application } : null;
                else if (step == "language" && method.Name.Contains("Language") && parameters.Length == 1 && parameters[0] == typeof(string))
                    arguments = new object[] { LanguageName(types, language) };
                else if (step == "shutdown" && (method.Name == "OnShutdown" || method.Name == "Initialize" && parameters.Length == 0))
                    arguments = parameters.Length == 0 ? new object[0] : parameters.Length == 1 && parameters[0] == typeof(UIControlledApplication) ? new object[] { application } : null;
                if (arguments == null) continue;
                Run(initializer.FullName + "." + method.Name + "(" + string.Join(", ", arguments.Select(a => a is string ? "\"" + a + "\"" : a?.GetType().Name)) + ")",
                    () => { var result = method.Invoke(null, arguments); if (result != null) Console.WriteLine("   -> " + result); });
            }
        }

        /// <summary>The name of the product's Language member for the chosen language (Russian or English).</summary>
        private static string LanguageName(Type[] types, LanguageType language)
        {
            var names = types.First(t => t.IsEnum && t.Name == "Language").GetEnumNames();
            return names.First(n => n.StartsWith(language == LanguageType.Russian ? "ru" : "en", StringComparison.OrdinalIgnoreCase));
        }

        private static T Find<T>(Document document, string name) where T : Element =>
            (long.TryParse(name, out var id) ? document.GetElement(new ElementId(id)) as T : null)
            ?? document.Elements.OfType<T>().FirstOrDefault(e => e.Name == name)
            ?? throw new ArgumentException("No " + typeof(T).Name + " \"" + name + "\" in the document.");

        /// <summary>Runs one step; an exception (e.g. where the path reaches WPF, which Mono lacks) is printed and the host goes on.</summary>
        private static void Run(string title, Action action)
        {
            Console.WriteLine("== " + title);
            try
            {
                action();
            }
            catch (Exception ex)
            {
                for (var e = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex; e != null; e = e.InnerException)
                    Console.WriteLine("   ! " + e.GetType().FullName + ": " + e.Message);
            }
        }
    }
}
