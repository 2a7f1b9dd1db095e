/*
 * Declares the CAP subscriber handlers for environment monitors: realtime readings, alarm log
 * entries, and records of alarm status changes.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using System.Threading.Tasks;
using VelraTro.Services;
using VelraTro.Model;

namespace VelraTro.IoT.Client
{
    public interface IEnvironmentSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberRealtimeAsync(WriteEnvironmentRealtimeRequest request);

        Task SubscriberAlarmAsync(WriteEnvironmentAlarmLogRequest request);

        /// <summary>
        /// This is separate from SubscriberAlarmAsync because it takes a status-change request, not
        /// a new alarm.
        /// </summary>
        Task SubscriberAlarmStatusChangeAsync(WriteEnvironmentAlarmStatusChangeLogRequest request);
    }
}
