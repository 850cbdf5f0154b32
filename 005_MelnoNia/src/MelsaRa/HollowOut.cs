/*
 * Runs a multi-step launch of a remote HMI program for one instrument on a background thread and
 * reports progress percentages and log text through two events. GetInstance hands out one shared
 * launcher and re-initialises it for a new instrument ID only when no launch is running.
 * BeginLaunch queues run on the thread pool, and run walks the LaunchStep state machine in enum
 * order, stopping at the first step that returns false or when Cancel is set. Steps pass results
 * to later steps through the static RunTimeArgs fields. Instrument files are fetched by a second
 * thread that copies one file each time the stepping thread signals it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using Cylavel.DataLogger;
using System.Threading.Tasks;
using CYLAVEL_Library;
using Cylavel.Tags;
using IPAddressControlLib;
using System.Diagnostics;


namespace MelsaRa
{
    /// <summary>
    /// Keeps one launch's state (instrument, current step, copy handshake) in instance fields and
    /// cross-step results in the static RunTimeArgs, so only one launch at a time is consistent
    /// with this layout.
    /// </summary>
    public class InstrumentLauncher
    {
        /// <summary>
        /// Steps in execution order. The numeric value of each step, from PRE_LAUNCH_CHECK (1) to
        /// LAUNCH_WIN_REMOTE_HMI (9), is shown to users as "Step n of 9" by getStepDescription, so
        /// inserting or reordering members changes that numbering and the hard-coded total there.
        /// </summary>
        public enum LaunchStep
        {
            NONE,
            PRE_LAUNCH_CHECK,
            WRITING_INIT_FILE,
            COPY_CYLAVEL_XML,
            COPY_PC_FILES,
            COPY_INSTRUMENT_FILES,
            COPY_LOCALIZATION_FILES,
            UPDATE_SERIAL_NUMBER,
            PREPARE_LAUNCH_FOLDER,
            LAUNCH_WIN_REMOTE_HMI,
            DONE
        };

        /// <summary>
        /// Cancellation flag, static and so shared by every use of the launcher. run tests it only
        /// before each step, so a step already in progress always finishes first, and initialize
        /// clears it again.
        /// </summary>
        private static bool _cancel = false;

        /// <summary>
        /// True while run is executing. GetInstance reads it to refuse a second launch, and both
        /// initialize and the end of run reset it.
        /// </summary>
        private static bool _isRunning = false;
        /// <summary>
        /// Serves only as the object of C# lock statements, which keep initialize and run from
        /// overlapping; the Mutex's own wait handle is never acquired here.
        /// </summary>
        private Mutex _launchMutex;
        private CylavelInstrument _instrument;
        /// <summary>
        /// The step run executes on the current pass. A failing step leaves it in place, so after a
        /// failure it names the step that failed.
        /// </summary>
        private LaunchStep _currentStep;
        /// <summary>
        /// The step the switch picks to follow _currentStep. It is assigned only when a step
        /// succeeds, so a failure never advances it.
        /// </summary>
        private LaunchStep _nextStep;

        /// <summary>
        /// File the copy thread must fetch next. launchStepCopyFilesFromInstrument writes it just
        /// before setting _signalCopyFile and does not change it until the copy thread answers or
        /// the wait times out.
        /// </summary>
        private Utility.InstrumentFile _instrumentFile;
        /// <summary>
        /// Set after the last instrument file is handled so that copyInstrumentFile's loop ends, at
        /// the latest when its next three-second wait times out.
        /// </summary>
        private bool _instrumentFileCopyingComplete = false;
        /// <summary>
        /// Written by the copy thread only from its catch block: true when the failing file is
        /// required, false when it is optional.
        /// </summary>
        private bool _instrumentFileCopyFailed = false;
        /// <summary>
        /// Handshake pair. _signalCopyFile wakes the copy thread for one file, and
        /// _signalFileCopied wakes the stepping thread once that file is done or has failed. Being
        /// auto-reset events, each Set releases exactly one wait.
        /// </summary>
        private AutoResetEvent _signalCopyFile;
        private AutoResetEvent _signalFileCopied;

        /// <summary>
        /// The single shared launcher returned by GetInstance.
        /// </summary>
        private static InstrumentLauncher _instance;

        /// <summary>
        /// Static fields carrying values produced by one step to later steps: the init file path,
        /// base and launch directories, and the family, model and version read from the instrument.
        /// Being static, they describe only the latest launch, and each step overwrites what it
        /// produces.
        /// </summary>
        public struct RunTimeArgs
        {
            public static string initFileName = "";
            public static string instrumentBaseDirectory = "";
            public static string instrumentLaunchDirectory = "";
            /// <summary>
            /// True only when launchStepCopyPCFiles created the base directory in this launch. It
            /// decides whether PC-file copy errors are fatal and forces instrument files to be
            /// fetched again.
            /// </summary>
            public static bool hadToCreateInstrumentDirectory = false;

            public static string instrumentFamily = "";
            public static string instrumentModel = "";
            public static string instrumentVersion = "";
        };

        /// <summary>
        /// Both events are raised on the thread pool thread that runs the launch or on the
        /// file-copy thread, not on the caller's thread, so UI subscribers must marshal to their
        /// own thread.
        /// </summary>
        public event EventHandler<LaunchProgressUpdateEventArgs> onLaunchProgressUpdate;
        public event EventHandler<LaunchInfoEventArgs> onLaunchInfoUpdate;

        /// <summary>
        /// Returns null while a launch is running so that a second launch cannot start. Otherwise
        /// it creates the instance on first use, or re-initialises the existing one for
        /// instrumentID, which resets the step to NONE and clears the cancel flag.
        /// </summary>
        public static InstrumentLauncher GetInstance(int instrumentID)
        {
            if (_instance == null)
            {
                _instance = new InstrumentLauncher(instrumentID);
            }
            else if (!_isRunning)
            {
                _instance.initialize(instrumentID);
            }
            else // object exists and is running
            {
                // Do not launch single instance again
                return null;
            }

            return _instance;
        }

        /// <summary>
        /// Private so instances come only from GetInstance. The lock object must exist before
        /// initialize runs, because initialize locks on it.
        /// </summary>
        private InstrumentLauncher(int instrumentID)
        {
            // Created without initial ownership; it is only ever used through lock.
            _launchMutex = new Mutex(false);
            initialize(instrumentID);
        }

        /// <summary>
        /// Returns immediately. The launch runs on a thread pool thread, and its outcome is known
        /// only through the two events.
        /// </summary>
        public void BeginLaunch()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(run));
        }

        /// <summary>
        /// Takes effect only between steps, and the next GetInstance that re-initialises the
        /// instance clears it.
        /// </summary>
        public void Cancel()
        {
            _cancel = true;
        }

        /// <summary>
        /// Prepares the instance for a new launch of instrumentID under the lock, so it cannot
        /// interleave with a run that holds the lock.
        /// </summary>
        private void initialize(int instrumentID)
        {
            lock (_launchMutex)
            {
                _currentStep = LaunchStep.NONE;
                _nextStep = LaunchStep.NONE;
                // The instrument comes from the instrument manager by ID, and every step reads its
                // connection settings and stored identity.
                _instrument = CylavelInstrumentManager.GetInstance().GetInstrument(instrumentID);

                _instrumentFileCopyingComplete = false;
                // Fresh events are created per launch, so a signal left set by an earlier launch
                // cannot release a wait in this one.
                _signalCopyFile = new AutoResetEvent(false);
                _signalFileCopied = new AutoResetEvent(false);

                _isRunning = false;
                _cancel = false;
            }
        }

        /// <summary>
        /// Executes one step per loop pass. Each case logs a banner, calls its step with the slice
        /// of overall progress it owns, and names the following step only on success. The slices
        /// chain 0-15, 15-20, 20-25, 25-40, 40-55, 55-65, 65-70, 70-80 and 80-100, so progress
        /// rises without gaps. The loop ends when a step returns false, when Cancel is set, or when
        /// LAUNCH_WIN_REMOTE_HMI succeeds.
        /// </summary>
        private void run(object state)
        {
            bool cancel = false;
            // Marks the launch as running before the lock is taken, so GetInstance refuses new
            // launches from this point on.
            _isRunning = true;

            lock (_launchMutex)
            {
                // Holds the outcome of the step just run. False leaves the loop with _currentStep
                // still on the failing step.
                bool proceed = false;
                while (!cancel && !_cancel)
                {
                    switch (_currentStep)
                    {
                        // NONE does no work and only moves the launch on to the pre-check on the
                        // first pass.
                        case LaunchStep.NONE:
                            proceed = true;
                            _nextStep = LaunchStep.PRE_LAUNCH_CHECK;
                            break;
                        case LaunchStep.PRE_LAUNCH_CHECK:
                            // Each working step first logs a timestamped banner that names the
                            // step through the enum's ToString.
                            raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("=========== {0}: About to start step: {1} ===========",DateTime.Now,_currentStep)));
                            proceed = launchStepPreCheck(0, 15);
                            if (proceed)
                            {
                                _nextStep = LaunchStep.WRITING_INIT_FILE;
                            }
                            break;
                        case LaunchStep.WRITING_INIT_FILE:
                            raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("=========== {0}: About to start step: {1} ===========", DateTime.Now, _currentStep)));
                            proceed = launchStepWriteInitFile(15, 20);
                            if (proceed)
                            {
                                _nextStep = LaunchStep.COPY_CYLAVEL_XML;
                            }
                            break;
                        case LaunchStep.COPY_CYLAVEL_XML:
                            raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("=========== {0}: About to start step: {1} ===========", DateTime.Now, _currentStep)));
                            proceed = launchStepCopyCylavelXML(20, 25);
                            if (proceed)
                            {
                                _nextStep = LaunchStep.COPY_PC_FILES;
                            }
                            break;
                        case LaunchStep.COPY_PC_FILES:
                            raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("=========== {0}: About to start step: {1} ===========", DateTime.Now, _currentStep)));
                            proceed = launchStepCopyPCFiles(25, 40);
                            if (proceed)
                            {
                                _nextStep = LaunchStep.COPY_INSTRUMENT_FILES;
                            }
                            break;
                        case LaunchStep.COPY_INSTRUMENT_FILES:
                            raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("=========== {0}: About to start step: {1} ===========", DateTime.Now, _currentStep)));
                            proceed = launchStepCopyFilesFromInstrument(40, 55);
                            if (proceed)
                            {
                                _nextStep = LaunchStep.COPY_LOCALIZATION_FILES;
                            }
                            break;
                        case LaunchStep.COPY_LOCALIZATION_FILES:
                            raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("=========== {0}: About to start step: {1} ===========", DateTime.Now, _currentStep)));
                            proceed = launchStepCopyLocalizationFiles(55, 65);
                            if (proceed)
                            {
                                _nextStep = LaunchStep.UPDATE_SERIAL_NUMBER;
                            }
                            break;
                        case LaunchStep.UPDATE_SERIAL_NUMBER:
                            raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("=========== {0}: About to start step: {1} ===========", DateTime.Now, _currentStep)));
                            proceed = launchStepUpdateSerialNumber(65, 70);
                            if (proceed)
                            {
                                _nextStep = LaunchStep.PREPARE_LAUNCH_FOLDER;
                            }
                            break;
                        case LaunchStep.PREPARE_LAUNCH_FOLDER:
                            raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("=========== {0}: About to start step: {1} ===========", DateTime.Now, _currentStep)));
                            proceed = launchStepPrepareLaunchFolder(70, 80);
                            if (proceed)
                            {
                                _nextStep = LaunchStep.LAUNCH_WIN_REMOTE_HMI;
                            }
                            break;
                        case LaunchStep.LAUNCH_WIN_REMOTE_HMI:
                            raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("=========== {0}: About to start step: {1} ===========", DateTime.Now, _currentStep)));
                            proceed = launchWinRemoteHMI(80, 100);
                            if (proceed)
                            {
                                _nextStep = LaunchStep.DONE;
                            }
                            break;
                        // Reached only if run starts on an instance already at DONE, because
                        // arriving at DONE from the launch step ends the loop right after the
                        // assignment below.
                        case LaunchStep.DONE:
                            proceed = true;
                            break;
                    }

                    // A failed step exits here before _currentStep is advanced.
                    if (!proceed)
                    {
                        break;
                    }

                    _currentStep = _nextStep;
                    // _nextStep was just copied into _currentStep, so this is true exactly when
                    // the new step is DONE, which ends the loop after the last real step.
                    cancel = _currentStep == LaunchStep.DONE && _nextStep == LaunchStep.DONE;
                }
            }

            // Cleared whether the launch finished, failed or was cancelled, so GetInstance can
            // hand the instance out again.
            _isRunning = false;
        }

        /// <summary>
        /// Builds the "Step n of 9" label from the enum value. For example, COPY_PC_FILES has value
        /// 4 and gives "Step 4 of 9 (Copying PC files)". NONE and DONE have no case and get an
        /// empty string.
        /// </summary>
        private static string getStepDescription(LaunchStep step)
        {
            string description = "";
            int totalSteps = 9;// not including launc step NONE
            switch (step)
            {
                case LaunchStep.PRE_LAUNCH_CHECK:
                    description = String.Format("Step {0} of {1} (Performing Pre-check)", (int)step, totalSteps);
                    break;
                case LaunchStep.WRITING_INIT_FILE:
                    description = String.Format("Step {0} of {1} (Writing Init File)", (int)step, totalSteps);
                    break;
                case LaunchStep.COPY_CYLAVEL_XML:
                    description = String.Format("Step {0} of {1} (Copying cylavel.xml)", (int)step, totalSteps);
                    break;
                case LaunchStep.COPY_PC_FILES:
                    description = String.Format("Step {0} of {1} (Copying PC files)", (int)step, totalSteps);
                    break;
                case LaunchStep.COPY_INSTRUMENT_FILES:
                    description = String.Format("Step {0} of {1} (Copying Instrument Files)", (int)step, totalSteps);
                    break;
                case LaunchStep.COPY_LOCALIZATION_FILES:
                    description = String.Format("Step {0} of {1} (Copying Localization Files)", (int)step, totalSteps);
                    break;
                case LaunchStep.UPDATE_SERIAL_NUMBER:
                    description = String.Format("Step {0} of {1} (Updating Instrument Info)", (int)step, totalSteps);
                    break;
                case LaunchStep.PREPARE_LAUNCH_FOLDER:
                    description = String.Format("Step {0} of {1} (Preparing Launch Folder)", (int)step, totalSteps);
                    break;
                case LaunchStep.LAUNCH_WIN_REMOTE_HMI:
                    description = String.Format("Step {0} of {1} (Launching WinRemote HMI)", (int)step, totalSteps);
                    break;
            }

            return description;
        }

        /// <summary>
        /// Runs the instrument's own pre-launch task. The step passes only if every port check
        /// succeeded and the instrument does not report too many connected clients. On failure it
        /// reports one short error, chosen by checking connection first, then ports, then clients,
        /// along with a status line covering all four conditions.
        /// </summary>
        private bool launchStepPreCheck(int progressPercentStart, int progressPercentEnd)
        {
            bool success = false;
            try
            {
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentStart, getStepDescription(_currentStep), false, "", ""));                
                // Reports the midpoint before the possibly slow pre-launch task. With the range
                // 0-15 this is (0+15)/2 = 7 after integer division.
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, (int)((progressPercentStart+ progressPercentEnd)/2), getStepDescription(_currentStep), false, "", ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   {0} - Started Pre-launch Task ",DateTime.Now)));
                _instrument.performPreLaunchTask(null);
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   {0} - Finished Pre-launch Task ", DateTime.Now)));

                // Both flags are read after performPreLaunchTask has run, so they reflect the
                // state that task left behind.
                success = _instrument.CheckAllPortsSuccess && !_instrument.TooManyConnectedClients;

                if (success)
                {
                    raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                    raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - Instrument ready for launch")));
                }
                else
                {
                    StringBuilder error = new StringBuilder();
                    StringBuilder description = new StringBuilder();

                    // Only the first matching condition becomes the short error. If none of the
                    // three holds, the short error is an empty string and only the description
                    // shows the state.
                    if (!_instrument.HTTPPortConnected)
                    {
                        error.Append("Connection Error");
                    }
                    else if(!_instrument.ControlPortConnected || !_instrument.UpdatePortConnected)
                    {
                        error.Append("Port Error");
                    }
                    else if (_instrument.TooManyConnectedClients)
                    {
                        error.Append("Too Many Clients");
                    }
                    
                    // Builds a status line such as "HTTP Port=>Up,Control Port=>Down,Update
                    // Port=>Up,Too Many Connected Clients=>False".
                    description.Append("HTTP Port=>");
                    if (_instrument.HTTPPortConnected)
                    {
                        description.Append("Up");
                    }
                    else
                    {
                        description.Append("Down");
                    }

                    description.Append(",");
                    description.Append("Control Port=>");
                    
                    if (_instrument.ControlPortConnected)
                    {
                        description.Append("Up");
                    }
                    else
                    {
                        description.Append("Down");
                    }

                    description.Append(",");
                    description.Append("Update Port=>");

                    if (_instrument.UpdatePortConnected)
                    {
                        description.Append("Up");
                    }
                    else
                    {
                        description.Append("Down");
                    }

                    description.Append(",");
                    description.Append("Too Many Connected Clients=>");

                    if (_instrument.TooManyConnectedClients)
                    {
                        description.Append("True");
                    }
                    else
                    {
                        description.Append("False");
                    }
                    
                    // The failure event carries the error flag, the short error and the status
                    // line, and progress is still moved to the step's end value.
                    raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, error.ToString(), description.ToString()));
                    raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED - {0} ", description.ToString())));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by performPreLaunchTask, fails the step. The
                // inner exception's message, if present, becomes the event's detail text, and the
                // same pattern is repeated in every step below.
                success = false;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED - {0}", ex.Message)));
            }

            return success;
        }

        /// <summary>
        /// Writes the connection details the launched program needs to init.txt in the application
        /// data folder, one value per line in a fixed order. It records the path for
        /// launchWinRemoteHMI, which treats the file's deletion as the sign of a successful launch.
        /// </summary>
        private bool launchStepWriteInitFile(int progressPercentStart, int progressPercentEnd)
        {
            bool success = false;
            try
            {
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentStart, getStepDescription(_currentStep), false, "", ""));

                // The file is always written to the same path, so concurrent launches share it.
                string initFileName = Path.Combine(Utility.GetApplicationDataFilesPath(), "init.txt");
                // StreamWriter replaces any existing init file, and the using block closes it
                // before the path is published.
                using (TextWriter writer = new StreamWriter(initFileName))
                {
                    // The line order forms the file format: a fixed version string first, then the
                    // name, the host (URL when UseURL is set, otherwise IP), the control, update
                    // and HTTP ports, the ID, the UseURL flag, and the URL, which is written even
                    // when the IP is used.
                    writer.WriteLine("1.2.14");
                    writer.WriteLine(_instrument.Name);
                    writer.WriteLine(_instrument.UseURL ? _instrument.URL : _instrument.IP);
                    writer.WriteLine(_instrument.ControlPort.ToString());
                    writer.WriteLine(_instrument.UpdatePort.ToString());
                    writer.WriteLine(_instrument.HTTPPort.ToString());
                    writer.WriteLine(_instrument.ID.ToString());
                    writer.WriteLine(_instrument.UseURL);
                    writer.WriteLine(_instrument.URL);
                }

                success = true;
                // Set only after the file has been written and closed, so a failed write leaves
                // the previous value in place.
                RunTimeArgs.initFileName = initFileName;

                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - Init File Writing Complete")));
            }
            catch (Exception ex)
            {
                success = false;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED - {0}", ex.Message)));
            }
            return success;
        }

        /// <summary>
        /// Fetches cylavel.xml into the application data folder and reads family, model and version
        /// from it into RunTimeArgs. launchStepCopyFilesFromInstrument compares these values with
        /// the ones stored on the instrument and uses the family to build file names.
        /// </summary>
        private bool launchStepCopyCylavelXML(int progressPercentStart, int progressPercentEnd)
        {
            bool success = false;
            try
            {
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentStart, getStepDescription(_currentStep), false, "", ""));

                // We need to copy cylavel.xml first so we would know the cylavel family of the instrument. 
                // We can then use this knowledge to determine if we should copy over all files from the instrument
                string cylavelFilePath = "";
                List<Utility.InstrumentFile> instrumentFileList = new List<Utility.InstrumentFile>();
                // A one-element list. The last argument marks the file as required, as in the
                // larger list of the instrument-file step.
                instrumentFileList.Add(new Utility.InstrumentFile("cylavel.xml", "\\Hard Disk", Utility.GetApplicationDataFilesPath(), true));

                foreach (Utility.InstrumentFile instrumentFile in instrumentFileList)
                {
                    // Read cylavel file from instrument and store into local data folder
                    Utility.InstrumentFile.ReadFromInstrument(_instrument.UseURL ? _instrument.URL : _instrument.IP, _instrument.HTTPPort, instrumentFile);
                    // The local path is built from the data folder and the file name, which
                    // matches where the list entry told ReadFromInstrument to store the file.
                    cylavelFilePath = Path.Combine(Utility.GetApplicationDataFilesPath(), instrumentFile.fileName);
                }

                // Read family, model, version
                XmlDocument doc = new XmlDocument();
                // A null resolver keeps XmlDocument from fetching external resources, such as
                // DTDs, that the downloaded file refers to.
                doc.XmlResolver = null;
                doc.Load(cylavelFilePath);

                // Each lookup takes the first matching element anywhere in the document. If an
                // element is missing, the list indexer returns null, InnerText then throws, and
                // the step fails in the catch.
                RunTimeArgs.instrumentFamily = doc.GetElementsByTagName("InstrumentFamily")[0].InnerText;
                RunTimeArgs.instrumentModel = doc.GetElementsByTagName("InstrumentModel")[0].InnerText;
                RunTimeArgs.instrumentVersion = doc.GetElementsByTagName("Version")[0].InnerText;

                success = true;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - cylavel.xml Copying Complete")));
            }
            catch (Exception ex)
            {
                success = false;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED - {0}", ex.Message)));
            }
            return success;
        }

        /// <summary>
        /// Ensures the per-instrument base directory inst_&lt;ID&gt; exists under the application
        /// data folder. It then copies every top-level file from the commonfiles folder beside the
        /// running assembly into that directory, overwriting existing copies. Copy errors are
        /// tolerated only when the directory already existed.
        /// </summary>
        private bool launchStepCopyPCFiles(int progressPercentStart, int progressPercentEnd)
        {
            bool success = false;
            int copyErrorsCount = 0;
            try
            {
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentStart, getStepDescription(_currentStep), false, "", ""));

                // For instrument ID 3 this is <data folder>\inst_3. Later steps copy instrument
                // files into it and clone it for each launch.
                RunTimeArgs.instrumentBaseDirectory = Path.Combine(Utility.GetApplicationDataFilesPath(), String.Format("inst_{0}", _instrument.ID));
                // Reset on every launch, so the flag describes only this launch's directory
                // handling.
                RunTimeArgs.hadToCreateInstrumentDirectory = false;
                if (!Directory.Exists(RunTimeArgs.instrumentBaseDirectory))
                {
                    Directory.CreateDirectory(RunTimeArgs.instrumentBaseDirectory);

                    // Check to see that the directory has been successfully created
                    if (Directory.Exists(RunTimeArgs.instrumentBaseDirectory))
                    {
                        // Set only when the new directory is confirmed to exist, so an unconfirmed
                        // creation is treated like a pre-existing directory.
                        RunTimeArgs.hadToCreateInstrumentDirectory = true;
                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   Created instrument directory")));
                    }
                }

                string startProcessPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string commonFilesPath = Path.Combine(startProcessPath, "commonfiles");

                StringBuilder error = new StringBuilder();
                copyErrorsCount = 0;
                // Directory.GetFiles is not recursive, so subfolders of commonfiles are not
                // copied. A missing commonfiles folder throws, and the whole step fails through
                // the outer catch.
                foreach (string sourcePath in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "commonfiles")))
                {
                    string destPath = Path.Combine(RunTimeArgs.instrumentBaseDirectory, Path.GetFileName(sourcePath));
                    try
                    {
                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   About to copy: {0}",Path.GetFileName(sourcePath))));
                        // Overwrite is allowed, so files from an earlier launch are replaced. A
                        // file locked by a running copy fails here and is counted.
                        File.Copy(sourcePath, destPath, true);
                    }
                    catch (Exception ex)
                    {
                        // The builder is cleared for each failure so that each log message
                        // describes only one file, and copying continues with the remaining files.
                        error.Remove(0,error.Length);
                        error.Append("  Failed to copy file from {Source} => {Target}:");
                        error.Append(Environment.NewLine);
                        error.Append(String.Format("     Source: {0}",sourcePath));
                        error.Append(Environment.NewLine);
                        error.Append(String.Format("     Target: {0}", destPath));
                        error.Append(Environment.NewLine);
                        error.Append(String.Format("     Reason: "));
                        error.Append(ex.Message);
                        error.Append(Environment.NewLine);

                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(error.ToString()));
                        copyErrorsCount++;
                    }
                }

                if (copyErrorsCount == 0)
                {
                    success = true;
                    raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                    raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - PC Files Copying Complete (No errors)")));
                }
                else
                {
                    // If there were errors copying PC files and the folder already existed, we assume that other
                    // instances of the instrument are running and the PC files are already in the folder.
                    // If we had to create the folder but could not copy the required files, this is an error.
                    if (!RunTimeArgs.hadToCreateInstrumentDirectory)
                    {
                        // With a pre-existing directory, any number of copy errors still counts as
                        // success, and the ignored count appears only in the log text.
                        success = true;
                        raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - PC Files Copying Complete. Ignored {0} errors. Reason: Assumed other instances of the instrument are running.",copyErrorsCount)));
                    }
                    else
                    {
                        // A newly created directory that lacks any common file fails the step and
                        // stops the launch.
                        success = false;
                        raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, "Error copying PC files", "Could not copy required PC files into the instrument folder, even though this was the only instance"));
                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED - {0} errors in copying PC files", copyErrorsCount)));
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED Copying PC Files. Reason: {0} - {1}",ex.Message,ex.InnerException != null ? ex.InnerException.Message : "")));
            }
            return success;
        }

        /// <summary>
        /// Decides whether instrument files must be fetched. The copy is skipped only when the base
        /// directory existed before this launch, already holds the launched executable, and the
        /// family, model and version read from cylavel.xml all equal the values stored on the
        /// instrument after its last complete fetch.
        /// </summary>
        private bool launchStepCopyFilesFromInstrument(int progressPercentStart, int progressPercentEnd)
        {
            bool success = false;

            // A directory created in this launch, or one without the executable, always forces a
            // full copy.
            bool directoryExists = !RunTimeArgs.hadToCreateInstrumentDirectory && File.Exists(Path.Combine(RunTimeArgs.instrumentBaseDirectory, "Win.RemoteHMI.exe"));
            // A difference in any one of the three values, even the version alone, forces all
            // files to be fetched again.
            bool isSameInstrumentId = _instrument.Family.Equals(RunTimeArgs.instrumentFamily) && _instrument.Model.Equals(RunTimeArgs.instrumentModel) && _instrument.Version.Equals(RunTimeArgs.instrumentVersion);
            bool fileCopyNeeded = !directoryExists || !isSameInstrumentId;

            if (fileCopyNeeded)
            {
                try
                {
                    raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentStart, getStepDescription(_currentStep), false, "", ""));

                    // Recreates the base directory if it is missing by the time this step runs.
                    if (!Directory.Exists(RunTimeArgs.instrumentBaseDirectory))
                    {
                        Directory.CreateDirectory(RunTimeArgs.instrumentBaseDirectory);
                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   Created instrument directory")));
                    }

                    string confPath = Path.Combine(RunTimeArgs.instrumentBaseDirectory, "Configuration");
                    string localPath = Path.Combine(RunTimeArgs.instrumentBaseDirectory, "Local");
                    string langPath = Path.Combine(localPath, "Languages");
                    List<Utility.InstrumentFile> instrumentFileList = new List<Utility.InstrumentFile>();
                    // Each entry names the file, its folder on the instrument, the local
                    // destination, and whether it is required. Optional files may be missing or
                    // invalid without failing the step. Names of the family library and language
                    // packs embed the family read earlier, so for family X the English pack is
                    // X.en-US.tapilpk.
                    instrumentFileList.Add(new Utility.InstrumentFile("cylavel.xml", "\\Hard Disk", RunTimeArgs.instrumentBaseDirectory, true));
                    instrumentFileList.Add(new Utility.InstrumentFile("Cylavel.Common.dll", "\\Hard Disk\\applications", RunTimeArgs.instrumentBaseDirectory, true));
                    instrumentFileList.Add(new Utility.InstrumentFile("Cylavel.Library.dll", "\\Hard Disk\\applications", RunTimeArgs.instrumentBaseDirectory, true));
                    instrumentFileList.Add(new Utility.InstrumentFile("Cylavel.Tags.dll", "\\Hard Disk\\applications", RunTimeArgs.instrumentBaseDirectory, true));
                    instrumentFileList.Add(new Utility.InstrumentFile("Cylavel.HMI.dll", "\\Hard Disk\\applications", RunTimeArgs.instrumentBaseDirectory, true));
                    instrumentFileList.Add(new Utility.InstrumentFile("Cylavel.Datalogger.dll", "\\Hard Disk\\applications", RunTimeArgs.instrumentBaseDirectory, true));
                    instrumentFileList.Add(new Utility.InstrumentFile("hmi-menu.xml", "\\Hard Disk\\Configuration", confPath, true));
                    instrumentFileList.Add(new Utility.InstrumentFile("hmi-homescreen.xml", "\\Hard Disk\\Configuration", confPath, false));
                    instrumentFileList.Add(new Utility.InstrumentFile("hmi-dashboard.xml", "\\Hard Disk\\Configuration", confPath, false));
                    instrumentFileList.Add(new Utility.InstrumentFile("Event.log", "\\Hard Disk\\Configuration", confPath, false)); // copy event.log in order to collect latest event data
                    instrumentFileList.Add(new Utility.InstrumentFile("Cylavel.Local.Common.dll", "\\Hard Disk\\Local", localPath, true)); 
                    instrumentFileList.Add(new Utility.InstrumentFile(String.Format("Cylavel.Local.Family{0}.dll", RunTimeArgs.instrumentFamily), "\\Hard Disk\\Local", localPath, true));
                    instrumentFileList.Add(new Utility.InstrumentFile(String.Format("{0}.en-US.tapilpk", RunTimeArgs.instrumentFamily), "\\Hard Disk\\Local\\Languages", langPath, true));
                    instrumentFileList.Add(new Utility.InstrumentFile(String.Format("{0}.zh-CN.tapilpk", RunTimeArgs.instrumentFamily), "\\Hard Disk\\Local\\Languages", langPath, false));
                    instrumentFileList.Add(new Utility.InstrumentFile(String.Format("{0}.fr-FR.tapilpk", RunTimeArgs.instrumentFamily), "\\Hard Disk\\Local\\Languages", langPath, false));
                    instrumentFileList.Add(new Utility.InstrumentFile(String.Format("{0}.es-ES.tapilpk", RunTimeArgs.instrumentFamily), "\\Hard Disk\\Local\\Languages", langPath, false));
                    instrumentFileList.Add(new Utility.InstrumentFile(String.Format("{0}.de-DE.tapilpk", RunTimeArgs.instrumentFamily), "\\Hard Disk\\Local\\Languages", langPath, false));
                    instrumentFileList.Add(new Utility.InstrumentFile(String.Format("{0}.ru-RU.tapilpk", RunTimeArgs.instrumentFamily), "\\Hard Disk\\Local\\Languages", langPath, false));
                    instrumentFileList.Add(new Utility.InstrumentFile(String.Format("{0}.uk.tapilpk", RunTimeArgs.instrumentFamily), "\\Hard Disk\\Local\\Languages", langPath, false));

                    // Start Thread to copy files
                    _instrumentFileCopyingComplete = false;
                    _instrumentFileCopyFailed = false;
                    // A new copy thread is started each time this step copies files, and it exits
                    // by itself once _instrumentFileCopyingComplete is set.
                    ThreadStart processCopyFileSignal = new ThreadStart(() => copyInstrumentFile());
                    Thread threadHandlingCopyFileSignal = new Thread(processCopyFileSignal);
                    threadHandlingCopyFileSignal.Start();

                    int instrumentCopyErrorsCount = 0;
                    bool doneCopying = false;

                    foreach (Utility.InstrumentFile instrumentFile in instrumentFileList)
                    {
                        // sleep a little
                        Thread.Sleep(100);
                        // Files are copied strictly one at a time. The shared field is set before
                        // the signal and is not touched again until the copy thread answers or the
                        // wait expires.
                        _instrumentFile = instrumentFile;
                        _signalCopyFile.Set();
                        // Waits up to 305000 ms (305 seconds) for the copy thread. A timeout or a
                        // failed required file counts as one error and stops the loop, so the
                        // error count never exceeds 1.
                        doneCopying = _signalFileCopied.WaitOne(305000) && !_instrumentFileCopyFailed;

                        if (!doneCopying)
                        {
                            instrumentCopyErrorsCount++;
                            break;
                        }
                    }

                    // Lets the copy thread's loop end, which it notices at its next three-second
                    // wait timeout.
                    _instrumentFileCopyingComplete = true;

                    if (instrumentCopyErrorsCount == 0)
                    {
                        // The stored identity is updated only after every file has arrived, so a
                        // later launch skips copying only when a complete set for this family,
                        // model and version is on disk.
                        _instrument.Family = RunTimeArgs.instrumentFamily;
                        _instrument.Model = RunTimeArgs.instrumentModel;
                        _instrument.Version = RunTimeArgs.instrumentVersion;

                        success = true;
                        raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - Instrument File Copying Complete (No errors)")));
                    }
                    else
                    {
                        // Any error makes the step fail and stops the launch, even though files
                        // copied before the error remain in the base directory.
                        success = false;
                        raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, "Instrument File Copy Error", "Errors were encountered while copying files from instrument"));
                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED - {0} Errors in Copying Instrument Files",instrumentCopyErrorsCount)));
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
                    raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED Copying Instrument Files. Reason: {0} - {1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : "")));
                }
            }
            else
            {
                // Nothing is fetched, and the files already in the base directory are reused as
                // they are.
                success = true;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - Instrument File Copying Complete (DEEMED UNNECESSARY)")));
            }

            return success;
        }

        /// <summary>
        /// Unpacks the language pack matching the instrument's selected language into the Local
        /// folder of the base directory. It does so only when a language is selected and it differs
        /// from the one unpacked last time. If no pack matches, the step reports a failure and
        /// returns false.
        /// </summary>
        private bool launchStepCopyLocalizationFiles(int progressPercentStart, int progressPercentEnd)
        {
            bool success = false;
            try
            {
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentStart, getStepDescription(_currentStep), false, "", ""));

                // First check what the instrument's language is set to and what language the remoteHMI app is set to

                // Find available language packs
                if (_instrument.SelectedLanguage != "N/A" &&  _instrument.SelectedLanguage != _instrument.PrevSelectedLanguage)
                {
                    string localPath = Path.Combine(RunTimeArgs.instrumentBaseDirectory, "Local");
                    string langPath = Path.Combine(localPath, "Languages"); // where Language packs ('*.tapilpk') will be found on the instrument.
                    // Lists packs from the local copy in the base directory, not from the
                    // instrument, so only packs fetched in the previous step can be found.
                    List<Language> availableLanguages = Language.ListSupportedLanguages(langPath);

                    // Unzip language pack based on selected language
                    bool found = false;
                    foreach (Language availableLanguage in availableLanguages)
                    {
                        // Packs are matched by the display string "name [culture code]". For
                        // example, a pack named English with code en-US matches only the selection
                        // "English [en-US]".
                        string languageString = String.Format("{0} [{1}]", availableLanguage.languageName, availableLanguage.languageCultureCode);
                        if (languageString.Equals(_instrument.SelectedLanguage))
                        {
                            found = true;
                            if (LanguagePack.UnzipLanguagePack(availableLanguage.fileName, localPath, false)) // we do not want to delete the tapilpk file
                            {
                                // Recorded only after a successful unzip, so a failed unzip is
                                // tried again on the next launch.
                                _instrument.PrevSelectedLanguage = _instrument.SelectedLanguage;
                                
                                success = true;
                                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - Updated language localization file")));
                            }
                            else
                            {
                                success = false;
                                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, "Could not upzip language pack file", "Attempt to unzip selected language pack file was unsuccessful"));
                                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED - Attempt to unzip selected language pack file was unsuccessful")));
                            }
                            // Stops at the first matching pack whatever the unzip result.
                            break;
                        }
                    }
                    // success stays false here, so run stops at this step.
                    if (!found)
                    {
                        raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, "Could not find selected language pack file", "Could not find selected language pack file"));
                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED - Could not find language pack file")));
                    }
                }
                else
                {
                    success = true;
                    raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                    raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - Updated language localization file (DEEMED UNNECESSARY)")));
                }
            }
            catch (Exception ex)
            {
                success = false;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED Copying Instrument Files. Reason: {0} - {1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : "")));
            }

            return success;
        }

        /// <summary>
        /// Reads the instrument's tags manager, found using the files in the base directory, and
        /// copies the string value of the tag named SV_SERIAL_NUMBER into the instrument's Serial.
        /// A null manager or a missing tag becomes an exception, so it fails the step through the
        /// same catch as other errors.
        /// </summary>
        private bool launchStepUpdateSerialNumber(int progressPercentStart, int progressPercentEnd)
        {
            bool success = false;
            try
            {
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentStart, getStepDescription(_currentStep), false, "", ""));

                // Try to get the ITagsManager object
                Cylavel.Common.ITagsManager tags = Utility.ReadTagsManagerFromFile(_instrument.UseURL ? _instrument.URL : _instrument.IP, _instrument.HTTPPort, RunTimeArgs.instrumentBaseDirectory);
                // Read serial number from Tags Manager object
                Cylavel.Common.ITag serialNumberTag = null;
                // Short-circuiting keeps TryFindByName from being called on a null manager.
                bool serialNumberTagFound = tags != null && tags.TryFindByName("SV_SERIAL_NUMBER", out serialNumberTag);

                if (serialNumberTagFound && serialNumberTag != null)
                {
                    // Update serial number
                    if (!_instrument.Serial.Equals(serialNumberTag.ValueStr))
                    {
                        _instrument.Serial = serialNumberTag.ValueStr;
                    }

                    success = true;
                    raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                    raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - Serial Number Updated")));
                }
                else
                {
                    // Thrown here so the catch below reports this case in the same way as a
                    // failure while reading the tags.
                    Exception exception = new Exception("Serial Number not found");
                    throw exception;
                }
            }
            catch (Exception ex)
            {
                success = false;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED to update serial number. Reason: {0} - {1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : "")));
            }

            return success;
        }

        /// <summary>
        /// Creates a fresh launch folder LaunchedInstances\inst_&lt;ID&gt;_&lt;n&gt; beside the
        /// base directory and copies the whole base directory into it. Each launch therefore runs
        /// from its own copy, and a new instance does not overwrite the files of one already
        /// running.
        /// </summary>
        private bool launchStepPrepareLaunchFolder(int progressPercentStart, int progressPercentEnd)
        {
            bool success = false;
            try
            {
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentStart, getStepDescription(_currentStep), false, "", ""));

                // The parent of the base directory is the application data folder, so
                // LaunchedInstances sits beside the inst_<ID> folders.
                string baseFilePath = Path.GetDirectoryName(RunTimeArgs.instrumentBaseDirectory);
                string targetPath =  Path.Combine(baseFilePath,"LaunchedInstances");
                if(!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                }

                // Tries n = 1, 2, 3 and so on, and stops at the first folder that does not exist:
                // doesLaunchFolderExist becomes true once the tried folder is absent. For ID 3
                // with inst_3_1 and inst_3_2 present, the result is inst_3_3.
                int idx = 1;
                string folderName = "";
                bool doesLaunchFolderExist = false;
                do
                {
                    folderName = String.Format ("inst_{0}_{1}", _instrument.ID, idx);
                    RunTimeArgs.instrumentLaunchDirectory = Path.Combine(targetPath, folderName);
                    doesLaunchFolderExist = !Directory.Exists(RunTimeArgs.instrumentLaunchDirectory);
                    idx++;
                } while (!doesLaunchFolderExist);


                // Create a new folder and its associated sub folders and files. We will launch win remote hmi to this, not instrument directory
                if (!Directory.Exists(RunTimeArgs.instrumentLaunchDirectory))
                { 
                    // The folder is empty when created, so the copy below can add files without
                    // overwriting anything.
                    Directory.CreateDirectory(RunTimeArgs.instrumentLaunchDirectory);
                }

                // Copy directory to new location - we do this so that the instrument runs off a new copy. 
                // In the event that multiple instances of the instrument is launched, this is necessary so that a newly launched instance does not overwrite the output of a pre-existing instance.

                DirectoryCopy(RunTimeArgs.instrumentBaseDirectory,RunTimeArgs.instrumentLaunchDirectory, true);

                success = true;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - Launch Folder Prepared successfully")));
            }
            catch (Exception ex)
            {
                success = false;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED to prepare launch folder. Reason: {0} - {1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : "")));
            }

            return success;
        }

        /// <summary>
        /// Starts the launched executable from the launch folder, then polls once a second for up
        /// to 30 seconds for the init file to be deleted. The code treats that deletion as proof
        /// that the program started. Progress rises by one per second while it waits.
        /// </summary>
        private bool launchWinRemoteHMI(int progressPercentStart, int progressPercentEnd)
        {
            bool success = false;
            // Starts at the step's start value and is raised by the loop below.
            int counter = progressPercentStart;
            try
            {
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentStart, getStepDescription(_currentStep), false, "", ""));

                // The executable is taken from the per-launch copy, not from the base directory.
                string launchFile = Path.Combine(RunTimeArgs.instrumentLaunchDirectory, "Win.RemoteHMI.exe");

                ProcessStartInfo ps = new ProcessStartInfo(launchFile);
                // Sets the new process's current directory to the launch folder, so relative paths
                // it uses resolve there.
                ps.WorkingDirectory = RunTimeArgs.instrumentLaunchDirectory;
                // Process.Start throws if the file is missing or cannot be started, and the step
                // then fails in the catch.
                Process.Start(ps);

                // Look out for the deletion of the initial file which indicates that WinRemoteHMI has been launched successfully
                int loopValue = 30;
                // Counts one-second passes; together with the 30-pass limit this bounds the wait
                // to about 30 seconds.
                int loopIdx = 0;
                
                do
                {
                    // We are asleep anyway - let's increment progress slowly
                    // until we get to 97%
                    if (counter < progressPercentEnd - 3)
                    {
                        counter++;
                        raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, counter, getStepDescription(_currentStep), false, "", ""));
                    }

                    // The loop always runs at least one pass, so the first check for the init file
                    // comes about one second after the start.
                    Thread.Sleep(1000);
                    loopIdx++;
                } while (File.Exists(RunTimeArgs.initFileName) && (loopIdx < loopValue));

                // A file still present after the wait makes the step return false, which stops
                // run.
                success = !File.Exists(RunTimeArgs.initFileName);
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), false, "", ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   SUCCESS - WinRemoteHMI launched (init file deleted)")));
                
            }
            catch (Exception ex)
            {
                success = false;
                raiseEventLaunchProgress(new LaunchProgressUpdateEventArgs(_instrument.ID, progressPercentEnd, getStepDescription(_currentStep), true, ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
                raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   FAILED to launch WinRemoteHMI. Reason: {0} - {1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : "")));
            }

            return success;
        }

        /// <summary>
        /// Body of the copy thread. It waits in three-second slices for _signalCopyFile, copies the
        /// file named by _instrumentFile, and answers every request with _signalFileCopied, whether
        /// the copy worked or not. Downloads shorter than 200 bytes are deleted as invalid, which
        /// fails the copy only for required files.
        /// </summary>
        private void copyInstrumentFile()
        {
            StringBuilder message = new StringBuilder();

            while (!_instrumentFileCopyingComplete)
            {
                // The timeout lets the loop recheck _instrumentFileCopyingComplete, so the thread
                // ends after the last file without needing a final signal.
                bool signaled = _signalCopyFile.WaitOne(3000);
                if (signaled)
                {
                    // Clears the message text at the start of each request.
                    message.Length = 0;
                    try
                    {
                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   About to copy file: {0}", _instrumentFile.fileName)));

                        // Get file from instrument
                        Utility.InstrumentFile.ReadFromInstrument(_instrument.UseURL ? _instrument.URL : _instrument.IP, _instrument.HTTPPort, _instrumentFile);

                        // Check to see that the copied file is not bogus. It should not be less than 200 bytes. Basically we are looking for non-server responses
                        string localFile = Path.Combine(_instrumentFile.localPath, _instrumentFile.fileName);
                        // Reading Length on a FileInfo for a file that does not exist throws
                        // FileNotFoundException, so a file that ReadFromInstrument did not write
                        // ends up in the catch.
                        FileInfo localFileInfo = new FileInfo(localFile);
                        if (localFileInfo.Length < 200)
                        {
                            // Delete file
                            File.Delete(localFile);
                            raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(String.Format("   Deleted file: {0}. Reason: Invalid length", _instrumentFile.fileName)));

                            // Throw exception if it is a required file
                            if(_instrumentFile.required)
                            {
                                // The throw turns a too-short required file into a failed copy
                                // through the catch below, which then marks the copy as failed.
                                throw new Exception("File length invalid");
                            }
                        }

                        // Signalled only after the size check, so the stepping thread never
                        // continues before the file is settled.
                        _signalFileCopied.Set();
                    }
                    catch (Exception ex)
                    {
                        // The message repeats the source path on the instrument and the local
                        // target for the one failing file.
                        message.Remove(0, message.Length);
                        message.Append("Failed to copy file from {Source} => {Target}:");
                        message.Append(Environment.NewLine);
                        message.Append(String.Format("Source: {0}", Path.Combine(_instrumentFile.instrumentPath, _instrumentFile.fileName)));
                        message.Append(Environment.NewLine);
                        message.Append(String.Format("Target: {0}", Path.Combine(_instrumentFile.localPath, _instrumentFile.fileName)));
                        message.Append(Environment.NewLine);
                        message.Append(String.Format("Reason: "));
                        message.Append(ex.Message);
                        message.Append(Environment.NewLine);
                        
                        raiseEventLaunchInfoUpdate(new LaunchInfoEventArgs(message.ToString()));
                        // Only a required file marks the copy as failed. An optional failure sets
                        // the flag to false, and the stepping thread goes on to the next file.
                        _instrumentFileCopyFailed = _instrumentFile.required;
                        _signalFileCopied.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Recursively copies every file in sourceDirName and, when copySubDirs is true, every
        /// subdirectory into destDirName, creating folders as needed. Files are copied without
        /// overwrite, so an existing destination file throws an IOException; the launch folder is
        /// newly chosen so this does not happen there.
        /// </summary>
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            // A missing source throws DirectoryNotFoundException, which
            // launchStepPrepareLaunchFolder reports as its failure.
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // The subdirectory list is read before any files are copied and is used only if
            // copySubDirs is true.
            DirectoryInfo[] dirs = dir.GetDirectories();
            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                // Overwrite is false, so any file already at the destination stops the copy with
                // an exception.
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // Recurses with the same flag, so the whole tree below the source is copied.
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void raiseEventLaunchProgress(LaunchProgressUpdateEventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            EventHandler<LaunchProgressUpdateEventArgs> handler = onLaunchProgressUpdate;

            // Event will be null if there are no subscribers
            if (handler != null)
            {
                // Use the () operator to raise the event.
                handler(this, e);
            }
        }

        // Wrap event invocations inside a protected virtual method
        // to allow derived classes to override the event invocation behavior
        protected virtual void raiseEventLaunchInfoUpdate(LaunchInfoEventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of
            // a race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            EventHandler<LaunchInfoEventArgs> handler = onLaunchInfoUpdate;

            // Event will be null if there are no subscribers
            if (handler != null)
            {
                // Use the () operator to raise the event.
                handler(this, e);
            }
        }
    } // end of class InstrumentLauncher
}
