using System;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// Resolves services and view models; arguments passed to Resolve fill constructor parameters
    /// of the same type.
    /// </summary>
    public interface IContainerProvider
    {
        T Resolve<T>();
        T Resolve<T>(params object[] args);
        object Resolve(Type typeToResolve);
        object Resolve(Type typeToResolve, params object[] args);
    }
}
