namespace DalsaVo.Log
{
    /// <summary>
    /// 日志等级, from the lowest to the highest; Logger compares them as integers.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal,
        Exception
    }
}
