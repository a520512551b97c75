/*
 * Supplies a new random GUID string as each identifier.
 */
using System;

namespace ObsaDex.MobileConnect {
    public class IdentifierProvider : IIdentifierProvider {
        public string GetId() {
            return Guid.NewGuid().ToString();
        }
    }
}
