/*
 * Implements ILogFactory by returning FileLogger.Instance from every CreateLogger call.
 */
namespace DalsaVo.Log
{
    public class FileLogFactory : ILogFactory
    {
        public ILogger CreateLogger()
        {
            return FileLogger.Instance;
        }
    }
}
