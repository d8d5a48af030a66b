using System;
using Priravo.Common.Linking.Model;
using Priravo.Server.Linking.Model;
namespace Priravo.Server.Linking.Interfaces
{
    /// <summary>
    /// Интерфейс управления разбивкой сообщений на пакеты по размеру и восстановлению их на приемном конце
    /// </summary>
    public interface ISplitterManager
    {
        /// <summary>
        /// Регистрирует входящей сообщение, возвращает сообщения  которые надо обработать или NULL если еще не сложились все 
        /// </summary>
        TorsalinRawMessage[] RegisterSplitted(TorsalinRawMessage msg, Object[] datas);

        /// <summary>
        /// Обработать элементы с восстановленными данными 
        /// </summary>
        TorsalinRawMessage GetAnswerMessageForSplitted(TorsalinRawMessage originalPart, TorsalinRawMessage msgWithTicket);  
    }
}
