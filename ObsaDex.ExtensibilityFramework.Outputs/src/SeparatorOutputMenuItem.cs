/*
 * Menu item carrying no data; only its type sets it apart from other entries.
 */
namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public class SeparatorOutputMenuItem : IOutputMenuItem
    {
        public SeparatorOutputMenuItem()
        {
        }
    }
}
