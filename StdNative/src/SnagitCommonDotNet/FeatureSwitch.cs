/*
 * Declares three interfaces that have no members, so any class can implement them without adding
 * code.
 */
namespace SnagitCommonDotNet.FeatureSwitch
{
    public interface IFeatureSwitch
    {
    }

    public interface IFeatureSwitchController
    {
    }

    public interface IIdentityController
    {
    }
}
