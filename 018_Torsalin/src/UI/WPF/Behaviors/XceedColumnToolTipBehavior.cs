/*
 * Defines a WPF attached behavior for an Xceed DataGridControl. Setting the public IsEnable
 * attached property on a grid stores the flag, and WPF calls OnIsEnableChanged each time the
 * stored value changes. A private attached property can hold one behavior instance per grid. Each
 * instance keeps the grid it was built for, and its constructor calls Attach. All instances share
 * a static dictionary from string keys to assemblies, which the static constructor creates.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.DataGrid;

using Torsalin.Common;
using Torsalin.Server.Management;
using Torsalin.MetaData.Configuration.DOD;


namespace Torsalin.UI.WPF.Behaviors
{
    public sealed class XceedColumnToolTipBehavior
    {
        /// <summary>
        /// This is the grid handed to the private constructor. It is readonly, so an instance stays
        /// bound to that one DataGridControl for its whole life.
        /// </summary>
        private readonly DataGridControl grid;
        
        private static bool? isInDesignMode;
        
        #region IsEnable
        
        /// <summary>
        /// This dictionary is shared across every grid and instance. The static constructor creates
        /// it before any member of the type is used, so code reading it does not have to handle
        /// null.
        /// </summary>
        private static Dictionary<string, Assembly> ResolvedLinkedTypes;

        /// <summary>
        /// The attached property defaults to false, so a grid where it was never set holds false.
        /// WPF runs OnIsEnableChanged only when a new value differs from the current one, so
        /// setting false on a fresh grid does not trigger the callback.
        /// </summary>
        public static readonly DependencyProperty IsEnableProperty =
            DependencyProperty.RegisterAttached("IsEnable", typeof(bool), typeof(XceedColumnToolTipBehavior), new UIPropertyMetadata(false, OnIsEnableChanged));

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static bool GetIsEnable(DataGridControl obj)
        {
            // This getter returns true without reading IsEnableProperty. A caller sees true even
            // on a grid where SetIsEnable stored false or where nothing was stored.
            return true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static void SetIsEnable(DataGridControl obj, bool value)
        {
            // The value is written through the dependency-property system, which compares it with
            // the current value. Only a real change makes WPF run OnIsEnableChanged.
            obj.SetValue(IsEnableProperty, value);
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private static XceedColumnToolTipBehavior GetXceedColumnToolTipBehavior(object obj)
        {
            return null;
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private static void SetXceedColumnToolTipBehavior(object obj, object value)
        {
            
        }

        #endregion
        
        #region Constructors and destructor
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private XceedColumnToolTipBehavior(DataGridControl grid)
        {
            // The field is assigned before Attach runs, so Attach and any handlers it reaches can
            // use the grid.
            this.grid = grid;
            this.Attach();
        }
        
        /// <summary>
        /// This attached slot is typed to the behavior class itself and defaults to null, so a grid
        /// starts with no instance. Because the field is private, only this class can read or write
        /// the slot through it.
        /// </summary>
        private static readonly DependencyProperty XceedColumnToolTipBehaviorProperty =
            DependencyProperty.RegisterAttached("XceedColumnToolTipBehavior", typeof(XceedColumnToolTipBehavior), typeof(XceedColumnToolTipBehavior), new UIPropertyMetadata(null));


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        static XceedColumnToolTipBehavior() {
            // This runs once per application domain, before the first static member access or
            // instance creation.
            ResolvedLinkedTypes = new Dictionary<string, Assembly>();
        }

        #endregion
        
        private static bool IsInDesignModeStatic {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
            get {
                return true;
            }
        }
        
        #region Private Instance Methods

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private void Attach()
        {
            
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private void Detach()
        {
            
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private void grid_ItemsSourceChangeCompleted(object sender, EventArgs e)
        {
            
        }

        #endregion

        #region Implementation

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private static void OnIsEnableChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            
        }
        
        private static Assembly CurrentDomain_TypeResolve(object sender, object args)
        {
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private void ItemsSourceChanged()
        {
            
            
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private void SetToolTip(ColumnBase column, string tooltip)
        {
            

        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private void SetColumnToolTipCustomModel(string dodname, Type type, ColumnCollection columns)
        {
            
            
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private void SetColumnToolTip(string dodname, ColumnCollection columns)
        {

        }
        
        #endregion
        
        #region Private static methods
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private static XceedColumnToolTipBehavior SetBehavior(object d, DependencyPropertyChangedEventArgs e)
        {
            return null;
        }
        
        #endregion
    }
}
