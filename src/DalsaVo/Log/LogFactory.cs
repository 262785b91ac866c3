namespace DalsaVo.Log
{
    /// <summary>
    /// Hands out the logger that Logger writes through: the file logger.
    /// </summary>
    public static class LogFactory
    {
        private static readonly ILogFactory factory = new FileLogFactory();

        public static ILogger CreateLogger()
        {
            return factory.CreateLogger();
        }
    }
}
