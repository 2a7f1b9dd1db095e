namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// A value for a device's channel
/// </summary>
public class SetSensorValueRequest<T> : BaseRequest
{
    public T Value { get; set; }
}
