/*
 * Builds the shared client-authentication base for the management authentication service by
 * handing it the WCF proxy type and an endpoint address derived from a service root.
 */
namespace Torsalin.Server.Management.Client
{
   public  class ManagementAuthentication : Torsalin.Common.Querying.ClientAuthentication
    {
       public ManagementAuthentication(string wcfRoot)
           : base(

           typeof(ManagementAuthenticationReference.WcfAuthenticationClient),
           Common.Querying.CCHelper.CombineUri(wcfRoot, "/WcfAuthenticationManagement"))
       {
       }

       /// <summary>
       /// The address is plain concatenation with no separator added, so root "a" with path "/b"
       /// gives "a/b".
       /// </summary>
       public ManagementAuthentication(string wcfRoot, string authServicePath)
           : base(

           typeof(ManagementAuthenticationReference.WcfAuthenticationClient),
           wcfRoot + authServicePath)
       {
       }
    }
}
