/*
 * Declares the single CAP subscriber handler for vehicles, which accepts a realtime vehicle write
 * request.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using System.Threading.Tasks;
using VelraTro.Services;
using VelraTro.Model;

namespace VelraTro.IoT.Client
{
    public interface IVehicleSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberRealtimeAsync(WriteVehicleRealtimeRequest request);
    }
}
