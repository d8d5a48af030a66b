/*
 * Lets a grid view model delete records given as a non-generic IList.
 */
using System.Collections;

namespace Torsalin.UI.MVVM
{
    public interface IGridViewModel
    {
        void DeleteRecords(IList records);
    }
}
