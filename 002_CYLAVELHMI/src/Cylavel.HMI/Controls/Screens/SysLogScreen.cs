/*
 * Shows system log traces received over multicast in a text viewer. The constructor creates a
 * MulticastTraceClient on the loopback address, using the group, port and TTL from configuration,
 * and subscribes to its trace event. OnLoadScreen opens the client and OnCloseScreen closes it.
 * Each incoming trace goes into a bounded queue under a lock. RefreshData empties that queue into
 * the viewer unless the Stop/Resume button has paused it.
 */
using System;
using System.Collections.Generic;
using Cylavel.Common;

using System.Windows.Forms;
using Cylavel.Common.Logger;
using System.Net;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class SysLogScreen : HmiScreen
    {
        /// <summary>
        /// Shared by queueTrace and RefreshData, which both lock on it.
        /// </summary>
        private Queue<string> _traces = new Queue<string>(MaxTraces);
        private const int MaxTraces = 200;
        private MulticastTraceClient _tracer;
        private bool _isStopped;

        public SysLogScreen(string title)
            : base(title)
        {
            InitializeComponent();

            _tracer = new MulticastTraceClient(null,
                     IPAddress.Loopback, //listen from local address
                     IPAddress.Parse(Configuration.Instance.SystemLog.MulticastGroup),
                     Configuration.Instance.SystemLog.MulticastPort,
                     Configuration.Instance.SystemLog.MulticastTTL);

            _tracer.OnNewTrace += new EventHandler<MulticastTraceClient.TraceEventArg>(tracer_OnNewTrace);

            applySkin();
        }

        public override void OnLoadScreen()
        {
            try
            {
                // If Open throws, a notice is queued so it appears in the viewer on the next
                // refresh, and a warning is logged.
                _tracer.Open();
            }
            catch
            {
                queueTrace("logger disabled -> no network!");
                Shell.Log.Warning("LogScreen: logger listener is disabled -> no network!");
            }
        }

        public override void OnCloseScreen()
        {
            try
            {
                _tracer.Close();
            }
            catch { }
        }

        public override void RefreshData()
        {
            // Traces keep queuing while paused, so at most the latest 201 are shown on resume.
            if (!_isStopped)
            {
                // This unlocked check only avoids taking the lock when nothing is pending; the
                // loop checks again under the lock.
                if (_traces.Count > 0)
                {
                    lock (_traces)
                    {
                        while (_traces.Count > 0)
                        {
                            // Traces are appended exactly as received, with no separator added,
                            // and the text keeps growing until Clear is pressed.
                            textLog.Text += _traces.Dequeue();
                        }
                        _traces.Clear();
                    }
                }
            }
        }

        private void btStopResume_Click(object sender, EventArgs e)
        {
            if (_isStopped)
            {
                _isStopped = false;
                btStopResume.Text = "Stop";
            }
            else
            {
                _isStopped = true;
                btStopResume.Text = "Resume";
            }
        }

        private void btClear_Click(object sender, EventArgs e)
        {
            textLog.Text = string.Empty;
        }

        private void tracer_OnNewTrace(object sender, MulticastTraceClient.TraceEventArg e)
        {
            queueTrace(e.Trace);
        }

        void applySkin()
        {
            if (Shell == null) return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(textLog, SkinType.Regular);
            HmiSkinner.Apply(btClear, SkinType.Regular);
            HmiSkinner.Apply(btStopResume, SkinType.Regular);
        }

        void queueTrace(string msg)
        {
            lock (_traces)
            {
                // The queue is capped at 201 entries: once 201 are held, each new trace drops the
                // oldest one first.
                if (_traces.Count > MaxTraces)
                {
                    _traces.Dequeue();
                }
                _traces.Enqueue(msg);
            }
        }
    }
}
