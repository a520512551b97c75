/*
 * A name and a value, each supplied by its own getter method.
 */
namespace ObsaDex.CloudServices.Api {
	public interface IMultiplexingHint {
		string GetName();
		string GetValue();
	}
}
