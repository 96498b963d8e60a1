using System;
using System.Linq;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices.Base;
using Autofac;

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

            // Null arguments are dropped and each argument fills a parameter whose declared type
            // it is an instance of, so a list also fills a parameter declared as IEnumerable.
            var typedParameters = args?.Where(p => p != null).Select(a => new Autofac.Core.ResolvedParameter((pi, c) => pi.ParameterType.IsInstanceOfType(a), (pi, c) => a));
            return container.Resolve<T>(typedParameters);
        }

        public override T Resolve<T>()
        {
            return _containerLazy.Value.Resolve<T>();
        }

        public override object Resolve(Type typeToResolve, params object[] args)
        {
            IContainer container = _containerLazy.Value;

            var typedParameters = args?.Where(p => p != null).Select(a => new Autofac.Core.ResolvedParameter((pi, c) => pi.ParameterType.IsInstanceOfType(a), (pi, c) => a));
            return container.Resolve(typeToResolve, typedParameters);
        }

        public override object Resolve(Type typeToResolve)
        {
            return _containerLazy.Value.Resolve(typeToResolve);
        }
    }
}
