/*
 * Sends a text message to a chat identified by a numeric id.
 */
namespace Torsalin.Interfaces.Messenger.Telegram
{
    public interface ITelegramManager
    {
        void SendTextMessage(long chatId, string textMessage);
    }
}
