/*
 * Launches an external updater process. It fills a SerializableSettings object from the running
 * application's version, platform, theme and culture, serializes it with DataContractSerializer
 * into an XDocument and strips the namespaces. It then appends a forced-termination element, saves
 * the document to a generated settings file and spawns the updater executable with that file.
 * IsUpdateAvailable turns the same settings into core settings to query the web updater without
 * launching anything. The command is always enabled.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Service;
using GarrolorUpdater.Extensions;
using NLog;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;
using WpfWebUpdaterMVVM.Model;

namespace Garrolor.NotificationCenter.Config.Screens.MainView.Commands
{
	public class DownloadUpdateCommand : IRelayCanExecuteParamCommand<object>, IDownloadUpdateCommand
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		[DllImport("user32.dll")]
		static extern bool SetForegroundWindow(IntPtr i_HWnd);

		private readonly IApplicationService _applicationService;
		private readonly IUserPreferences _userPreferences;

		public string Configuration { get; set; }
		/// <summary>
		/// Combines major and minor version with the build configuration. For example, version 3.2
		/// built as Release formats to NotificationCenter, 3.2 and Release, joined by the
		/// two-backslash separators held in _webUpdaterPath.
		/// </summary>
		public string WebUpdaterPath { get { return String.Format(_webUpdaterPath, _applicationService.Version.Major, _applicationService.Version.Minor, Configuration); } }

		public DynamicViewModelBase ViewModel { get; set; }
		private readonly string _webUpdateServer = "http://updates.example/WebUpdater";
		private readonly String _webUpdaterPath = "NotificationCenter\\\\{0}.{1}\\\\{2}";

		public DownloadUpdateCommand(IApplicationService i_ApplicationService, IUserPreferences i_UserPreferences)
		{
			_applicationService = i_ApplicationService;
			_userPreferences = i_UserPreferences;

			// Reads the entry assembly's AssemblyConfigurationAttribute once, at construction. The
			// selector dereferences the attribute, so the entry assembly must carry one.
			Configuration = GetAssemblyAttribute<AssemblyConfigurationAttribute>(i_A => i_A.Configuration);
		}

		public string GetAssemblyAttribute<T>(Func<T, string> value) where T : Attribute
		{
			// Attribute.GetCustomAttribute returns null when the attribute is absent, and that
			// null goes straight to the selector.
			T attribute = (T)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(T));
			return value(attribute);
		}

		/// <summary>
		/// Each access builds a new settings object. The two reads in ExecuteCommand therefore
		/// produce separate instances, each with its own CutoffDate one month from now.
		/// </summary>
		private SerializableSettings Settings
		{
			get
			{
				// Directory of the entry assembly; the updater executable path is built under its
				// WebUpdaterLib subfolder.
				string webUpdaterHostfilename = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
				SerializableSettings settings = new SerializableSettings
				{
					Server = _webUpdateServer,
					Username = "",
					Password = "",
					CutoffDate = DateTime.Now.AddMonths(1),
					ProcessName = "Garrolor.NotificationCenter.Config",
					IsEmbeddedUi = false,
					IsTopMost = false,
					UpdateFolderName = WebUpdaterPath,
					UpdateFolderCurrentVersion = _applicationService.Version.ToString(),
					Skin = _userPreferences.WindowTheme.ToString(),
					WebUpdaterHostFilename = webUpdaterHostfilename + "\\WebUpdaterLib\\GarrolorUpdater.exe",
					BuildBitString = _applicationService.Platform == ApplicationService.PlatformType.x64 ? "x64" : "x86",
					CultureLanguage = Properties.Resources.Culture.Name
				};

				Logger.Trace("Launching " + settings.WebUpdaterHostFilename);

				return settings;
			}
		}

		public void ExecuteCommand(object i_obj)
		{
			XDocument doc = new XDocument();

			using(XmlWriter writer = doc.CreateWriter())
			{
				DataContractSerializer serializer = new DataContractSerializer(Settings.GetType());
				serializer.WriteObject(writer, Settings);
			}

			// Removal rebuilds the tree from local names, so the saved elements carry no
			// namespace.
			doc = RemoveAllNamespaces(doc);

			// Added after namespace removal, so this element is also unqualified.
			doc.Root?.Add(new XElement("AlwaysForceTerminateProccess", true));
			String settingsFilename = GarrolorUpdaterExtensions.Extensions.GenerateSettingsFilename();

			doc.Save(settingsFilename);
			GarrolorUpdaterExtensions.Extensions.SpawnUpdater(settingsFilename, Settings.WebUpdaterHostFilename);
		}

		public static XDocument RemoveAllNamespaces(XDocument i_XmlDocument)
		{
			XElement xmlDocumentWithoutNs = RemoveAllNamespaces(i_XmlDocument.Root);

			return new XDocument(xmlDocumentWithoutNs);
		}

		/// <summary>
		/// Works recursively. A leaf keeps its local name, text value and attributes. An element
		/// with children keeps only its local name and rebuilt children, so its own attributes and
		/// any mixed text are dropped.
		/// </summary>
		private static XElement RemoveAllNamespaces(XElement i_XmlDocument)
		{
			if(!i_XmlDocument.HasElements)
			{
				XElement xElement = new XElement(i_XmlDocument.Name.LocalName) { Value = i_XmlDocument.Value };
				foreach(XAttribute attribute in i_XmlDocument.Attributes()) xElement.Add(attribute);
				return xElement;
			}
			return new XElement(i_XmlDocument.Name.LocalName, i_XmlDocument.Elements().Select(RemoveAllNamespaces));
		}

		public bool CanExecuteCommand(object i_obj)
		{
			return true;
		}

		public RelayCommand<object> Wire(DynamicViewModelBase i_Vm)
		{
			ViewModel = i_Vm;
			return new RelayCommand<object>(ExecuteCommand, CanExecuteCommand);
		}

		public bool IsUpdateAvailable()
		{
			return WebUpdaterExtensions.WebUpdater.IsUpdateAvailable(Settings.ToCoreSettings());
		}
	}
}
