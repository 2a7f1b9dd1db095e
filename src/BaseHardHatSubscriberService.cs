/*
 * Receives three hard-hat messages from CAP: realtime data, SOS alerts and status pushes. Realtime
 * data and SOS alerts go to two abstract WriteAsync overloads, distinguished by request type.
 * Status pushes go to SetStatusAsync with a SetSensorValueRequest<int>. A false return from any
 * hook becomes a FailException, so the message is reported as failed rather than consumed. The
 * handlers share no state, and a subclass supplies all parsing and storage.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using System;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    /// <summary>
    /// 安全帽订阅服务基类
    /// </summary>
    public abstract class BaseHardHatSubscriberService : VelraTro.Services.BaseSubscriberService, IHardHatSubscriberService
    {
        #region 构造函数
        /// <summary>
        /// BaseHardHatSubscriberService
        /// </summary>
        /// <param name="provider">IServiceProvider</param>
        public BaseHardHatSubscriberService(IServiceProvider provider) : base(provider) { }
        #endregion

        #region 安全帽实时数据订阅服务
        /// <summary>
        /// 消息：接收安全帽实时数据
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">WriteHardHatRealtimeRequest</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("WriteHardHatRealtime")]
        public virtual async Task SubscriberRealtimeAsync(WriteHardHatRealtimeRequest request)
        {
            // This call binds to the realtime overload, chosen by the request type.
            if (!await WriteAsync(request))
            {
                // The exception text names realtime data, so its failures can be told apart from
                // SOS and status failures.
                throw new FailException("记录安全帽实时数据失败");
            }
        }

        /// <summary>
        /// 消息：接收安全帽实时数据
        /// </summary>
        /// <param name="request">WriteHardHatRealtimeRequest</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> WriteAsync(WriteHardHatRealtimeRequest request);
        #endregion

        #region 安全帽求救数据订阅服务
        /// <summary>
        /// 消息：接收安全帽求救数据
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">WriteHardHatSOSRequest</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("WriteHardHatSOS")]
        public virtual async Task SubscriberSOSAsync(WriteHardHatSOSRequest request)
        {
            // SOS alerts have their own overload, so a subclass can handle them separately from
            // routine realtime data.
            if (!await WriteAsync(request))
            {
                // A failed SOS write raises this exception instead of letting the message
                // complete.
                throw new FailException("记录安全帽求救数据失败");
            }
        }

        /// <summary>
        /// 消息：接收安全帽求救数据
        /// </summary>
        /// <param name="request">WriteHardHatSOSRequest</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> WriteAsync(WriteHardHatSOSRequest request);
        #endregion

        #region 安全帽状态推送订阅服务
        /// <summary>
        /// 消息：接收安全帽状态
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">SetSensorValueRequest&lt;int&gt;</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("PushHardHatStatus")]
        public virtual async Task SubscriberStatusAsync(SetSensorValueRequest<int> request)
        {
            // The status payload is a SetSensorValueRequest<int>, the same shape the AI subscriber
            // uses.
            if (!await SetStatusAsync(request))
            {
                // The exception text refers to setting the hard hat's offline state.
                throw new FailException("设置安全帽的离线状态失败");
            }
        }

        /// <summary>
        /// 消息：接收安全帽状态
        /// </summary>
        /// <param name="request">SetSensorValueRequest&lt;int&gt;</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> SetStatusAsync(SetSensorValueRequest<int> request);
        #endregion
    }
}
