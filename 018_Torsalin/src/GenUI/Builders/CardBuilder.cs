/*
 * Implements ICardBuilder using WPF element types; as written, every method either returns null or
 * does nothing, so Build produces no card.
 */
#region

using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Interfaces;
using Microsoft.Windows.Controls;

#endregion

namespace Torsalin.GenUI.Builders
{
    public class CardBuilder : ICardBuilder
    {
        /// <summary>
        /// Returns null for any configuration, including a null one, so callers must check the
        /// result before using it.
        /// </summary>
        public IGenUICard Build(IConfiguration cardConfiguration)
        {
            return null;
        }

        private static Grid CreateSimpleCardPanel()
        {
            return null;
        }

        private static void AddItemVisualizer(object cardDefinition, object itemDefinition, object grid)
        {
        }

        private static FrameworkElement MakeVisualizerControl(object cardDefinition, object item)
        {
            return null;
        }
    }
}
