using System;
using System.Collections.Generic;

namespace Torsalin.Common.Collections.Tree
{
    /// <summary>
    /// Self-referencing generic so that children and parent are typed as the derived node class.
    /// </summary>
    public class TreeNode<T> where T : TreeNode<T>
    {
            public readonly TreeNodeLayer<T> Children;
            public Guid Id { get; private set; }
            public Guid? ParentId { get; private set; }
            public T ParentNode { get; private set; }
            public ITreeNodeType Type { get; private set; }

            private TreeNodeLayer<T> child;

            /// <summary>
            /// The layer of child nodes; Children until a layer builds and sets another one.
            /// </summary>
            public TreeNodeLayer<T> Child
            {
                get { return child ?? Children; }
                set { child = value; }
            }

            /// <summary>
            /// Parent node (ParentNode), set by the layer the node is added to.
            /// </summary>
            public T Parent
            {
                get { return ParentNode; }
                set { ParentNode = value; }
            }

            public TreeNode(Guid id, Guid? parentId, ITreeNodeType type)
            {
                Id = id;
                ParentId = parentId;
                Children = new TreeNodeLayer<T>();
                // Registers this node as owner of its child layer; the cast requires T to be the
                // concrete type of this instance.
                Children.Owner = (T)this;
                Type = type;
            }

            /// <summary>
            /// Unlike the first constructor, this one never sets Children.Owner, so the layer built
            /// from the given children has no owner.
            /// </summary>
            public TreeNode(Guid id, Guid? parentId, ITreeNodeType type, IEnumerable<T> children)
            {
                Id = id;
                ParentId = parentId;
                var list = new TreeNodeLayer<T>();
                list.AddRange(children);
                Children = list;
                Type = type;
            }

            /// <summary>
            /// Copies identity and type from another node but gives the copy its own empty child
            /// layer.
            /// </summary>
            public TreeNode(T node) : this(node.Id, node.ParentId, node.Type) { }

            /// <summary>
            /// Copies identity and type and adopts the given children, with the same missing owner
            /// as the four-argument constructor.
            /// </summary>
            public TreeNode(T node, IEnumerable<T> children) : this(node.Id, node.ParentId, node.Type, children) { }

            public T this[Guid id]
            {
                get { return Child[id]; }
            }

            /// <summary>
            /// Строит дерево
            /// </summary>
            /// <param name="nodes">Список узлов</param>
            public virtual void Build(IList<T> nodes, T parent = null)
            { 
                var layer = new TreeNodeLayer<T>((T)this);
                layer.Build(nodes);
                Child = layer;
            }

            public virtual bool FilterAndSortDeep(Comparison<T> nodesComparison, Func<T, bool> nodesFilter) { Child.FilterAndSortDeep(nodesComparison, nodesFilter); return true; }

            /// <summary>
            /// Поиск в глубину по дереву, от корня
            /// </summary>
            /// <param name="match">Назначение</param>
            /// <returns>Найденный элемент или null</returns>
            public virtual T FindDeep(Predicate<T> match) { return Child.FindDeep(match); }

            /// <summary>
            /// Плоский список узлов в глубину от root
            /// </summary>
            public virtual IEnumerable<T> Flatten(bool fromCache = true, bool cache = true) { return Child.Flatten(fromCache, cache); }

            /// <summary>
            /// Выполняет действие "action" для нод в дереве при помощи обхода в глубь дерева. Действие выполняется для дерева полностью, 
            /// независимо от результатов действия
            /// </summary>
            /// <param name="action">Действие</param>
            public void BypassDeep(Action<T> action) { Child.BypassDeep(action); }

            /// <summary>
            /// Выполняет действие "action" для нод в дереве при помощи обхода в глубь дерева. Действие выполняется пока лямбда, переданная
            /// в action возвращает false и !match(n)
            /// </summary>
            /// <param name="doAndStop">Действие</param>
            /// <param name="match">Назначение</param>
            public bool BypassBack(Func<T, bool> doAndStop, Predicate<T> match = null) { return Child.BypassBack(doAndStop, match ?? (n => true)); }

            /// <summary>
            /// Выполняет действие "action" для нод в дереве при помощи обхода в глубь дерева. Действие выполняется пока лямбда, переданная
            /// в action !match(n)
            /// </summary>
            /// <param name="action">Действие</param>
            /// <param name="match">Назначение</param>
            public bool BypassBack(Action<T> action, Predicate<T> match = null) { return Child.BypassBack(action, match ?? (n => true)); }
    }
}
