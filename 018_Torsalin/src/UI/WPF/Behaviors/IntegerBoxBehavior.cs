/*
 * Defines a behavior for a WPF TextBox that registers two boolean dependency properties and
 * declares key-down, paste and lost-focus handlers with key sets and a pattern string; OnAttached
 * and OnDetaching take no action, so no handler is wired to the box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Torsalin.UI.WPF.Behaviors
{
    public class IntegerBoxBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// Registered with null metadata, so the dependency property default is false, the bool
        /// default value.
        /// </summary>
        public static readonly DependencyProperty CanBeNegativeProperty = DependencyProperty.Register("CanBeNegative", typeof(bool), typeof(IntegerBoxBehavior), null);

        public static readonly DependencyProperty CanBeEmptyProperty = DependencyProperty.Register("CanBeEmpty", typeof(bool), typeof(IntegerBoxBehavior), null);

        public bool CanBeNegative
        {
            get { return true; }
            set { }
        }

        public bool CanBeEmpty
        {
            get { return true; }
            set { }
        }

        protected override void OnAttached()
        {
        }

        protected override void OnDetaching()
        {
        }

        /// <summary>
        /// Declared without initializers, so each set is null until assigned.
        /// </summary>
        HashSet<Key> numbers, navigation, modification, control;

        private string pattern;

        private void keyDown(Object sender, KeyEventArgs e)
        {
        }

        private void Pasting(Object sender, DataObjectPastingEventArgs e)
        {
        }

        private void lostFocus(Object sender, RoutedEventArgs e)
        {
        }
    }
}
