/*
 * Holds one level of a tree of nodes, each with a Guid Id, ParentId, Parent and Child layer, and
 * builds, searches, walks and rebuilds the subtree below that level. BuildForest and Build turn a
 * flat list into nested layers by matching each node's ParentId against the layer owner's Id,
 * recursing into a fresh child layer per node. Flatten collects the subtree into a Guid-keyed
 * dictionary cached per layer, which backs lookup by Id, FindDeep, RemoveDeep and
 * FilterAndSortDeep. The IList members act on this level only and set Parent on nodes they insert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Collections.Tree {

   public class TreeNodeLayer<T> : IList<T>
      where T : TreeNode<T> {
      /// <summary>
      /// Node this layer hangs under; null for a root layer, which makes ParentId null.
      /// </summary>
      private T parent;

      private readonly List<T> nodesList;

      /// <summary>
      /// Cache of the whole subtree keyed by Id, rebuilt by Flatten and used only while
      /// flattenForestCached is true.
      /// </summary>
      private Dictionary<Guid, T> flattenForestDictionary;
      /// <summary>
      /// Only Flatten sets this, and only ClearFlattenCache and FilterAndSortDeep reset it. Add,
      /// Remove, RemoveAll and the other edits leave it as is, so a cached Flatten keeps returning
      /// the old node set until the cache is cleared.
      /// </summary>
      private bool flattenForestCached;

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public TreeNodeLayer(T parentNode = null)
      {
         nodesList = new List<T>();
         ParentNode = parentNode;
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public TreeNodeLayer(IEnumerable<T> items, T parentNode = null)
         : this(parentNode)
      {
         AddRange(items);
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static TreeNodeLayer<T> BuildForest(IEnumerable<T> nodes, T parentNode = null)
      {
         var forest = new TreeNodeLayer<T>(parentNode);

         // Build scans its argument once per layer, so the input is copied into a list that can be
         // enumerated many times.
         forest.Build(new List<T>(nodes));

         return forest;
      }

      // -------------------------------------------------- ---------------- --
      public T ParentNode
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return parent;
         }
         [MethodImpl(MethodImplOptions.NoInlining)]
         private set
         {
            parent = value;
         }
      }

      // -------------------------------------------------- ---------------- --
      /// <summary>
      /// The node this layer hangs under (its ParentNode).
      /// </summary>
      public T Owner
      {
         get { return ParentNode; }
         // Unlike ParentNode, this setter is public. It changes the owner used by later Add and
         // Build calls but does not re-parent nodes already in the layer.
         set { ParentNode = value; }
      }

      // -------------------------------------------------- ---------------- --
      public Guid? ParentId
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return parent == null ? (Guid?)null : parent.Id;
         }
      }

      // -------------------------------------------------- ---------------- --
      public T this[Guid id]
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            // Goes through Flatten, so a stale cache can miss nodes added since the last rebuild.
            // Returns null when no node has the Id.
            return FindDeep(n => n.Id == id);
         }
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public virtual void Build(IList<T> nodes)
      {
         // Every node whose ParentId equals this layer's owner Id is added in input order and gets
         // a new child layer, built from the same full list. Example: with A (no parent), B
         // (parent A) and C (no parent), the root takes A and C and A's layer takes B. Nodes whose
         // ParentId matches no layer are left out.
         var parentId = ParentId;

         foreach (var node in nodes)
         {
            if (node.ParentId != parentId)
            {
               continue;
            }

            // The child layer is owned by node, so its ParentId is node.Id.
            var child = new TreeNodeLayer<T>(node);

            Add(node);
            child.Build(nodes);
            // Assigned after the child is built, replacing any earlier Child of the node.
            node.Child = child;
         }
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public virtual void FilterAndSortDeep(Comparison<T> nodesComparison, Func<T, bool> nodesFilter)
      {
         // Filtering before the rebuild drops whole subtrees, not just rejected nodes. A kept
         // child of a removed node has a ParentId that no rebuilt layer matches.
         var nodes = Flatten().Where(nodesFilter).ToList();

         // Build keeps input order, so sorting the flat list sorts every level. List.Sort is not
         // stable, so nodes the comparison ranks equal may swap.
         nodes.Sort(nodesComparison);

         var forest = TreeNodeLayer<T>.BuildForest(nodes, parent);

         // The forest's top nodes replace this layer's contents, and AddRange sets their Parent to
         // this layer's owner again. The cache is cleared because the node set has changed.
         Clear();
         AddRange(forest);
         ClearFlattenCache();
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public virtual T FindDeep(Predicate<T> match)
      {
         // With several matches, the one returned follows the dictionary's enumeration order, not
         // tree order.
         return Flatten().FirstOrDefault(n => match(n));
      }

      // ----------------------------------------------------------------------
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool RemoveDeep(T node)
      {
         // This level is tried first. Otherwise the node's holder is found among the flattened
         // nodes by searching each node's Child layer.
         if (Remove(node))
         {
            return true;
         }

         var owner = Flatten().FirstOrDefault(n => n.Child.Contains(node));

         // False when no reached layer holds the node. The flatten cache is not touched, so the
         // removed node still appears in it.
         return owner != null && owner.Child.Remove(node);
      }

      // ----------------------------------------------------------------------
      [MethodImpl(MethodImplOptions.NoInlining)]
      public int RemoveAll(Predicate<T> predicate)
      {
         // Acts on this level only: there is no recursion, and Parent is not reset on removed
         // nodes.
         return nodesList.RemoveAll(predicate);
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public virtual IEnumerable<T> Flatten(bool fromCache = true, bool cache = true)
      {
         if (fromCache && flattenForestCached)
         {
            return flattenForestDictionary.Values;
         }

         // Each child layer flattens and caches its own subtree with the same flags, then this
         // layer's nodes are added. Example: a layer holding A, whose child holds B and C, yields
         // B, C and A. Every node needs a non-null Child, and a repeated Id throws
         // ArgumentException.
         flattenForestDictionary = this.SelectMany(x => x.Child.Flatten(fromCache, cache)).ToDictionary(x => x.Id);

         foreach (var node in this)
         {
            flattenForestDictionary.Add(node.Id, node);
         }

         // Passing cache false still replaces the dictionary but marks it uncached, so the next
         // call rebuilds.
         flattenForestCached = cache;

         return flattenForestDictionary.Values;
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void ClearFlattenCache()
      {
         // Only this layer's flag is reset. Child layers keep their caches, and a rebuild with
         // fromCache true reuses them.
         flattenForestCached = false;
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void BypassDeep(Action<T> action)
      {
         // Depth-first pre-order: each node is handled before its subtree, then its next sibling.
         foreach (var node in this)
         {
            action(node);

            node.Child.BypassDeep(action);
         }
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool BypassBack(Func<T, bool> doAndStop, Predicate<T> match)
      {
         // Walks matching nodes depth-first, skipping non-matching ones with their subtrees.
         // doAndStop runs first; a true result, or a child walk that stopped, makes completed
         // false and ends the scan. Example: in layer [A, B], if doAndStop is true on A's child
         // A1, it visits A then A1, never reaches B, and returns false.
         var completed = true;

         this.Where(x => match(x))
             .FirstOrDefault(x => !(completed = !doAndStop(x) && x.Child.BypassBack(doAndStop, match)));

         return completed;
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool BypassBack(Action<T> action, Predicate<T> match)
      {
         // The action never asks to stop, so this overload walks every matching branch and returns
         // true.
         return BypassBack(n => { action(n); return false; }, match);
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void AddRange(IEnumerable<T> items)
      {
         // A null sequence adds nothing instead of throwing.
         if (items == null)
         {
            return;
         }

         foreach (var node in items)
         {
            // ParentNode returns the parent field, so this matches Add.
            node.Parent = ParentNode;
            nodesList.Add(node);
         }
      }

      #region ICollection members

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Add(T item)
      {
         // Add, Insert and the indexer setter set Parent on incoming nodes; Remove, RemoveAt and
         // Clear leave Parent on nodes they take out.
         item.Parent = parent;
         nodesList.Add(item);
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Clear()
      {
         nodesList.Clear();
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool Contains(T item)
      {
         return nodesList.Contains(item);
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void CopyTo(T[] array, int arrayIndex)
      {
         nodesList.CopyTo(array, arrayIndex);
      }

      // ----------------------------------------------------------------------
      [MethodImpl(MethodImplOptions.NoInlining)]
      public bool Remove(T item)
      {
         return nodesList.Remove(item);
      }

      // -------------------------------------------------- ---------------- --
      public int Count
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return nodesList.Count;
         }
      }

      // -------------------------------------------------- ---------------- --
      public bool IsReadOnly
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return false;
         }
      }

      #endregion

      #region IList members

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public int IndexOf(T item)
      {
         return nodesList.IndexOf(item);
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void Insert(int index, T item)
      {
         item.Parent = parent;
         nodesList.Insert(index, item);
      }

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void RemoveAt(int index)
      {
         nodesList.RemoveAt(index);
      }

      // -------------------------------------------------- ---------------- --
      public T this[int index]
      {
         [MethodImpl(MethodImplOptions.NoInlining)]
         get
         {
            return nodesList[index];
         }
         [MethodImpl(MethodImplOptions.NoInlining)]
         set
         {
            // The replaced node keeps its old Parent.
            nodesList[index] = value;
            value.Parent = parent;
         }
      }

      #endregion

      // -------------------------------------------------- ---------------- --
      [MethodImpl(MethodImplOptions.NoInlining)]
      public IEnumerator<T> GetEnumerator()
      {
         return nodesList.GetEnumerator();
      }

      // ----------------------------------------------------------------------
      [MethodImpl(MethodImplOptions.NoInlining)]
      IEnumerator IEnumerable.GetEnumerator()
      {
         // Forwards to the list enumerator, so generic and non-generic enumeration see the same
         // order.
         return GetEnumerator();
      }
   }

}
