using System.Drawing;
using Torsalin.UI.Notification.Model;

namespace Torsalin.UI.Notification.Util
{
    /// <summary>
    /// Положение и границы панели задач (читаются заново при каждом вызове).
    /// </summary>
    public static class TaskbarUtilityClass
    {
        public static Rectangle GetTaskbarPosition()
        {
            return new Taskbar().Bounds;
        }

        public static TaskbarPosition GetPosition()
        {
            return new Taskbar().Position;
        }
    }
}
