/*
 * Selects which of Output or OutputAsync an ObsaDexOutput subclass must override.
 */
namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public enum OutputThreadingMode
    {
        Synchronous,
        OutputOnBackgroundThread,
        OutputUsingAsyncAwait
    }
}
