/*
 * Stand-in for the MVVM toolkit (not the real one): a property store that raises PropertyChanged.
 * Get and Set take the property by expression or by name (the caller's name by default); Set says
 * whether the value changed. A change also raises every property marked [DependsUpon] on it, and a
 * dependency written "X.Count" is raised again whenever the collection held in X changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using NLog;

namespace WaiMvvmToolkit.Base
{
    public abstract class SimpleModelBase : INotifyPropertyChanged
    {
        public static readonly Logger Logger = LogManager.GetLogger("WaiMvvmToolkit");

        private static readonly ConcurrentDictionary<Type, Dictionary<string, List<string>>> DependentsByType =
            new ConcurrentDictionary<Type, Dictionary<string, List<string>>>();

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly Dictionary<string, NotifyCollectionChangedEventHandler> _collectionHandlers =
            new Dictionary<string, NotifyCollectionChangedEventHandler>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>(Expression<Func<T>> i_Property)
        {
            return Get<T>(NameOf(i_Property));
        }

        protected T Get<T>([CallerMemberName] string i_Name = null)
        {
            return _values.TryGetValue(i_Name, out object value) ? (T)value : default(T);
        }

        protected bool Set<T>(Expression<Func<T>> i_Property, T i_Value)
        {
            return Set(i_Value, NameOf(i_Property));
        }

        protected bool Set<T>(T i_Value, [CallerMemberName] string i_Name = null)
        {
            T old = Get<T>(i_Name);
            if (Equals(old, i_Value))
            {
                return false;
            }

            _values[i_Name] = i_Value;
            if (Dependents.ContainsKey(i_Name))
            {
                if (!_collectionHandlers.TryGetValue(i_Name, out NotifyCollectionChangedEventHandler handler))
                {
                    _collectionHandlers[i_Name] = handler = (i_S, i_E) => RaiseDependents(i_Name, new HashSet<string>());
                }

                if (old is INotifyCollectionChanged oldCollection)
                {
                    oldCollection.CollectionChanged -= handler;
                }

                if (i_Value is INotifyCollectionChanged newCollection)
                {
                    newCollection.CollectionChanged += handler;
                }
            }

            RaisePropertyChanged(i_Name);
            return true;
        }

        public void RaisePropertyChanged(string i_Name)
        {
            Raise(i_Name, new HashSet<string>());
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> i_Property)
        {
            RaisePropertyChanged(NameOf(i_Property));
        }

        private void Raise(string i_Name, HashSet<string> i_Raised)
        {
            if (!i_Raised.Add(i_Name))
            {
                return;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(i_Name));
            RaiseDependents(i_Name, i_Raised);
        }

        private void RaiseDependents(string i_Name, HashSet<string> i_Raised)
        {
            if (Dependents.TryGetValue(i_Name, out List<string> dependents))
            {
                foreach (string dependent in dependents)
                {
                    Raise(dependent, i_Raised);
                }
            }
        }

        private Dictionary<string, List<string>> Dependents => DependentsByType.GetOrAdd(GetType(), i_Type =>
        {
            var map = new Dictionary<string, List<string>>();
            foreach (PropertyInfo property in i_Type.GetProperties())
            {
                foreach (DependsUponAttribute attribute in property.GetCustomAttributes(typeof(DependsUponAttribute), true))
                {
                    // "X.Count" is kept under X: the collection's changes are followed from X's value.
                    string key = attribute.DependencyName.Split('.')[0];
                    if (!map.TryGetValue(key, out List<string> list))
                    {
                        map[key] = list = new List<string>();
                    }

                    list.Add(property.Name);
                }
            }

            return map;
        });

        private static string NameOf<T>(Expression<Func<T>> i_Property)
        {
            return ((MemberExpression)i_Property.Body).Member.Name;
        }
    }
}
