/*
 * Carries a client's user, machine and client names and a byte array; each property reads and
 * writes a private field that starts null, with no checks, so any of them may be null.
 */
namespace Torsalin.Common.Logging
{
  public class ClientInfo
  {
    //***************************************************************************

    public string UserName                                     //|ClientInfo.UserName|//
    {
      get { return userName; }
      set { userName = value; }
    }
    private string userName = null;


    public string MachineName                                     //|ClientInfo.MachineName|//
    {
      get { return machineName; }
      set { machineName = value; }
    }
    private string machineName = null;


    public string ClientName                                     //|ClientInfo.ClientName|//
    {
      get { return clientName; }
      set { clientName = value; }
    }
    private string clientName = null;


    /// <summary>
    /// The same array instance is kept and handed back, so later edits by any holder show through.
    /// </summary>
    public byte[] DongleData                                     //|ClientInfo.DongleData|//
    {
      get { return dongleData; }
      set { dongleData = value; }
    }
    private byte[] dongleData = null;

    //***************************************************************************
  }
}
