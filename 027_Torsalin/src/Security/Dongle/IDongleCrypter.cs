using System.Xml.Linq;

namespace Torsalin.Security.Dongle
{
    ///<summary>
    ///</summary>
    public interface IDongleCrypter
    {
        ///<summary>
        ///</summary>
        ///<param name="element"></param>
        ///<returns></returns>
        ///<exception cref="System.Exception"></exception>
        byte[] Encrypt(XElement element);
        ///<summary>
        ///</summary>
        ///<param name="element"></param>
        ///<returns></returns>
        ///<exception cref="System.Exception"></exception>
        byte[] Encrypt(string element);

        ///<summary>
        ///</summary>
        ///<param name="data"></param>
        ///<returns></returns>
        ///<exception cref="System.Exception"></exception>
        XElement Decrypt(byte[] data);

        ///<summary>
        ///</summary>
        ///<param name="data"></param>
        ///<returns></returns>
        ///<exception cref="System.Exception"></exception>
        string DecryptString(byte[] data);

    }
}
