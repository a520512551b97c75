/*
 * Callback through which an output reports progress for a file by its index.
 */
namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public interface IOutputListener
    {
        void ReportOutputProgress(int progress, int fileIndex);
    }
}
