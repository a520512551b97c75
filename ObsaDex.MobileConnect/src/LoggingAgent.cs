/*
 * Queues log lines from any thread and writes them on one background task. Log enqueues a line and
 * signals an AutoResetEvent. The worker loop waits on that event, drains the queue and passes each
 * line to the request log writer resolved from the container. Stop uses the event that Start
 * creates, so Start must come first. Lines logged before Start stay queued until the worker first
 * runs.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using ObsaDex.DependencyInjection.Dependency;

namespace ObsaDex.MobileConnect {
    public class LoggingAgent : ILoggingAgent, IDisposable {
        private bool _isRunning;

        private readonly ConcurrentQueue<string> _logQueue = new ConcurrentQueue<string>();
        private AutoResetEvent _autoResetEvent;

        public void Start() {
            _isRunning = true;
            SafeDispose();
            // Created signaled, so the worker's first wait returns at once and drains anything
            // queued before Start.
            _autoResetEvent = new AutoResetEvent(true);
            DependencyContainer.Resolve<ITaskFactory>().StartNew(TaskProc);
        }

        public void Stop() {
            _isRunning = false;
            // Wakes the worker, which finishes its current drain, sees the flag cleared and leaves
            // the loop.
            _autoResetEvent.Set();
        }

        private void TaskProc() {
            while (_isRunning) {
                _autoResetEvent.WaitOne();
                _autoResetEvent.Reset();
                // Drains until empty; a line enqueued after this loop ends sets the event again,
                // so the next wait returns and picks it up.
                while (_logQueue.Count > 0) {
                    string data;
                    if (_logQueue.TryDequeue(out data)) {
                        DependencyContainer.Resolve<IRequestLogWriter>().Write(data);
                    }
                }
            }
        }

        public void Log(string data) {
            _logQueue.Enqueue(data);
            if (_autoResetEvent != null) _autoResetEvent.Set();
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                SafeDispose();
            }
        }

        private void SafeDispose() {
            if (_autoResetEvent != null) {
                _autoResetEvent.Dispose();
                _autoResetEvent = null;
            }
        }
    }
}
