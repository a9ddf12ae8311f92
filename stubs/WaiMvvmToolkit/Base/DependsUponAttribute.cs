/*
 * Stand-in for the MVVM toolkit (not the real one): marks a property as raised again when another
 * property, or the count of the collection it holds ("X.Count"), changes.
 */
using System;

namespace WaiMvvmToolkit.Base
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class DependsUponAttribute : Attribute
    {
        public DependsUponAttribute(string i_DependencyName)
        {
            DependencyName = i_DependencyName;
        }

        public string DependencyName { get; private set; }
    }
}
