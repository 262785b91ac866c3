namespace DalsaVo.Log
{
    /// <summary>
    /// 日志记录器工厂
    /// </summary>
    public interface ILogFactory
    {
        ILogger CreateLogger();
    }
}
