/*
 * Marks types that expose a readable and writable cName string.
 */
namespace UpdateDb.Galretia.Model
{
    public interface IHaveCname
    {
        string cName { get; set; }
    }
}
