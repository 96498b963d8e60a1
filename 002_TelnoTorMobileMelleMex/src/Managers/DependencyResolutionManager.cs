/*
 * Gives static access to one shared dependency container, built on first use by
 * ContainerInitializationHelper.GetNewContainer. Every Resolve overload and Instance read the same
 * lazy value, so whichever is called first triggers construction.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices.Base;
using TelnoTor.Mobile.MelleMex.Helpers;
using System;
using System.Threading;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public static class DependencyResolutionManager
    {
        /// <summary>
        /// ExecutionAndPublication lets only one thread run the factory, even when first calls
        /// race. If the factory throws, Lazy caches that exception and rethrows it on every later
        /// access.
        /// </summary>
        private static Lazy<ContainerProviderBase> _lazyContainerProvider = new Lazy<ContainerProviderBase>(() => ContainerInitializationHelper.GetNewContainer(),LazyThreadSafetyMode.ExecutionAndPublication);

        public static T Resolve<T>(params object[] args)
        {
            return _lazyContainerProvider.Value.Resolve<T>(args);
        }

        public static T Resolve<T>()
        {
            return _lazyContainerProvider.Value.Resolve<T>();
        }

        public static object Resolve(Type typeToResolve)
        {
            return _lazyContainerProvider.Value.Resolve(typeToResolve);
        }

        public static object Resolve(Type typeToResolve, params object[] args)
        {
            return _lazyContainerProvider.Value.Resolve(typeToResolve, args);
        }

        public static ContainerProviderBase Instance => _lazyContainerProvider.Value;
    }
}
