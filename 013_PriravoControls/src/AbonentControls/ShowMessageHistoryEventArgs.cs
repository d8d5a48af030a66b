/*
 * Carries the start date chosen for showing message history.
 */
using System;

namespace Priravo.Controls.AbonentControls {
    public class ShowMessageHistoryEventArgs : EventArgs {
        public DateTime MessageForDate { get; set; }
	}
}
