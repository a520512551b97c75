/*
 * Declares the starting of an action, registered and resolved through DependencyContainer.
 */
using System;

namespace ObsaDex.MobileConnect {
    public interface ITaskFactory {
        void StartNew(Action action);
    }
}
