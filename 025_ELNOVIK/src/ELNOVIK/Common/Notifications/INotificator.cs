/*
 * Contract for showing user notifications: error, message and warning texts, single or multiple
 * data-annotation validation results, and clearing what is shown.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ELNOVIK.Common.Notifications
{
    public interface INotificator
    {
        void ShowError(string message);

        void ShowMessage(string message);

        void ShowWarning(string message);

        void Clear();

        void Show(ValidationResult notification);

        void Show(IEnumerable<ValidationResult> notifications);
    }
}
