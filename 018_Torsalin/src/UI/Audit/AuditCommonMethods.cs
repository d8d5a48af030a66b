namespace Torsalin.UI.Audit
{
    /// <summary>
    /// Общие методы журналов аудита (AuditObject держит экземпляр; его разметка пока их не вызывает).
    /// </summary>
    public class AuditCommonMethods
    {
    }
}
