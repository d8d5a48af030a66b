using Torsalin.Common.Mail;

namespace Torsalin.Interfaces.Mail
{
    /// <summary>
    /// Delivery contract for a single TorsalinMail per call.
    /// </summary>
    public interface IMailer
    {
        /// <summary>
        /// No result is returned, so failures can only surface as exceptions from the
        /// implementation.
        /// </summary>
        void SendMessage(TorsalinMail torsalinMail);
    }
}
