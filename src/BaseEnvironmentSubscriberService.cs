/*
 * Receives three kinds of environmental monitoring messages from CAP: realtime readings, alarm
 * logs and alarm status-change logs. Each handler forwards its request to one of three abstract
 * WriteAsync overloads, chosen by request type, and raises FailException when that overload
 * returns false, so the message is not treated as handled. The handlers share no state and can run
 * in any order. Parsing and storage belong to the subclass.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using System;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    /// <summary>
    /// 环境监测订阅服务基类
    /// </summary>
    public abstract class BaseEnvironmentSubscriberService : VelraTro.Services.BaseSubscriberService, IEnvironmentSubscriberService
    {
        #region 构造函数
        /// <summary>
        /// BaseEnvironmentSubscriberService
        /// </summary>
        /// <param name="provider">IServiceProvider</param>
        public BaseEnvironmentSubscriberService(IServiceProvider provider) : base(provider) { }
        #endregion

        #region 环境监测实时数据订阅服务
        /// <summary>
        /// 消息：接收环境监测实时数据
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">WriteEnvironmentRealtimeRequest</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("WriteEnvironmentRealtime")]
        public virtual async Task SubscriberRealtimeAsync(WriteEnvironmentRealtimeRequest request)
        {
            // This call binds to the WriteEnvironmentRealtimeRequest overload. A true return is
            // the only way this message completes normally.
            if (!await WriteAsync(request))
            {
                // The exception text names realtime data, so each topic's failure reads
                // differently.
                throw new FailException("记录环境监测实时数据失败");
            }
        }

        /// <summary>
        /// 消息：接收环境监测实时数据
        /// </summary>
        /// <param name="request">WriteEnvironmentRealtimeRequest</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> WriteAsync(WriteEnvironmentRealtimeRequest request);
        #endregion

        #region 环境监测报警数据订阅服务
        /// <summary>
        /// 消息：接收环境监测报警数据
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">WriteEnvironmentAlarmLogRequest</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("WriteEnvironmentAlarmLog")]
        public virtual async Task SubscriberAlarmAsync(WriteEnvironmentAlarmLogRequest request)
        {
            // Alarm logs go to their own overload, which lets a subclass store them apart from
            // realtime readings.
            if (!await WriteAsync(request))
            {
                // A failed alarm-log write surfaces as this exception, not as a false return.
                throw new FailException("记录环境监测报警数据失败");
            }
        }

        /// <summary>
        /// 消息：接收环境监测报警数据
        /// </summary>
        /// <param name="request">WriteEnvironmentAlarmLogRequest</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> WriteAsync(WriteEnvironmentAlarmLogRequest request);
        #endregion

        #region 环境监测报警状态变更数据订阅服务
        /// <summary>
        /// 消息：接收环境监测报警状态变更数据
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">WriteEnvironmentAlarmStatusChangeLogRequest</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("WriteEnvironmentAlarmStatusChangeLog")]
        public virtual async Task SubscriberAlarmStatusChangeAsync(WriteEnvironmentAlarmStatusChangeLogRequest request)
        {
            // Alarm status changes use a third overload. If a subclass adds a WriteAsync whose
            // parameter type also fits this request, check that this call still binds to the
            // intended method.
            if (!await WriteAsync(request))
            {
                // The exception text names the status-change log, so failures of the three topics
                // can be told apart.
                throw new FailException("记录环境监测报警状态变更数据失败");
            }
        }

        /// <summary>
        /// 消息：接收环境监测报警状态变更数据
        /// </summary>
        /// <param name="request">WriteEnvironmentAlarmStatusChangeLogRequest</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> WriteAsync(WriteEnvironmentAlarmStatusChangeLogRequest request);
        #endregion
    }
}
