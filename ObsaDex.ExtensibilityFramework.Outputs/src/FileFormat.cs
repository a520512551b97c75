/*
 * Lists the file formats that outputs can declare, each tagged through
 * FileFormatDescriptionAttribute with a category and its file extensions, which ExtensionsMethods
 * reads by reflection. Several members share an extension. GetFileFormatFromExtension returns the
 * first match in declaration order, so member order decides which format an extension maps to.
 */
namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public enum FileFormat
    {
        /// <summary>
        /// Declared before OS2, so ".bmp" resolves to BMP.
        /// </summary>
        [FileFormatDescription(FileFormatType.Image, ".bmp")]
        BMP,

        /// <summary>
        /// ".gif" resolves to GIF, not AGIF, because GIF comes first.
        /// </summary>
        [FileFormatDescription(FileFormatType.Image, ".gif")]
        GIF,

        [FileFormatDescription(FileFormatType.Image, ".jpg", ".jpeg", ".jpe", ".jif", ".jfif", ".jfi")]
        JPEG,

        [FileFormatDescription(FileFormatType.Image, ".png")]
        PNG,

        [FileFormatDescription(FileFormatType.Image, ".tif", ".tiff")]
        TIFF,

        [FileFormatDescription(FileFormatType.Image, ".emf")]
        EMF,

        [FileFormatDescription(FileFormatType.Image, ".eps")]
        EPS,

        [FileFormatDescription(FileFormatType.Image, ".wmf")]
        WMF,

        [FileFormatDescription(FileFormatType.Image, ".tga")]
        TGA,

        [FileFormatDescription(FileFormatType.Image, ".ras")]
        RAS,

        [FileFormatDescription(FileFormatType.Image, ".bmp")]
        OS2,

        [FileFormatDescription(FileFormatType.Image, ".wfx")]
        WFX,

        [FileFormatDescription(FileFormatType.Image, ".psd")]
        PSD,

        [FileFormatDescription(FileFormatType.Image, ".ico")]
        ICO,

        [FileFormatDescription(FileFormatType.Image, ".cur")]
        CUR,

        [FileFormatDescription(FileFormatType.Image, ".pdf")]
        PDF,

        [FileFormatDescription(FileFormatType.Image, ".snag")]
        SNAG,

        [FileFormatDescription(FileFormatType.Image, ".mht")]
        MHT,

        [FileFormatDescription(FileFormatType.Image, ".wpg")]
        WPG,

        /// <summary>
        /// This is the first of four members tagged ".mp4", so that extension resolves to MP4, and
        /// extension lookup never returns MP4Mobile, MP4Web or MP4Youtube.
        /// </summary>
        [FileFormatDescription(FileFormatType.Video, ".mp4")]
        MP4,

        /// <summary>
        /// Tagged AnimatedGif rather than Image, so ObsaDexOutput.SupportsImages does not count it.
        /// </summary>
        [FileFormatDescription(FileFormatType.AnimatedGif, ".gif")]
        AGIF,

        /// <summary>
        /// All and AnyVideo have no extensions, so extension lookup never returns them, while
        /// IsOfType still sees their category.
        /// </summary>
        [FileFormatDescription(FileFormatType.Image)]
        All,

        [FileFormatDescription(FileFormatType.Video)]
        AnyVideo,

        [FileFormatDescription(FileFormatType.Video, ".camv")]
        CAMV,

        /// <summary>
        /// ".avi" resolves here rather than to TSCC, which is declared later.
        /// </summary>
        [FileFormatDescription(FileFormatType.Video, ".avi", ".mov")]
        Video,

        [FileFormatDescription(FileFormatType.Audio, ".m4a", ".wma")]
        Audio,

        /// <summary>
        /// Shares ".rec" with Recording, and lookup returns Recorded.
        /// </summary>
        [FileFormatDescription(FileFormatType.Video, ".rec")]
        Recorded,

        [FileFormatDescription(FileFormatType.Video, ".m4v")]
        M4V,

        [FileFormatDescription(FileFormatType.Video, ".xml")]
        Markers,

        [FileFormatDescription(FileFormatType.Audio, ".mp3")]
        MP3,

        [FileFormatDescription(FileFormatType.Video, ".mp4")]
        MP4Mobile,

        [FileFormatDescription(FileFormatType.Video, ".mp4")]
        MP4Web,

        [FileFormatDescription(FileFormatType.Video, ".mp4")]
        MP4Youtube,

        [FileFormatDescription(FileFormatType.Video, ".rec")]
        Recording,

        [FileFormatDescription(FileFormatType.Image)]
        Snagit,

        [FileFormatDescription(FileFormatType.Image, ".svg")]
        SVG,

        [FileFormatDescription(FileFormatType.Video, ".avi")]
        TSCC,

        [FileFormatDescription(FileFormatType.Audio, ".wav")]
        WAVAudio,

        [FileFormatDescription(FileFormatType.Video, ".webm")]
        WebM,

        [FileFormatDescription(FileFormatType.Video, ".wmv")]
        WMV,

        [FileFormatDescription(FileFormatType.Image, ".zip")]
        Zip
    }
}
