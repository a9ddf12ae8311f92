/*
 * Stand-in for the MVVM toolkit (not the real one): the mediator. NotifyColleagues calls, at once
 * and in order of registration, every action registered for an equal message. The list is locked,
 * since finalizers unregister from another thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WaiMvvmToolkit.Interfaces;

namespace WaiMvvmToolkit.Mediator
{
    public class Mediator : IMediator
    {
        private readonly List<KeyValuePair<object, Action<object>>> _registrations = new List<KeyValuePair<object, Action<object>>>();

        public static IMediator Instance { get; } = new Mediator();

        public void Register<T>(T i_Message, Action<object> i_Action)
        {
            lock (_registrations)
            {
                _registrations.Add(new KeyValuePair<object, Action<object>>(i_Message, i_Action));
            }
        }

        public Task NotifyColleagues<T>(T i_Message, object i_Argument = null)
        {
            List<Action<object>> actions;
            lock (_registrations)
            {
                actions = _registrations.Where(i_R => Equals(i_R.Key, i_Message)).Select(i_R => i_R.Value).ToList();
            }

            foreach (Action<object> action in actions)
            {
                action(i_Argument);
            }

            return Task.CompletedTask;
        }

        public void UnRegisterInstance(object i_Instance)
        {
            lock (_registrations)
            {
                _registrations.RemoveAll(i_R => ReferenceEquals(i_R.Value.Target, i_Instance));
            }
        }
    }
}
