/*
 * Defines a JSON reply shape: a success flag, error number, message and payload.
 */
namespace DalsaVo.Data
{
    public class JsonResponse
    {
        public bool success { get; set; }
        public string error_num { get; set; }
        public string msg { get; set; }
        public object data { get; set; }
    }
}
