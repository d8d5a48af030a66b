/*
 * Contract for sending a message with sender name, email, phone and theme.
 */
namespace Torsalin.Server.Services.Mail {
    public interface IMailManager {
        void Send(string name, string email, string phone, string theme, string message);
    }
}
