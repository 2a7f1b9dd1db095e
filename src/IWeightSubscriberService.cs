/*
 * Declares CAP subscriber handlers for weighing: weigh logs, exit times, truck shipping records
 * and their status and print changes, and video settings.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using System.Threading.Tasks;
using VelraTro.Model;
using VelraTro.Services;

namespace VelraTro.IoT.Client
{
    public interface IWeightSubscriberService : IBaseSubscriberService, IDependency, ICapSubscribe
    {
        /// <summary>
        /// Unlike the other subscribers, these names carry no Subscriber prefix and equal the
        /// Weight methods of IIoTClient, with the same request types.
        /// </summary>
        Task WriteWeightLogAsync(WeightLogRequest request);

        Task SetExitTimeAsync(SetWeightExitTimeRequest request);

        Task WriteTruckShippingAsync(TruckShippingRequest request);

        Task ChangeTruckShippingStatusAsync(ChangeTruckShippingStatusRequest request);

        Task ChangeTruckShippingEnterPrintedAsync(ChangeTruckShippingPrintedRequest request);

        Task ChangeTruckShippingExitPrintedAsync(ChangeTruckShippingPrintedRequest request);

        Task SetVideoAsync(SetWeightVideoRequest request);
    }
}
