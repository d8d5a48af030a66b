/*
 * Extends tab page opening so that, after the base manager opens a page, open map pages are told
 * about it through OnOpenMap when the type of the object they edit equals the opened page type.
 * Opening a map page itself, or opening while the docking manager holds no documents, runs only
 * the base behaviour.
 */
using System.Runtime.CompilerServices;

namespace Priravo.Bkpo.UI.Logic
{
    using System.Collections.Generic;
    using System.Linq;

    using Priravo.Bkpo.UI.Views;

    using Torsalin.Common.Notification;
    using Torsalin.GenUI.Controls;
    using Torsalin.GenUI.Services;
    using Torsalin.Utils.Extension;

    /// <summary>
    /// The bkpo ui page manager.
    /// </summary>
    public class BkpoUIPageManager : TabsUIPageManager
    {
        /// <summary>
        /// The open.
        /// </summary>
        /// <param name="pageInfo">
        /// The page info.
        /// </param>
        /// <param name="nextToActive">
        /// The next to active.
        /// </param>
        public override void Open(PageInfo pageInfo, bool nextToActive = false)
        {
            base.Open(pageInfo, nextToActive);

            if (pageInfo.PageType == typeof(BkpoMapPage))
            {
                return;
            }

            if (this.MainDockingManager.DocumentSource == null || (!((IEnumerable<object>)this.MainDockingManager.DocumentSource).Any<object>() && !((IEnumerable<object>)this.MainDockingManager.DocumentSource).Any<object>()))
            {
                return;
            }

            foreach (var page in this.MainDockingManager.DocumentSource)
            {
                if (page.CurrentObject.GetType() == typeof(BkpoMapPage))
                {
                    var map = (BkpoMapPage)page.CurrentObject;

                    if (map.RootUIGroup.ObjectUIService.EditableObject.GetType() != pageInfo.PageType)
                    {
                        // This return leaves the whole method, not just this iteration, so the
                        // first map page editing a different type stops the scan and later map
                        // pages are not notified.
                        return;
                    }

                    map.OnOpenMap(pageInfo);
                }
            }
        }
    }
}
