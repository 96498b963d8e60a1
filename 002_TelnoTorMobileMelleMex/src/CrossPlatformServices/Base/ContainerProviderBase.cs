/*
 * Abstract base for the app's dependency container: subclasses resolve services by generic type or
 * Type, optionally with constructor arguments, and register themselves.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices.Base
{
    public abstract class ContainerProviderBase : IContainerProvider
    {
        public abstract T Resolve<T>();
        public abstract T Resolve<T>(params object[] args);
        public abstract object Resolve(Type typeToResolve, params object[] args);
        public abstract object Resolve(Type typeToResolve);

        protected abstract void SelfRegister();
    }
}
