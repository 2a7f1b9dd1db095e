/*
 * Receives AI statistics, AI realtime data and AI status messages from CAP on the topics named in
 * the attributes, and passes each one to an abstract method that a subclass implements. Every
 * handler awaits its hook and turns a false result into a FailException, so the message fails
 * instead of completing quietly. The two WriteAsync hooks differ only in request type, and the
 * compiler picks between them by that type. The handlers are virtual, so a subclass can replace
 * this wrapping.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using System;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    /// <summary>
    /// AI 订阅服务基类
    /// </summary>
    public abstract class BaseAISubscriberService : VelraTro.Services.BaseSubscriberService, IAISubscriberService
    {
        #region 构造函数
        /// <summary>
        /// BaseAISubscriberService
        /// </summary>
        /// <param name="provider">IServiceProvider</param>
        public BaseAISubscriberService(IServiceProvider provider) : base(provider) { }
        #endregion

        #region 智能 AI 统计数据订阅服务
        /// <summary>
        /// 消息：接收 AI 统计数据
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">WriteAIStatsRequest</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("WriteAIStats")]
        public virtual async Task SubscriberStatsAsync(WriteAIStatsRequest request)
        {
            // The request type selects the statistics overload of WriteAsync. The subclass decides
            // how to parse and store the payload.
            if (!await WriteAsync(request))
            {
                // Throwing here, rather than returning, makes the CAP handler invocation fail, so
                // the message is not recorded as consumed.
                throw new FailException("记录智能 AI 统计数据失败");
            }
        }

        /// <summary>
        /// 消息：接收 AI 统计数据
        /// </summary>
        /// <param name="request">WriteAIStatsRequest</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> WriteAsync(WriteAIStatsRequest request);
        #endregion

        #region 智能 AI 实时数据订阅服务
        /// <summary>
        /// 消息：接收 AI 实时数据
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">WriteAIRealtimeRequest</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("WriteAIRealtime")]
        public virtual async Task SubscriberRealtimeAsync(WriteAIRealtimeRequest request)
        {
            // This call binds to the realtime overload, which is separate from the statistics one,
            // so a subclass can store the two kinds of data differently.
            if (!await WriteAsync(request))
            {
                throw new FailException("记录智能 AI 实时数据失败");
            }
        }

        /// <summary>
        /// 消息：接收 AI 实时数据
        /// </summary>
        /// <param name="request">WriteAIRealtimeRequest</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> WriteAsync(WriteAIRealtimeRequest request);
        #endregion

        #region AI 状态推送订阅服务
        /// <summary>
        /// 消息：接收 AI 状态
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">SetSensorValueRequest&lt;int&gt;</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("PushAIStatus")]
        public virtual async Task SubscriberStatusAsync(SetSensorValueRequest<int> request)
        {
            // The status arrives as SetSensorValueRequest<int>. A false return from SetStatusAsync
            // means the status could not be set.
            if (!await SetStatusAsync(request))
            {
                // The exception text refers to setting the AI offline state, so failures here can
                // be told apart from failures of the two write topics.
                throw new FailException("设置智能 AI 的离线状态失败");
            }
        }

        /// <summary>
        /// 消息：接收 AI 状态
        /// </summary>
        /// <param name="request">SetSensorValueRequest&lt;int&gt;</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> SetStatusAsync(SetSensorValueRequest<int> request);
        #endregion
    }
}
