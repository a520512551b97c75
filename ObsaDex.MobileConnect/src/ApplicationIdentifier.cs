/*
 * Two fixed lowercase identifier strings, exposed as read-only static fields.
 */
namespace ObsaDex.MobileConnect {
    public static class ApplicationIdentifier {
        public static readonly string Camtasia = "camtasia";
        public static readonly string Snagit = "snagit";
    }
}
