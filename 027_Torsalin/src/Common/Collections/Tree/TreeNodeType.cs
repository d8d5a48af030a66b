/*
 * A node type marker with two shared instances, Group and Leaf, that tells group nodes from
 * leaves.
 */
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Collections.Tree {

   public class TreeNodeType : ITreeNodeType {
      protected readonly string Type;

      public static readonly TreeNodeType Group = new TreeNodeType("");
      public static readonly TreeNodeType Leaf = new TreeNodeType("");

      [MethodImpl(MethodImplOptions.NoInlining)]
      protected TreeNodeType(string type)
      {
         Type = type;
      }

      public virtual bool IsGroup
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            // object.Equals, with no override here, compares references, so only the Group
            // instance reports true; the Type text does not decide it.
            return Equals(this, Group);
         }
      }
   }

}
