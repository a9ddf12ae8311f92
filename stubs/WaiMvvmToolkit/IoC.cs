/*
 * Stand-in for the MVVM toolkit (not the real one): the one Unity container of the program.
 */
using Microsoft.Practices.Unity;

namespace WaiMvvmToolkit
{
    public static class IoC
    {
        public static IUnityContainer UnityContainer { get; } = new Microsoft.Practices.Unity.UnityContainer();
    }
}
