using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 服务限流：把最大并发调用数、会话数、实例数交给宿主的 ServiceThrottlingBehavior。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ServiceThrottlingAttribute : Attribute, IServiceBehavior
    {
        private readonly int maxConcurrentCalls;
        private readonly int maxConcurrentSessions;
        private readonly int maxConcurrentInstances;

        public ServiceThrottlingAttribute(int maxConcurrentCalls, int maxConcurrentSessions, int maxConcurrentInstances)
        {
            this.maxConcurrentCalls = maxConcurrentCalls;
            this.maxConcurrentSessions = maxConcurrentSessions;
            this.maxConcurrentInstances = maxConcurrentInstances;
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase dispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                ChannelDispatcher dispatcher = dispatcherBase as ChannelDispatcher;
                if (dispatcher != null && dispatcher.ServiceThrottle != null)
                {
                    dispatcher.ServiceThrottle.MaxConcurrentCalls = maxConcurrentCalls;
                    dispatcher.ServiceThrottle.MaxConcurrentSessions = maxConcurrentSessions;
                    dispatcher.ServiceThrottle.MaxConcurrentInstances = maxConcurrentInstances;
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }
}
