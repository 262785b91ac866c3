/*
 * Abstract base whose subclasses must parse a received byte array.
 */
namespace DalsaVo.ComSer
{
    public abstract class ResponsePackage
    {
        public abstract void handleResult(byte[] res);
    }
}
