/*
 * Registers the IoT client with dependency injection: a scoped CAP publisher, a scoped IIoTClient,
 * and a named HttpClient whose requests are retried on transient failures.
 */
using VelraTro.CAP;
using VelraTro.IoT.Client;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Polly;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Microsoft.Extensions.DependencyInjection
{
    /// <summary>
    /// IServiceCollection 扩展
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// These are the status codes on which the retry policy sends a request again. NotFound and
        /// RequestTimeout are included along with the server and gateway errors.
        /// </summary>
        private static readonly HttpStatusCode[] httpStatusCodesWorthRetrying = {
            HttpStatusCode.NotFound,
            HttpStatusCode.RequestTimeout,
            HttpStatusCode.InternalServerError, //500
            HttpStatusCode.BadGateway, //502
            HttpStatusCode.ServiceUnavailable, //503
            HttpStatusCode.GatewayTimeout
        };

        /// <summary>
        /// 添加物联网设备集成工具
        /// </summary>
        /// <param name="services">IServiceCollection</param>
        /// <returns></returns>
        public static IServiceCollection AddIoTClient(this IServiceCollection services)
        {
            // A request is retried up to three times after the first attempt, so at most four
            // sends, with a 10 ms wait before each retry. Retries happen on an
            // HttpRequestException or on a response whose status code is in the list above.
            var retryPolicy = Policy.Handle<HttpRequestException>()
                .OrResult<HttpResponseMessage>(response => httpStatusCodesWorthRetrying.Contains(response.StatusCode))
                .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromMilliseconds(10));

            // TryAddScoped keeps any registration made earlier, so an application can register its
            // own publisher or client before calling this method.
            services.TryAddScoped<ICapPublisher, CapPublisher>();
            services.TryAddScoped<IIoTClient, IoTClient>();
            
            // Only clients created under the name "IoTImage" get the retry handler.
            services.AddHttpClient("IoTImage").AddPolicyHandler(retryPolicy);

            return services;
        }
    }
}
