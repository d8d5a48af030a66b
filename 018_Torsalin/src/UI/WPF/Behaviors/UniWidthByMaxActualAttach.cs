/*
 * Groups FrameworkElements under a string GroupName attached property, whose change callback is
 * GroupNameChanged. A private attached property can hold one UniWidthByMaxActualAttach instance
 * per element. Each instance keeps an element and a group name and offers Attach, Detach,
 * ApplyMaxWidth and elementSizeChanged, the last shaped as a SizeChanged handler. The group
 * dictionary and its lock object are static, so one shared registry serves every instance in the
 * application domain, whichever window an element sits in.
 */
namespace Torsalin.UI.WPF.Behaviors {
    using System.Collections.Generic;
    using System.Windows;
    
    public class UniWidthByMaxActualAttach {
        
        /// <summary>
        /// Static map from group name to its elements. The default string comparer is ordinal and
        /// case-sensitive, so "A" and "a" are separate groups. Dictionary throws on a null key.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Windows.FrameworkElement>> _elementGroups = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.Windows.FrameworkElement>>();
        
        /// <summary>
        /// A single static lock object, shared by every instance.
        /// </summary>
        private static readonly object uniWidthStatickLock = new object();
        
        /// <summary>
        /// Its default is null, and null can never be a key in the group dictionary. Setting a
        /// value calls GroupNameChanged with the old and new names.
        /// </summary>
        public static readonly System.Windows.DependencyProperty GroupNameProperty = DependencyProperty.RegisterAttached("GroupName", typeof(string), typeof(UniWidthByMaxActualAttach), new PropertyMetadata(null, new PropertyChangedCallback(GroupNameChanged)));
        
        /// <summary>
        /// Private and registered without a change callback, so only this class can read or write
        /// the per-element instance, and storing one triggers nothing by itself.
        /// </summary>
        private static readonly System.Windows.DependencyProperty UniWidthByMaxActualAttachProperty = DependencyProperty.RegisterAttached("UniWidthByMaxActualAttach", typeof(UniWidthByMaxActualAttach), typeof(UniWidthByMaxActualAttach), new UIPropertyMetadata((PropertyChangedCallback)null));
        
        private System.Windows.FrameworkElement _frameObj;
        
        private string _elementGroupName;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetGroupName(FrameworkElement obj) {
            return default(string);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetGroupName(FrameworkElement obj, string value) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GroupNameChanged(object sender, DependencyPropertyChangedEventArgs e) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static UniWidthByMaxActualAttach GetUniWidthByMaxActualAttach(object obj) {
            return default(UniWidthByMaxActualAttach);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetUniWidthByMaxActualAttach(object obj, object value) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Attach(FrameworkElement obj, string elementGroupName) {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Detach() {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyMaxWidth() {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void elementSizeChanged(object sender, SizeChangedEventArgs e) {
        }
    }
}
