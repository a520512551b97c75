/*
 * Categories that FileFormatDescriptionAttribute assigns to FileFormat members, checked by
 * IsOfType.
 */
namespace  ObsaDex.ExtensibilityFramework.Outputs
{
    public enum FileFormatType
    {
        Image,
        Video,
        AnimatedGif,
        Audio
    }
}
