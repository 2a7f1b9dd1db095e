/*
 * Receives realtime turnstile and attendance-machine records from CAP, fetches any attached image,
 * and then passes the record to the subclass's WriteAsync. The image step rewrites DataPath on the
 * request before the write, so the stored record carries the value returned by the download rather
 * than the incoming one. A false result from WriteAsync becomes a FailException.
 */
using DotNetCore.CAP;
using VelraTro.Common;
using VelraTro.IoT.ClientModel.Request;
using System;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    /// <summary>
    /// 人行闸考勤机订阅服务基类
    /// </summary>
    public abstract class BaseAttendanceSubscriberService : VelraTro.Services.BaseSubscriberService, IAttendanceSubscriberService
    {
        #region 构造函数
        /// <summary>
        /// BaseAttendanceSubscriberService
        /// </summary>
        /// <param name="provider">IServiceProvider</param>
        public BaseAttendanceSubscriberService(IServiceProvider provider) : base(provider) { }
        #endregion

        #region 人行闸/考勤机实时数据订阅服务
        /// <summary>
        /// 消息：接收人行闸/考勤机实时数据
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">WriteAttendanceRequest</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("WriteAttendanceRealtime")]
        public virtual async Task SubscriberRealtimeAsync(WriteAttendanceRequest request)
        {
            // The image is fetched only when DataPath has a value. The target path is
            // /images/{OwnerId}/{ProjectId}/attend/{Channel}/{IDNum}/{AttendTime as
            // yyyyMM}/{RandomUtil.GenerateOrderId()}.jpg. The last argument is whether DataType
            // equals 1, and the returned value replaces DataPath.
            if (request.DataPath.HasVal()) request.DataPath = await ServiceProvider.DownloadImageAsync(request.DataPath, $"/images/{request.OwnerId}/{request.ProjectId}/attend/{request.Channel}/{request.IDNum}/{request.AttendTime:yyyyMM}/{RandomUtil.GenerateOrderId()}.jpg", request.DataType == 1);

            // This write must run after the download, so that WriteAsync sees the rewritten
            // DataPath. A false result fails the message.
            if (!await WriteAsync(request))
            {
                throw new FailException("记录人行闸/考勤机实时数据失败");
            }
        }

        /// <summary>
        /// 消息：接收人行闸/考勤机实时数据
        /// </summary>
        /// <param name="request">WriteAttendanceRequest</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> WriteAsync(WriteAttendanceRequest request);
        #endregion
    }
}
