namespace Torsalin.Security.Dongle.Client
{
    ///<summary>
    ///</summary>
    public enum DongleType
    {
        ///<summary>
        /// УСБ-Флэш-ключ
        ///</summary>
        UsbFlash,

        ///<summary>
        ///файл
        ///</summary>
        File
    }
}
