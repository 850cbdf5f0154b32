#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Common.Logger;
using Cylavel.DataLogger;
using Cylavel.HMI.Controls;
using Cylavel.Library;
using Cylavel.Library.Localization;
using Cylavel.Library.Service;
using Cylavel.Tags;
using Cylavel.Tags.Remoting;
using Cylavel.Tags.Serializer;

#endregion

namespace Cylavel
{
    /// <summary>
    /// The start of NumaView: as the instrument's front panel (INSTRUMENT: driver, tags, remote-tag server, system log,
    /// tasks and the HMI) or as a remote HMI (REMOTE: the HMI on the tags of a remote instrument).
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Configuration.applicationType = (args.Length > 0)
                ? (Configuration.ApplicationType)Enum.Parse(typeof(Configuration.ApplicationType), args[0], true)
                : Configuration.ApplicationType.INSTRUMENT;
            ChangeLanguage(new DesktopPlatform());   // before the Localizer loads the strings

            using (Host host = (Configuration.applicationType == Configuration.ApplicationType.REMOTE) ? Host.StartRemote() : Host.StartInstrument(args))
            {
                Application.EnableVisualStyles();
                IHmiShellEngine shell = CreateShell(host.Service, host.Tags);
                using (HmiForm form = new HmiForm(shell))
                {
                    form.Show();   // the screens get their window handles inside the form's (Mono: a control that draws before its parent has a handle stays off screen)
                    shell.OnLoad();
                    shell.OnStart();
                    using (Configuration.applicationType == Configuration.ApplicationType.REMOTE ? new CommunicationMonitor(shell) : null)   // the communication-lost dialog
                        Application.Run(form);
                    shell.OnClose();
                }
            }
        }

        /// <summary>
        /// The start's half of the language choice (USB > Language writes Next Language and Copy Language Pack): the chosen
        /// pack of the languages folder is unzipped into the localisation folder and becomes Current Language, whose culture is set.
        /// </summary>
        public static void ChangeLanguage(ICylavelPlatform platform)
        {
            string copy, next, pack, current;
            if (LanguageRegistry.Read(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.COPY_LANGUAGE_PACK, out copy) && copy == bool.TrueString)
            {
                LanguageRegistry.Read(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.NEXT_LANGUAGE, out next);
                if (Language.IsLanguagePackAvailable(next, platform.GetPathToLanguagesFolder(), out pack)
                    && LanguagePack.UnzipLanguagePack(platform, pack, Configuration.LocalizationFolder, false))
                    LanguageRegistry.Write(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.CURRENT_LANGUAGE, next);
                LanguageRegistry.Write(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.COPY_LANGUAGE_PACK, bool.FalseString);
            }
            if (LanguageRegistry.Read(LanguageRegistry.REGISTRY_KEY_VALUE_NAME.CURRENT_LANGUAGE, out current))
                platform.SetSystemCulture(new CultureInfo(current));
        }

        /// <summary>
        /// The shell class that cylavel.xml names (HmiShellClass), on the given tags.
        /// </summary>
        public static IHmiShellEngine CreateShell(ICylavelService service, ITagsManager tags)
        {
            Type type = typeof(HmiForm).Assembly.GetTypes().First(t => t.Name == Configuration.Instance.HmiShellClass);
            return (IHmiShellEngine)Activator.CreateInstance(type, service, tags);
        }

        /// <summary>
        /// What runs behind the HMI; Dispose closes it all.
        /// </summary>
        public sealed class Host : IDisposable
        {
            private IInstrument _driver;
            private RemoteTagServer _server;
            private RemoteTagClient _client;
            private MulticastTraceListener _log;
            private System.Threading.Timer _flush;
            private readonly List<ICylavelTask> _tasks = new List<ICylavelTask>();

            public CylavelServiceLocator Service { get; private set; }
            public ITagsManager Tags { get { return Service.Tags; } }

            private Host()
            {
                Configuration.InitializeApplicationFolders();
                Service = CylavelServiceLocator.Instance;
                Service.Platform = new DesktopPlatform();
                Service.Logger = new CylavelLogger();
            }

            /// <summary>
            /// The instrument: its driver (Configuration.InstrumentDriver, from the Instruments folder) with the tags of
            /// ConfigFolder/tags.xml, the remote-tag server and the system log on the settings, and the tasks.
            /// </summary>
            public static Host StartInstrument(string[] args)
            {
                Configuration conf = Configuration.Instance;
                Host host = new Host();
                Type driverType = System.Reflection.Assembly.LoadFrom(Path.Combine(Configuration.DriverFolder, conf.InstrumentDriver))
                    .GetTypes().First(t => typeof(IInstrument).IsAssignableFrom(t));
                host._driver = (IInstrument)Activator.CreateInstance(driverType, host.Service);
                TagsManager tags = (TagsManager)host._driver.Tags;
                host.Service.Tags = tags;
                using (StreamReader xml = new StreamReader(conf.GetConfigurationPath(conf.XmlTags)))
                {
                    new TagDefinitionXmlDecoder(true).DecodeTags(tags, xml);
                }
                tags.OnInitialize();   // the non-volatile tags (the instrument's settings) keep their values from tags.xml
                new LITableSync(tags).Start();   // keeps the instrument's tables (group TABLE) in step with the tag tables
                FeatureLicense.UpdateLicensedFeatures();

                Configuration.SystemLogConfiguration sl = conf.SystemLog;
                host._log = new MulticastTraceListener(conf.InstrumentModel, IPAddress.Loopback, IPAddress.Parse(sl.MulticastGroup), sl.MulticastPort, sl.MulticastTTL);
                host._log.Open();
                Trace.Listeners.Add(host._log);

                Configuration.TagRemoteServiceConfiguration rs = conf.TagRemoteService;
                host._server = new RemoteTagServer(tags, IPAddress.Parse(rs.TagUpdateGroup), rs.TagUpdatePort, rs.TagUpdateTTL, rs.TagControlPort, IPAddress.Any);
                host._server.Open();

                host._flush = new System.Threading.Timer(s => Utility.Tags.ForceImmediateFlush(tags), null, conf.TagsPersistence_sec * 1000, conf.TagsPersistence_sec * 1000);   // writes the tag set back to tags.xml
                host._tasks.Add(new DataLoggerTask());
                foreach (ICylavelTask task in host._tasks)
                {
                    task.TaskLoad(args, host.Service);
                    task.TaskInitialize();
                    new Thread(task.TaskRun) { IsBackground = true, Name = task.GetType().Name }.Start();   // TaskRun returns at TaskShutdown
                }
                return host;
            }

            /// <summary>
            /// A remote HMI: the tags of the instrument at TagRemoteService.TagControlIp.
            /// </summary>
            public static Host StartRemote()
            {
                Configuration.TagRemoteServiceConfiguration rs = Configuration.Instance.TagRemoteService;
                Host host = new Host();
                host._client = new RemoteTagClient(IPAddress.Parse(rs.TagUpdateGroup), rs.TagUpdatePort, rs.TagUpdateTTL, IPAddress.Parse(rs.TagControlIp), rs.TagControlPort);
                host._client.Connect(true);
                host.Service.Tags = host._client.Tags;
                return host;
            }

            public void Dispose()
            {
                if (_flush != null) _flush.Dispose();
                foreach (ICylavelTask task in _tasks)
                    task.TaskShutdown();
                if (_driver != null) Utility.Tags.ForceImmediateFlush(Tags);   // a normal stop keeps the last changes in tags.xml
                if (_server != null) _server.Close();
                if (_client != null) _client.Close();
                if (_log != null)
                {
                    Trace.Listeners.Remove(_log);
                    _log.Close();
                }
                if (_driver is IDisposable) ((IDisposable)_driver).Dispose();
            }
        }
    }
}
