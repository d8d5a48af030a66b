using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interactivity;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// Lets a style hand a BehaviorCollection to each styled element through an attached property,
    /// whose change callback copies every behavior in it onto that element.
    /// </summary>
    public static class BehaviorInStyleAttacher
    {
        public static readonly DependencyProperty ApplyBehaviourProperty =
            DependencyProperty.RegisterAttached("ApplyBehaviour", typeof(BehaviorCollection), typeof(BehaviorInStyleAttacher),
                                                    new PropertyMetadata(null, (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                                                    {
                                                        // The element's own behavior collection, which
                                                        // receives the copies.
                                                        BehaviorCollection behaviours = Interaction.GetBehaviors(s);

                                                        BehaviorCollection newBehaviours = e.NewValue as BehaviorCollection;
                                                        // A null value, or one that is not a
                                                        // BehaviorCollection, adds nothing, and behaviors
                                                        // added earlier stay attached.
                                                        if (newBehaviours == null)
                                                        {
                                                            return;
                                                        }

                                                        foreach (Behavior b in newBehaviours)
                                                        {
                                                            // A style shares one collection instance among all
                                                            // its elements, but a Behavior attaches to a single
                                                            // object, so each element gets its own clone.
                                                            // Nothing is removed first, so a second assignment
                                                            // appends more copies.
                                                            behaviours.Add((Behavior)b.Clone());
                                                        }
                                                    }));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Behavior GetApplyBehaviour(DependencyObject obj)
        {
            return default(Behavior);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetApplyBehaviour(DependencyObject obj, BehaviorCollection value)
        {
        }
    }
}
