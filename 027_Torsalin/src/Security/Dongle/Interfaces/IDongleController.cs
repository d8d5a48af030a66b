using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Linq;
using Data.Dongle.Model;

namespace Torsalin.Security.Dongle.Interfaces
{
    ///<summary>
    ///</summary>
    public interface IDongleController
    {
        ///<summary>
        ///</summary>
        ///<param name="DongleRemovedDelegate"></param>
        void StartWatchDongle(System.Delegate DongleRemovedDelegate);

        ///<summary>
        ///</summary>
        ///<returns></returns>
        bool CheckDongle();

        ///<summary>
        ///</summary>
        XElement CurrentDongleData { get; set; }

        ///<summary>
        ///</summary>
        ///<param name="data"></param>
        void WriteDataToDongle(XElement data);

        ///<summary>
        ///</summary>
        XElement ReadDataFromDongle();

        ///<summary>
        ///</summary>
        ///<param name="Data"></param>
        void WriteDongleToDB(DongleData Data);

        ///<summary>
        ///</summary>
        ///<param name="id"></param>
        DongleData GetDongleDataFromDB(string id);

        ///<summary>
        ///</summary>
        IList<DongleData> GetDongleDataListFromDb();

        ///<summary>
        ///</summary>
        ///<param name="id"></param>
        void RemoveDongleFromDb(string id);

    }
}
