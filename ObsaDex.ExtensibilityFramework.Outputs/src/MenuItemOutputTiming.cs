/*
 * Timing choices for a button menu item; ButtonOutputMenuItem defaults to Never.
 */
namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public enum MenuItemOutputTiming
    {
        Never,
        Before,
        After,
        Now,
        Immediately
    }
}
