/*
 * Declares a store of identifiers that can be added, verified and cleared.
 */
namespace ObsaDex.MobileConnect {
    public interface IIdentifierRepository {
        bool Verify(string id);
        void Add(string id);
        void ClearAll();
    }
}
