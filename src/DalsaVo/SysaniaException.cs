using System;

namespace DalsaVo
{
    /// <summary>
    /// 异常
    /// </summary>
    public class SysaniaException : System.Exception
    {
        /// <summary>
        /// 异常
        /// </summary>
        /// <param name="obj"></param>
        public SysaniaException(string obj)
            : base(obj)
        {

        }

        /// <summary>
        /// Keeps e as InnerException so the original stack trace is preserved.
        /// </summary>
        public SysaniaException(string obj,System.Exception e)
            : base(obj,e)
        {

        }
    }

    /// <summary>
    /// 文件、目录不存在异常类
    /// </summary>
    public class SysaniaExceptionNotExit : System.Exception
    {
        /// <summary>
        /// 异常
        /// </summary>
        /// <param name="obj"></param>
        public SysaniaExceptionNotExit(string obj)
            : base(obj)
        {

        }

        /// <summary>
        /// Not derived from SysaniaException, so catching that type does not catch this one.
        /// </summary>
        public SysaniaExceptionNotExit(string obj, System.Exception e)
            : base(obj, e)
        {

        }
    }
}
