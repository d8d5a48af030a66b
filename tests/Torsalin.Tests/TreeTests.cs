using System;
using System.Linq;
using Torsalin.Common.Collections.Tree;
using Xunit;

namespace Torsalin.Tests
{
    public class TreeTests
    {
        private class Node : TreeNode<Node>
        {
            public Node(Guid id, Guid? parentId) : base(id, parentId, null) { }
        }

        [Fact]
        public void ForestIsBuiltFromTheParentIdsAndSearchedDeep()
        {
            var root = new Node(Guid.NewGuid(), null);
            var child = new Node(Guid.NewGuid(), root.Id);
            var grandChild = new Node(Guid.NewGuid(), child.Id);
            var orphan = new Node(Guid.NewGuid(), Guid.NewGuid());

            var forest = TreeNodeLayer<Node>.BuildForest(new[] { grandChild, orphan, child, root });

            Assert.Same(root, forest.Single());
            Assert.Same(child, root.Child.Single());
            Assert.Same(root, child.Parent);
            Assert.Same(grandChild, forest[grandChild.Id]);
            Assert.Equal(3, forest.Flatten().Count());
            Assert.Null(forest.FindDeep(n => n == orphan));
            Assert.Same(grandChild, root.FindDeep(n => n.ParentId == child.Id));
        }
    }
}
