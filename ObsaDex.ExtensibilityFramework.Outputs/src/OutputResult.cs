/*
 * Outcome of an output; Succeeded is the zero value, so a default OutputResultInfo reports
 * success.
 */
namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public enum OutputResult
    {
        Succeeded,
        Failed,
        Cancelled
    }
}
