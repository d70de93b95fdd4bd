namespace Tormero.Mapping
{
    using System;
    using System.Collections.Generic;

    using Tormero.Core;

    /// <summary>
    /// One node of the QuadTree. A node keeps the items that fit wholly inside its own extents but
    /// in none of its four quadrants; it splits into quadrants once it holds more than
    /// MaxObjectsPerNode items.
    /// </summary>
    /// <typeparam name="T">The type of elements the tree contains</typeparam>
    internal class QuadTreeNode<T>
        where T : IDrawable
    {
        /// <summary>A leaf holding more items than this splits into four quadrants.</summary>
        private const int MaxObjectsPerNode = 8;

        /// <summary>No split happens below this depth, so items sharing one spot cannot split forever.</summary>
        private const int MaxDepth = 16;

        private readonly List<QuadTreeObject<T>> objects = new List<QuadTreeObject<T>>();

        private QuadTreeNode<T> parent;

        private QuadTreeNode<T> topLeftChild;
        private QuadTreeNode<T> topRightChild;
        private QuadTreeNode<T> bottomLeftChild;
        private QuadTreeNode<T> bottomRightChild;

        public QuadTreeNode(IExtents rect)
            : this(null, rect)
        {
        }

        public QuadTreeNode(QuadTreeNode<T> parent, IExtents rect)
        {
            this.parent = parent;
            this.QuadExtents = rect;
        }

        public IExtents QuadExtents { get; private set; }

        // Setting a child also makes this node its parent, which matters when QuadTree.Add reuses
        // an old root as a quadrant of a new, larger root.
        public QuadTreeNode<T> TopLeftChild
        {
            get { return this.topLeftChild; }
            set { this.topLeftChild = this.Adopt(value); }
        }

        public QuadTreeNode<T> TopRightChild
        {
            get { return this.topRightChild; }
            set { this.topRightChild = this.Adopt(value); }
        }

        public QuadTreeNode<T> BottomLeftChild
        {
            get { return this.bottomLeftChild; }
            set { this.bottomLeftChild = this.Adopt(value); }
        }

        public QuadTreeNode<T> BottomRightChild
        {
            get { return this.bottomRightChild; }
            set { this.bottomRightChild = this.Adopt(value); }
        }

        /// <summary>
        /// Places the item in the deepest node under this one whose extents hold the item's
        /// extents. An item that fits no quadrant stays here, even when it lies outside this node.
        /// </summary>
        public void Insert(QuadTreeObject<T> item)
        {
            QuadTreeNode<T> child = this.ChildHolding(item.Data.Extents);
            if (child != null)
            {
                child.Insert(item);
                return;
            }

            this.objects.Add(item);
            item.Owner = this;

            if (!this.HasChildren && this.objects.Count > MaxObjectsPerNode && this.Depth() < MaxDepth)
            {
                this.Subdivide();
            }
        }

        /// <summary>
        /// Places an item again after its extents changed: it goes deeper under its node when it
        /// still fits there, otherwise it is taken out and inserted again from this node.
        /// </summary>
        public void Move(QuadTreeObject<T> item)
        {
            QuadTreeNode<T> owner = item.Owner;
            if (owner != null && owner != this && Holds(owner.QuadExtents, item.Data.Extents))
            {
                owner.objects.Remove(item);
                owner.Insert(item);
                return;
            }

            this.Delete(item, true);
            this.Insert(item);
        }

        /// <summary>
        /// Removes the item from the node that holds it. With clean, quadrants left without items
        /// are dropped from that node upwards.
        /// </summary>
        public void Delete(QuadTreeObject<T> item, bool clean)
        {
            QuadTreeNode<T> owner = item.Owner;
            if (owner == null)
            {
                return;
            }

            owner.objects.Remove(item);
            item.Owner = null;

            if (clean)
            {
                for (QuadTreeNode<T> node = owner; node != null; node = node.parent)
                {
                    if (node.HasChildren && node.ChildrenAreEmptyLeaves())
                    {
                        node.topLeftChild = node.topRightChild = node.bottomLeftChild = node.bottomRightChild = null;
                    }
                }
            }
        }

        /// <summary>Drops every item and quadrant; the node keeps its extents.</summary>
        public void Clear()
        {
            foreach (QuadTreeObject<T> item in this.objects)
            {
                item.Owner = null;
            }

            this.objects.Clear();
            foreach (QuadTreeNode<T> child in this.Children())
            {
                child.Clear();
            }

            this.topLeftChild = this.topRightChild = this.bottomLeftChild = this.bottomRightChild = null;
        }

        /// <summary>
        /// Yields the items that intersect rect. Quadrants that miss rect are skipped, since their
        /// items lie within them.
        /// </summary>
        public IEnumerable<T> GetObjects(IExtents rect)
        {
            foreach (QuadTreeObject<T> item in this.objects)
            {
                if (item.Data.Intersects(rect))
                {
                    yield return item.Data;
                }
            }

            foreach (QuadTreeNode<T> child in this.Children())
            {
                if (child.QuadExtents.Intersects(rect))
                {
                    foreach (T data in child.GetObjects(rect))
                    {
                        yield return data;
                    }
                }
            }
        }

        public IEnumerable<T> GetAllObjects()
        {
            foreach (QuadTreeObject<T> item in this.objects)
            {
                yield return item.Data;
            }

            foreach (QuadTreeNode<T> child in this.Children())
            {
                foreach (T data in child.GetAllObjects())
                {
                    yield return data;
                }
            }
        }

        private bool HasChildren
        {
            get { return this.topLeftChild != null || this.topRightChild != null || this.bottomLeftChild != null || this.bottomRightChild != null; }
        }

        private QuadTreeNode<T> Adopt(QuadTreeNode<T> child)
        {
            if (child != null)
            {
                child.parent = this;
            }

            return child;
        }

        private IEnumerable<QuadTreeNode<T>> Children()
        {
            foreach (QuadTreeNode<T> child in new[] { this.topLeftChild, this.topRightChild, this.bottomLeftChild, this.bottomRightChild })
            {
                if (child != null)
                {
                    yield return child;
                }
            }
        }

        private QuadTreeNode<T> ChildHolding(IExtents extents)
        {
            foreach (QuadTreeNode<T> child in this.Children())
            {
                if (Holds(child.QuadExtents, extents))
                {
                    return child;
                }
            }

            return null;
        }

        private bool ChildrenAreEmptyLeaves()
        {
            foreach (QuadTreeNode<T> child in this.Children())
            {
                if (child.objects.Count > 0 || child.HasChildren)
                {
                    return false;
                }
            }

            return true;
        }

        private int Depth()
        {
            int depth = 0;
            for (QuadTreeNode<T> node = this.parent; node != null; node = node.parent)
            {
                depth++;
            }

            return depth;
        }

        /// <summary>Splits this leaf into four equal quadrants and moves down the items that fit one.</summary>
        private void Subdivide()
        {
            IExtents q = this.QuadExtents;
            double? midX = (q.Left + q.Right) / 2.0;
            double? midY = (q.Top + q.Bottom) / 2.0;

            this.TopLeftChild = new QuadTreeNode<T>(this, new Extents { Top = q.Top, Left = q.Left, Bottom = midY, Right = midX });
            this.TopRightChild = new QuadTreeNode<T>(this, new Extents { Top = q.Top, Left = midX, Bottom = midY, Right = q.Right });
            this.BottomLeftChild = new QuadTreeNode<T>(this, new Extents { Top = midY, Left = q.Left, Bottom = q.Bottom, Right = midX });
            this.BottomRightChild = new QuadTreeNode<T>(this, new Extents { Top = midY, Left = midX, Bottom = q.Bottom, Right = q.Right });

            List<QuadTreeObject<T>> held = new List<QuadTreeObject<T>>(this.objects);
            this.objects.Clear();
            foreach (QuadTreeObject<T> item in held)
            {
                this.Insert(item);
            }
        }

        /// <summary>True when outer wholly contains inner, edges included.</summary>
        private static bool Holds(IExtents outer, IExtents inner)
        {
            return outer.Left <= inner.Left && inner.Right <= outer.Right
                && outer.Bottom <= inner.Bottom && inner.Top <= outer.Top;
        }
    }
}
