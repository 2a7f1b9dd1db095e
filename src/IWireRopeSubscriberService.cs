/*
 * Declares CAP subscriber handlers for wire rope devices: realtime writes and a status handler
 * whose request updates a wire rope time value.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;
using VelraTro.Services;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    public interface IWireRopeSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberRealtimeAsync(WriteWireRopeRealtimeRequest request);
        Task SubscriberStatusAsync(UpdateWireRopeTimeRequest request);
    }
}
