/*
 * Declares IOutputMenuItem, an output menu item interface with no members.
 */
namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public interface IOutputMenuItem
    {
    }
}
