namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// The owner, project and channel of a device message.
/// </summary>
public class BaseRequest
{
    public long OwnerId { get; set; }

    public long ProjectId { get; set; }

    public string Channel { get; set; }
}
