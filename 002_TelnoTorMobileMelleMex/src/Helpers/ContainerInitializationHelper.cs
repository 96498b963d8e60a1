/*
 * Builds the app's Autofac container provider through a registration callback that picks stub or
 * real device services by platform, then adds shared singletons by hand and by naming-convention
 * assembly scans. The callback sets App.DataClient on an Unknown platform and reads it back at the
 * end, so the stub branch runs before the final data-client registration.
 */
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Features.ResolveAnything;
using TelnoTor.Mobile.MelleMex.Builders;
using TelnoTor.Mobile.MelleMex.ChainOfResponsibility;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices.Base;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Essentials;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class ContainerInitializationHelper
    {
        private const string ManagersNamespace = "TelnoTor.Mobile.MelleMex.Managers";
        private const string ChainsOfResponsibilityNamespace =
            "TelnoTor.Mobile.MelleMex.ChainOfResponsibility";

        public static ContainerProviderBase GetNewContainer()
        {
            return new AutofacContainerProvider(c =>
            {
                var currentPlatform = DeviceInfo.Platform;

                // When Xamarin.Essentials reports an Unknown platform, stubs replace device
                // services; the one SQLiteClientStub object is stored on App and registered under
                // both base types, so every consumer shares it.
                if (currentPlatform == DevicePlatform.Unknown)
                {
                    c.RegisterType<XamarinEssentialsServiceStub>().AsImplementedInterfaces().SingleInstance();

                    var dataClient = new SQLiteClientStub();
                    App.DataClient = dataClient;
                    c.RegisterInstance(dataClient).As<SQLiteClient>().SingleInstance();
                    c.RegisterInstance(dataClient).As<SQLiteClientBase>().SingleInstance();
                }
                else
                {
                    // Lets Autofac build any unregistered concrete class on request; this is added
                    // only for a known platform.
                    c.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());

                    c.RegisterType<XamarinEssentialsService>().AsImplementedInterfaces().SingleInstance();
                }

                c.RegisterType<DocChainRegistrator>().AsImplementedInterfaces().SingleInstance();
                c.RegisterType<DocPreviewChain>().AsImplementedInterfaces().SingleInstance();

                c.RegisterType<JobDocumentService>().AsImplementedInterfaces().SingleInstance();

                c.RegisterType<AppService>().AsImplementedInterfaces().SingleInstance();
                c.RegisterType<ServiceReceiptTemplateService>().AsImplementedInterfaces().SingleInstance();

                c.RegisterType<AppointmentErrorHandler>().AsImplementedInterfaces().SingleInstance();
                c.RegisterType<AppointmentErrorPopupHandler>().AsImplementedInterfaces().SingleInstance();
                c.RegisterType<SystemTypeChangeRequestBuilder>().AsImplementedInterfaces().SingleInstance();

                // Scans the assembly holding App, and InNamespace also matches sub-namespaces.
                // Autofac resolves a service to its last registration, so a scanned type sharing
                // an interface with an explicit registration above takes over.
                c.RegisterAssemblyTypes(typeof(App).GetTypeInfo().Assembly).InNamespace(ManagersNamespace)
                    .Where(t => t.Name.EndsWith("Manager")).AsImplementedInterfaces().SingleInstance();

                c.RegisterAssemblyTypes(typeof(App).GetTypeInfo().Assembly).InNamespace(ChainsOfResponsibilityNamespace)
                    .Where(t => t.Name.EndsWith("Chain")).AsImplementedInterfaces().SingleInstance();
                // A separate scan is needed because names ending in ChainRegistrator do not end in
                // Chain.
                c.RegisterAssemblyTypes(typeof(App).GetTypeInfo().Assembly).InNamespace(ChainsOfResponsibilityNamespace)
                    .Where(t => t.Name.EndsWith("ChainRegistrator")).AsImplementedInterfaces().SingleInstance();

                c.RegisterAssemblyTypes(typeof(App).GetTypeInfo().Assembly)
                    .Where(t => t.Name.EndsWith("ServiceClient")).AsImplementedInterfaces().SingleInstance();

                // Registered under the static type of App.DataClient; on an Unknown platform this
                // is the stub assigned above.
                if (App.DataClient is not null)
                {
                    c.RegisterInstance(App.DataClient).SingleInstance();
                }

                // AsSelf exposes it only by its concrete type, not through its interfaces.
                c.RegisterType<BackgroundSyncService>().AsSelf().SingleInstance();
            });
        }
    }
}
