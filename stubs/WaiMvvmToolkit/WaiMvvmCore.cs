/*
 * Stand-in for the MVVM toolkit (not the real one): starts the toolkit. It registers the mediator
 * and the UI dispatcher, then the program's services by convention: in every loaded assembly that
 * references the toolkit, each interface IName with its class Name, one shared instance where the
 * interface is marked Singelton and a new one per resolve otherwise. What the program registers
 * afterwards wins.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Unity;
using WaiMvvmToolkit.Attributes;
using WaiMvvmToolkit.Helpers;
using WaiMvvmToolkit.Interfaces;

namespace WaiMvvmToolkit
{
    public class WaiMvvmCoreSettings
    {
        public bool IsLazyViewModelLoading { get; set; }
    }

    public class WaiMvvmCore
    {
        public static WaiMvvmCoreSettings Settings { get; private set; } = new WaiMvvmCoreSettings();

        public WaiMvvmCore(WaiMvvmCoreSettings i_Settings)
        {
            Settings = i_Settings;
            IoC.UnityContainer.RegisterInstance<IMediator>(Mediator.Mediator.Instance);
            DispatcherHelper.Initialize();

            string toolkit = typeof(WaiMvvmCore).Assembly.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()
                         .Where(i_A => !i_A.IsDynamic && i_A.GetReferencedAssemblies().Any(i_N => i_N.Name == toolkit)))
            {
                RegisterByConvention(assembly);
            }
        }

        private static void RegisterByConvention(Assembly i_Assembly)
        {
            Type[] types;
            try
            {
                types = i_Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Types whose base cannot be loaded here (views without their UI framework) are left out.
                types = ex.Types.Where(i_T => i_T != null).ToArray();
            }

            foreach (Type contract in types.Where(i_T => i_T.IsInterface && i_T.Name.StartsWith("I")))
            {
                Type implementation;
                try
                {
                    implementation = types.FirstOrDefault(i_T => i_T.Name == contract.Name.Substring(1) && i_T.IsClass &&
                                                                 !i_T.IsAbstract && contract.IsAssignableFrom(i_T));
                }
                catch (TypeLoadException)
                {
                    // The class needs a UI framework that this machine lacks.
                    continue;
                }

                if (implementation == null)
                {
                    continue;
                }

                bool isSingleton = contract.GetCustomAttribute<WaiMvvmIocAttribute>()?.Type == WaiMvvmIocType.Singelton;
                IoC.UnityContainer.RegisterType(contract, implementation,
                    isSingleton ? (LifetimeManager)new ContainerControlledLifetimeManager() : new TransientLifetimeManager());
            }
        }
    }
}
