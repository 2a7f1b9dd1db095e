/*
 * Declares CAP subscriber handlers for power monitoring: realtime readings, alarm log entries, and
 * alarm status change records, mirroring the environment subscriber's three handlers.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using System.Threading.Tasks;
using VelraTro.Services;
using VelraTro.Model;

namespace VelraTro.IoT.Client
{
    public interface IPowerSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberRealtimeAsync(WritePowerRealtimeRequest request);

        Task SubscriberAlarmAsync(WritePowerAlarmLogRequest request);

        Task SubscriberAlarmStatusChangeAsync(WritePowerAlarmStatusChangeLogRequest request);
    }
}
