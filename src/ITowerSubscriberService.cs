/*
 * Declares CAP subscriber handlers for tower devices: realtime readings, alarm logs, alarm status
 * changes, work logs and driver check-ins. The set combines the alarm trio used for environment
 * and power with the work and check-in handlers used for lifters.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;
using VelraTro.Services;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    public interface ITowerSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberRealtimeAsync(WriteTowerRealtimeRequest request);

        Task SubscriberAlarmAsync(WriteTowerAlarmLogRequest request);

        Task SubscriberAlarmStatusChangeAsync(WriteTowerAlarmStatusChangeLogRequest request);

        Task SubscriberWorkAsync(WriteTowerWorkLogRequest request);

        Task SubscriberDriverCheckInAsync(WriteTowerDriverCheckInLogRequest request);
    }
}
