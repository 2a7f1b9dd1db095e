/*
 * Declares CAP subscriber handlers for lifters, one per message kind: realtime readings, alarm
 * logs, image logs, work logs and driver check-in logs.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using System.Threading.Tasks;
using VelraTro.Services;
using VelraTro.Model;

namespace VelraTro.IoT.Client
{
    public interface ILifterSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberRealtimeAsync(WriteLifterRealtimeRequest request);

        Task SubscriberAlarmAsync(WriteLifterAlarmLogRequest request);

        Task SubscriberImageAsync(WriteLifterImageLogRequest request);

        Task SubscriberWorkAsync(WriteLifterWorkLogRequest request);

        /// <summary>
        /// Driver check-in arrives as its own log request, apart from the work log handled above.
        /// </summary>
        Task SubscriberDriverCheckInAsync(WriteLifterDriverCheckInLogRequest request);
    }
}
