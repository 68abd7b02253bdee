namespace Common.Project
{
    /// <summary>
    /// How a build is published; a debug build shows the log canvas.
    /// </summary>
    public enum EPublishType
    {
        PublishDebug,
        PublishRelease
    }
}
