namespace DalsaVo.ComSer
{
    /// <summary>
    /// The acknowledgement a reply parser records in OutputPackageBase.ack; None until a reply is
    /// handled.
    /// </summary>
    public enum CmdAck
    {
        None,
        Ack,
        Nak
    }
}
