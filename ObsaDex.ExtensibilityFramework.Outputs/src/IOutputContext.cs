/*
 * Extends the app context with a parent window handle and a preferences directory lookup by id.
 */
using System;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public interface IOutputContext : IAppContext
    {
        IntPtr GetParentWindowHwnd();
        string GetPreferencesDirectory(string id);
    }
}
