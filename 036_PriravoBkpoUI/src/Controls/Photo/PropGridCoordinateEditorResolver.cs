/*
 * Implements the property grid's ITypeEditor contract. Attach ignores its property item and
 * ResolveEditor returns null, so no editor element is produced.
 */
using Microsoft.Windows.Controls.PropertyGrid.Editors;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls.PropertyGrid;
using System.Windows.Markup;
using System.Data.Common;
using System.Windows.Threading;
using Torsalin.UI.WPF.Card;
using Torsalin.Common;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.Buttons;
using System.Windows.Media.Effects;
using Torsalin.Server.Management;
using Ionic.Zlib;
using Ionic.Zip;
using Data.Galretia.Model;
using System.Collections.Concurrent;
using Priravo.Common;

namespace Priravo.Bkpo.UI.Controls.Photo
{
    public class PropGridCoordinateEditorResolver : Microsoft.Windows.Controls.PropertyGrid.Editors.ITypeEditor
    {
        /// <summary>
        /// No code in this class assigns this field, so it stays null.
        /// </summary>
        private PropGridCoordinateEditor editor = null;

        #region ITypeEditor Members

        public void Attach(Microsoft.Windows.Controls.PropertyGrid.PropertyItem propertyItem)
        {
        }

        #endregion

        #region ITypeEditor Members

        /// <summary>
        /// Returns null whatever was passed to Attach before.
        /// </summary>
        public FrameworkElement ResolveEditor()
        {
            return null;
        }

        #endregion
    }
}
