using System;
using System.Collections.Generic;
using System.Linq;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices.Base;
using Autofac;
using Autofac.Core;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public class AutofacContainerProvider : ContainerProviderBase
    {
        private class ContainerBuilderWithId : ContainerBuilder
        {
            private readonly string _id = Guid.NewGuid().ToString("N");
        }

        private readonly string _id = Guid.NewGuid().ToString("N");

        private ContainerBuilder _builder = new ContainerBuilderWithId();
        private Lazy<IContainer> _containerLazy;

        public AutofacContainerProvider(Action<ContainerBuilder> registerInstances)
        {
            if (registerInstances == null)
                throw new ArgumentNullException("registerInstances");

            // Build is deferred until the first Resolve, so every registration below lands in the
            // container. After that first Resolve, further registrations on the builder are not
            // seen.
            _containerLazy = new Lazy<IContainer>(() => _builder.Build());

            registerInstances(_builder); //Register anything we need to from the outside world

            // Runs after the outside registrations, so this registration of IContainerProvider is
            // the last one added.
            SelfRegister(); // Register self in container
        }

        protected override void SelfRegister()
        {
            _builder.RegisterInstance(this).As<IContainerProvider>();
        }

        public override T Resolve<T>(params object[] args)
        {
            IContainer container = _containerLazy.Value;

            return container.Resolve<T>(Parameters(args));
        }

        /// <summary>
        /// Each argument fills a parameter whose type it is an instance of (its own type, a base type
        /// or an interface); a null argument fills the parameter at its own position, unless that is
        /// a service (an interface), so the container makes no empty object in its place.
        /// </summary>
        private static IEnumerable<Parameter> Parameters(object[] args)
        {
            return args?.Select((a, i) => new Autofac.Core.ResolvedParameter(
                (pi, c) => a == null ? pi.Position == i && !pi.ParameterType.IsInterface : pi.ParameterType.IsInstanceOfType(a), (pi, c) => a));
        }

        public override T Resolve<T>()
        {
            return _containerLazy.Value.Resolve<T>();
        }

        public override object Resolve(Type typeToResolve, params object[] args)
        {
            IContainer container = _containerLazy.Value;

            return container.Resolve(typeToResolve, Parameters(args));
        }

        public override object Resolve(Type typeToResolve)
        {
            return _containerLazy.Value.Resolve(typeToResolve);
        }
    }
}
