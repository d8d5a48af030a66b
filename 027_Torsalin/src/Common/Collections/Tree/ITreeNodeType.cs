namespace Torsalin.Common.Collections.Tree
{
    /// <summary>
    /// Marks whether a tree node is a group that can hold other nodes.
    /// </summary>
    public interface ITreeNodeType
    {
        bool IsGroup { get; }
    }
}
