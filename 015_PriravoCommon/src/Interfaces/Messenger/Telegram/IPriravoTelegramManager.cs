/*
 * Declares one operation that sends a plain text message; the implementer decides how it is
 * delivered.
 */
namespace Priravo.Common.Interfaces.Messenger.Telegram
{
	public interface IPriravoTelegramManager
	{
		void SendTextMessage(string textMessage);
	}
}
