/*
 * Declares a message event that derives from CompositeEvent with a string payload.
 */
namespace DalsaVo.Events
{
    public class MsgEvent : CompositeEvent<string>
    {
    }
}
