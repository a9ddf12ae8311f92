/*
 * Stand-in for the MVVM toolkit (not the real one): how the container registers a type.
 */
using System;

namespace WaiMvvmToolkit.Attributes
{
    public enum WaiMvvmIocType
    {
        Default,
        Singelton
    }

    public enum WaiMvvmIocLifetime
    {
        Default,
        Transient
    }

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class WaiMvvmIocAttribute : Attribute
    {
        public WaiMvvmIocType Type { get; set; }
        public WaiMvvmIocLifetime Lifetime { get; set; }
    }
}
