// Stands in for System.Windows.Interactivity (Blend SDK): behaviours attached to elements, and the
// Interaction.Behaviors collection that attaches them.
using System.Collections.Specialized;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : Animatable
    {
        private readonly Type associatedType;

        protected Behavior(Type associatedType) { this.associatedType = associatedType; }

        protected DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject != null && !this.associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException("Behavior cannot be attached to " + dependencyObject.GetType().Name);
            this.AssociatedObject = dependencyObject;
            this.OnAttached();
        }

        public void Detach()
        {
            this.OnDetaching();
            this.AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(this.GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>Behaviours of one element: each one added is attached to it, each one removed detached.</summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        internal DependencyObject Owner;

        public BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (this.Owner == null) return;
                if (e.OldItems != null) foreach (Behavior b in e.OldItems) b.Detach();
                if (e.NewItems != null) foreach (Behavior b in e.NewItems) b.Attach(this.Owner);
            };
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new FrameworkPropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection { Owner = obj };
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
