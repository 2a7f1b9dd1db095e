/*
 * Declares CAP subscriber handlers for hard hat devices: realtime data, SOS events, and a status
 * update passed as an integer sensor value.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;
using VelraTro.Services;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    public interface IHardHatSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberRealtimeAsync(WriteHardHatRealtimeRequest request);
        Task SubscriberSOSAsync(WriteHardHatSOSRequest request);
        Task SubscriberStatusAsync(SetSensorValueRequest<int> request);
    }
}
