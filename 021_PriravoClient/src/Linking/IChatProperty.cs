namespace Priravo.Client.Linking
{
    /// <summary>
    /// Абоненты, с которыми открывается чат формы абонентов (AbonentWithChatForm)
    /// </summary>
    public interface IChatProperty
    {
        /// <summary> Номера абонентов чата; null - чат не открывается </summary>
        int[] GetAbonentsNumbers();

        void SetAbonentsNumbers(int[] abonentsNumbers);
    }

    public class ChatProperty : IChatProperty
    {
        private int[] abonentsNumbers;

        public int[] GetAbonentsNumbers()
        {
            return abonentsNumbers;
        }

        public void SetAbonentsNumbers(int[] abonentsNumbers)
        {
            this.abonentsNumbers = abonentsNumbers;
        }
    }
}
