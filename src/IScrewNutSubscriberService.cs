/*
 * Declares CAP subscriber handlers for screw nut devices, taking either item-level or device-level
 * realtime write requests.
 */
using DotNetCore.CAP;
using VelraTro.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;
using VelraTro.Services;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    public interface IScrewNutSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberRealtimeAsync(WriteScrewNutItemRealtimeRequest request);

        /// <summary>
        /// This overloads the method above by parameter type only, so a lookup by name alone finds
        /// two methods.
        /// </summary>
        Task SubscriberRealtimeAsync(WriteScrewNutRealtimeRequest request);
    }
}
