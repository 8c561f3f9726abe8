// Stand-in for Telerik UI for WPF: the visual-tree helpers (FindChildByType, ChildrenOfType, ParentOfType) and
// EventToCommandBehavior with its EventBinding, which runs a command when an element raises an event.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Walks the WPF visual tree through VisualTreeHelper. Each EventBinding added to an element is
    /// hooked to the named event by reflection, runs its command when CanExecute allows, and is
    /// unhooked on removal or clear.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>The first descendant of type T in the visual tree, or null.</summary>
        public static T FindChildByType<T>(this DependencyObject element) where T : DependencyObject
        {
            return element.ChildrenOfType<T>().FirstOrDefault();
        }

        /// <summary>All descendants of type T in the visual tree, depth first.</summary>
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T found)
                {
                    yield return found;
                }

                foreach (var descendant in child.ChildrenOfType<T>())
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>The nearest ancestor of type T in the visual tree, or null.</summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return (T)parent;
        }
    }

    public static class EventToCommandBehavior
    {
        public static readonly DependencyProperty EventBindingsProperty = DependencyProperty.RegisterAttached(
            "EventBindings", typeof(EventBindingCollection), typeof(EventToCommandBehavior));

        /// <summary>The element's event bindings; an added binding runs its command on the element's event, until it is removed.</summary>
        public static EventBindingCollection GetEventBindings(DependencyObject element)
        {
            var bindings = (EventBindingCollection)element.GetValue(EventBindingsProperty);
            if (bindings == null)
            {
                bindings = new EventBindingCollection(element);
                element.SetValue(EventBindingsProperty, bindings);
            }

            return bindings;
        }
    }

    public class EventBindingCollection : Collection<EventBinding>
    {
        private readonly DependencyObject element;

        internal EventBindingCollection(DependencyObject element)
        {
            this.element = element;
        }

        protected override void InsertItem(int index, EventBinding item)
        {
            base.InsertItem(index, item);
            item.Attach(element);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var binding in this)
            {
                binding.Detach();
            }

            base.ClearItems();
        }
    }

    public class EventBinding : DependencyObject
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(EventBinding));

        private object element;
        private EventInfo eventInfo;
        private Delegate handler;

        public string EventName { get; set; }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter { get; set; }

        internal void Attach(object element)
        {
            this.element = element;
            eventInfo = element.GetType().GetEvent(EventName);
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, typeof(EventBinding).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            eventInfo.AddEventHandler(element, handler);
        }

        internal void Detach()
        {
            eventInfo.RemoveEventHandler(element, handler);
        }

        private void OnEvent(object sender, EventArgs e)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
