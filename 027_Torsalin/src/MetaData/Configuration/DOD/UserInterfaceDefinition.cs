namespace Torsalin.MetaData.Configuration.DOD
{
    /// <summary>
    /// The user-interface part of an object definition that ClientContext keeps per loaded object
    /// for its local validation.
    /// </summary>
    public class UserInterfaceDefinition
    {
    }
}
