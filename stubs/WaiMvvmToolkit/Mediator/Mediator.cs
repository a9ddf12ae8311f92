/*
 * Stand-in for the MVVM toolkit (not the real one): the mediator. NotifyColleagues calls, in order
 * of registration, every action registered for an equal message, before it returns. A message sent
 * by one of those actions waits until the message being delivered has reached all of its actions,
 * as it would on a UI dispatcher, and is then delivered in turn. The lists are locked, since
 * finalizers unregister from another thread.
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
        private readonly Queue<Action> _pending = new Queue<Action>();
        private bool _isDelivering;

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
            var delivered = new TaskCompletionSource<bool>();
            lock (_registrations)
            {
                _pending.Enqueue(() =>
                {
                    List<Action<object>> actions;
                    lock (_registrations)
                    {
                        actions = _registrations.Where(i_R => Equals(i_R.Key, i_Message)).Select(i_R => i_R.Value).ToList();
                    }

                    actions.ForEach(i_Action => i_Action(i_Argument));
                    delivered.SetResult(true);
                });
                if (_isDelivering)
                {
                    return delivered.Task;
                }

                _isDelivering = true;
            }

            try
            {
                while (true)
                {
                    Action delivery;
                    lock (_registrations)
                    {
                        if (_pending.Count == 0)
                        {
                            break;
                        }

                        delivery = _pending.Dequeue();
                    }

                    delivery();
                }
            }
            finally
            {
                lock (_registrations)
                {
                    _isDelivering = false;
                }
            }

            return delivered.Task;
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
