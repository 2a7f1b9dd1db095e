/*
 * Declares CAP subscriber handlers for high formwork devices: realtime writes, two settings
 * handlers, and an integer sensor status update.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;
using VelraTro.Services;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    public interface IHighFormworkSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberRealtimeAsync(WriteHighFormworkRealtimeRequest request);
        Task SubscriberSetAsync(SetHighFormworkRequest request);
        /// <summary>
        /// Takes a distinct type-setting request, so it is not interchangeable with
        /// SubscriberSetAsync.
        /// </summary>
        Task SubscriberSetTypeAsync(SetHighFormworkTypeRequest request);
        Task SubscriberStatusAsync(SetSensorValueRequest<int> request);
    }
}
