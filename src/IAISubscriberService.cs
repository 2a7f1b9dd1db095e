/*
 * Declares the handlers a CAP subscriber implements for AI devices: statistics writes, realtime
 * writes, and a status update carried as an integer sensor value.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;
using VelraTro.Services;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    /// <summary>
    /// ICapSubscribe is the DotNetCore.CAP marker that lets CAP find implementing classes as
    /// subscribers.
    /// </summary>
    public interface IAISubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberStatsAsync(WriteAIStatsRequest request);
        Task SubscriberRealtimeAsync(WriteAIRealtimeRequest request);
        Task SubscriberStatusAsync(SetSensorValueRequest<int> request);
    }
}
