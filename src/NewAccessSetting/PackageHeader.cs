namespace NewAccessSetting
{
    /// <summary>
    /// The header of a device package, as DevInfo.header holds it.
    /// </summary>
    public class PackageHeader
    {
    }
}
