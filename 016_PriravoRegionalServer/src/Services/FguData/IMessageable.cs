/*
 * Declares an internal contract for any object that carries a readable and writable text message.
 */
namespace Priravo.Regional.Server.Services.FguData
{
    internal interface IMessageable
    {
        string Message { get; set; }
    }
}
