/*
 * Stand-in for the Blend interactivity libraries (not the real ones). Interaction.Behaviors and
 * Interaction.Triggers hold behaviors and triggers for an element. They are freezables, so that
 * their bindings see the element's DataContext. DataStateBehavior and DataTrigger follow a bound
 * value and move the element to its visual states when the value equals Value (compared as text).
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Microsoft.Expression.Interactivity.Core;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactions", "Microsoft.Expression.Interactivity.Core")]

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject i_Element)
        {
            return GetCollection<BehaviorCollection>(i_Element, BehaviorsProperty);
        }

        public static TriggerCollection GetTriggers(DependencyObject i_Element)
        {
            return GetCollection<TriggerCollection>(i_Element, TriggersProperty);
        }

        private static T GetCollection<T>(DependencyObject i_Element, DependencyProperty i_Property) where T : Freezable, INotifyCollectionChanged, new()
        {
            var collection = (T)i_Element.GetValue(i_Property);
            if (collection == null)
            {
                collection = new T();
                collection.CollectionChanged += (i_S, i_E) =>
                {
                    foreach (BoundState item in i_E.NewItems ?? new BoundState[0])
                    {
                        item.Attach(i_Element);
                    }
                };
                i_Element.SetValue(i_Property, collection);
            }

            return collection;
        }
    }

    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public sealed class TriggerCollection : FreezableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore() => new TriggerCollection();
    }

    public abstract class Behavior : BoundState
    {
    }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : BoundState
    {
        /// <summary>
        /// Actions is a plain list of plain objects here, so an action's properties cannot take
        /// bindings; in the real library it is a freezable TriggerActionCollection of dependency
        /// objects, which can.
        /// </summary>
        public List<TriggerAction> Actions { get; } = new List<TriggerAction>();
    }

    public abstract class TriggerAction
    {
        public abstract void Invoke(DependencyObject i_Element);
    }
}

namespace Microsoft.Expression.Interactivity.Core
{
    using System.Windows.Interactivity;

    /// <summary>
    /// Follows Binding and compares it with Value whenever either changes or the element loads.
    /// </summary>
    public abstract class BoundState : Freezable
    {
        public static readonly DependencyProperty BindingProperty = DependencyProperty.Register(
            "Binding", typeof(object), typeof(BoundState), new PropertyMetadata(null, OnChanged));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(BoundState), new PropertyMetadata(null, OnChanged));

        public object Binding { get => GetValue(BindingProperty); set => SetValue(BindingProperty, value); }
        public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject i_Element)
        {
            AssociatedObject = i_Element;
            if (i_Element is FrameworkElement element)
            {
                element.Loaded += (i_S, i_E) => Evaluate();
            }

            Evaluate();
        }

        private static void OnChanged(DependencyObject i_State, DependencyPropertyChangedEventArgs i_E)
        {
            ((BoundState)i_State).Evaluate();
        }

        private void Evaluate()
        {
            if (AssociatedObject != null)
            {
                // Both sides are compared as invariant text, ignoring case, so the string "ABC"
                // matches a bound "abc"; the real library converts Value to the bound value's type
                // before comparing, and its DataTrigger also honours a Comparison setting.
                OnEvaluated(string.Equals(Convert.ToString(Binding, CultureInfo.InvariantCulture),
                                          Convert.ToString(Value, CultureInfo.InvariantCulture),
                                          StringComparison.OrdinalIgnoreCase));
            }
        }

        protected abstract void OnEvaluated(bool i_IsEqual);

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public class DataStateBehavior : Behavior
    {
        public string TrueState { get; set; }
        public string FalseState { get; set; }

        protected override void OnEvaluated(bool i_IsEqual)
        {
            GoToStateAction.GoTo(AssociatedObject, i_IsEqual ? TrueState : FalseState);
        }
    }

    public class DataTrigger : TriggerBase
    {
        protected override void OnEvaluated(bool i_IsEqual)
        {
            if (i_IsEqual)
            {
                Actions.ForEach(i_A => i_A.Invoke(AssociatedObject));
            }
        }
    }

    public class GoToStateAction : TriggerAction
    {
        public string StateName { get; set; }

        public override void Invoke(DependencyObject i_Element)
        {
            GoTo(i_Element, StateName);
        }

        internal static void GoTo(DependencyObject i_Element, string i_State)
        {
            if (i_Element is FrameworkElement element && !string.IsNullOrEmpty(i_State))
            {
                // This always uses transitions and always looks in the element's own state groups;
                // the real GoToStateAction has a UseTransitions setting and, for a control, goes
                // through VisualStateManager.GoToState.
                VisualStateManager.GoToElementState(element, i_State, true);
            }
        }
    }
}
