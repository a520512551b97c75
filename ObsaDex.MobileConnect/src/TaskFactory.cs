/*
 * Runs an action on the default task scheduler and discards the returned task.
 */
using System;
using System.Threading.Tasks;

namespace ObsaDex.MobileConnect {
    public class TaskFactory : ITaskFactory {
        public void StartNew(Action action) {
            Task.Factory.StartNew(action);
        }
    }
}
