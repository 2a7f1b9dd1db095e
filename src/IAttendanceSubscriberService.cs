/*
 * Declares the single CAP subscriber handler for attendance data, which takes a realtime
 * attendance write request.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using System.Threading.Tasks;
using VelraTro.Services;
using VelraTro.Model;

namespace VelraTro.IoT.Client
{
    public interface IAttendanceSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        Task SubscriberRealtimeAsync(WriteAttendanceRequest request);
    }
}
