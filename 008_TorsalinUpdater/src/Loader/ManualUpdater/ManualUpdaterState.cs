namespace Torsalin.Updater.Loader.ManualUpdater
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ManualUpdaterState", Namespace="http://schemas.datacontract.org/2004/07/Torsalin.Updater.Service.Model")]
    public enum ManualUpdaterState
    {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CheckUpdate,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CheckUpdateFinish,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        LoadUpdateStarted,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        LoadUpdate,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        LoadUpdateFinish,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error,
    }
}
