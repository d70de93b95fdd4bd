    namespace Tormero.Mapping
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Tormero.Core;

    /// <summary>Item wrapper class for use with the QuadTree</summary>
    /// <typeparam name="T">Type of the item you wish to contain</typeparam>
    class QuadTreeObject<T>
        where T : IDrawable
    {
        public QuadTreeObject(T data)
        {
            this.Data = data;
        }

        public T Data { get; private set; }
        /// <summary>
        /// The node that currently holds this item, kept so the item can be moved or deleted
        /// without searching the tree.
        /// </summary>
        internal QuadTreeNode<T> Owner { get; set; }
    }

    /// <summary>Quad tree collection for managing search trees</summary>
    /// <typeparam name="T">The type of elements the collection contains</typeparam>
    public class QuadTree<T> : ICollection<T>
        where T : IDrawable
    {
        /// <summary>
        /// Maps each item to its wrapper, which lets Contains, Count and enumeration skip the tree
        /// walk. Items must therefore be unique keys, and adding the same item twice throws.
        /// </summary>
        private readonly Dictionary<T, QuadTreeObject<T>> wrappedDictionary = new Dictionary<T, QuadTreeObject<T>>();

        private QuadTreeNode<T> quadTreeRoot;

        public QuadTree(IExtents rect)
        {
            this.quadTreeRoot = new QuadTreeNode<T>(rect);
        }

        public void Reset(IExtents rect)
        {
            this.Clear();
            this.quadTreeRoot = new QuadTreeNode<T>(rect);
        }

        public IExtents RootExtents
        {
            get { return this.quadTreeRoot.QuadExtents; }
        }

        /// <summary>
        /// Walks the tree lazily, so the tree must not be changed while the result is still being
        /// enumerated.
        /// </summary>
        public IEnumerable<T> GetObjects(IExtents rect)
        {
            foreach (var obj in this.quadTreeRoot.GetObjects(rect))
            {
                yield return obj;
            }
        }

        public IEnumerable<T> GetAllObjects()
        {
            foreach (var obj in this.quadTreeRoot.GetAllObjects())
            {
                yield return obj;
            }
        }

        /// <summary>
        /// Call after an item's extents have changed so the item can be placed again under the
        /// right node. Items that were never added are ignored and false is returned.
        /// </summary>
        public bool Move(T item)
        {
            if (this.Contains(item))
            {
                this.quadTreeRoot.Move(this.wrappedDictionary[item]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Items with incomplete extents are skipped silently, which leaves them outside both the
        /// tree and Count.
        /// </summary>
        public void Add(T item)
        {
            if (!item.Extents.IsValid)
            {
                return;
            }

            QuadTreeObject<T> wrapped = new QuadTreeObject<T>(item);
            // The item is registered before the root grows, so a duplicate throws here before the
            // tree is changed.
            this.wrappedDictionary.Add(item, wrapped);

            // When the item lies outside the root, the root is doubled in each direction toward
            // it, with the old root kept as one quadrant of the new one. The loop repeats until
            // the item meets the root, so a far-away item can take several doublings.
            while (!item.Extents.Intersects(this.quadTreeRoot.QuadExtents))
            {
                // out of bounds, need to expand
                bool growUp = true;

                // Growth goes down only when the item lies wholly below the root. Otherwise it
                // goes up, including for items that are level with the root but beside it.
                if (item.Extents.Top < this.quadTreeRoot.QuadExtents.Bottom)
                {
                    growUp = false;
                }

                bool growRight = true;
                // Despite its name, growRight being true extends Left, and growth goes toward
                // larger X only when the item lies wholly to the right.
                if (item.Extents.Left > this.quadTreeRoot.QuadExtents.Right)
                {
                    growRight = false;
                }

                // generate the child quadrant ad where and how the old is going to be moved
                //
                // +---+---+
                // | A | B |
                // +---+---+
                // | C | D |
                // +---+---+
                Extents extQuad = new Extents()
                {
                    Top = this.quadTreeRoot.QuadExtents.Top,
                    Left = this.quadTreeRoot.QuadExtents.Left,
                    Bottom = this.quadTreeRoot.QuadExtents.Bottom,
                    Right = this.quadTreeRoot.QuadExtents.Right
                };

                // Each doubling changes only one vertical and one horizontal edge; a 10 by 10 root
                // with Top 10 becomes 20 by 20 with Top 20.
                if (growUp)
                {
                    extQuad.Top += extQuad.Height();
                }
                else
                {
                    extQuad.Bottom -= extQuad.Height();
                }

                if (growRight)
                {
                    extQuad.Left -= extQuad.Width();
                }
                else
                {
                    extQuad.Right += extQuad.Width();
                }

                // Child extents must be computed from the old root before quadTreeRoot is
                // replaced, because they are derived from its sides.
                QuadTreeNode<T> newRoot = new QuadTreeNode<T>(extQuad);

                QuadTreeNode<T> topLeftChild;
                QuadTreeNode<T> topRightChild;
                QuadTreeNode<T> bottomLeftChild;
                QuadTreeNode<T> bottomRightChild;

                if (growUp && growRight)
                {
                    // move the old top to the new root and create two new childs for it
                    //
                    // +---+---+---+
                    // | A | B |   | 
                    // +---+---+---+
                    // | C | D | E |
                    // +---+---+---+
                    //     | F | G |
                    //     +---+---+
                    topLeftChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Top + this.quadTreeRoot.QuadExtents.Height(), Left = this.quadTreeRoot.QuadExtents.Left - this.quadTreeRoot.QuadExtents.Width(), Bottom = this.quadTreeRoot.QuadExtents.Top, Right = this.quadTreeRoot.QuadExtents.Left });
                    topRightChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Top + this.quadTreeRoot.QuadExtents.Height(), Left = this.quadTreeRoot.QuadExtents.Left, Bottom = this.quadTreeRoot.QuadExtents.Top, Right = this.quadTreeRoot.QuadExtents.Right });
                    bottomLeftChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Top, Left = this.quadTreeRoot.QuadExtents.Left - this.quadTreeRoot.QuadExtents.Width(), Bottom = this.quadTreeRoot.QuadExtents.Bottom, Right = this.quadTreeRoot.QuadExtents.Left });
                    bottomRightChild = this.quadTreeRoot;
                }
                else if (!growUp && growRight)
                {
                    // Move the old top right to the new root and insert the new bonding rectangles
                    //
                    // +---+---+
                    // |   |   |
                    // + E +---+
                    // |   | A |
                    // +---+---+
                    // | F | B |
                    // +---+---+
                    topLeftChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Top, Left = this.quadTreeRoot.QuadExtents.Left - this.quadTreeRoot.QuadExtents.Width(), Bottom = this.quadTreeRoot.QuadExtents.Bottom, Right = this.quadTreeRoot.QuadExtents.Left });
                    topRightChild = this.quadTreeRoot;
                    bottomLeftChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Bottom, Left = this.quadTreeRoot.QuadExtents.Left - this.quadTreeRoot.QuadExtents.Width(), Bottom = this.quadTreeRoot.QuadExtents.Bottom - this.quadTreeRoot.QuadExtents.Height(), Right = this.quadTreeRoot.QuadExtents.Left });
                    bottomRightChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Bottom, Left = this.quadTreeRoot.QuadExtents.Left, Bottom = this.quadTreeRoot.QuadExtents.Bottom - this.quadTreeRoot.QuadExtents.Height(), Right = this.quadTreeRoot.QuadExtents.Right });
                }
                else if (growUp && !growRight)
                {
                    // Move the old bottom left to a new root and insert the new bounding rectangles.
                    topLeftChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Top + this.quadTreeRoot.QuadExtents.Height(), Left = this.quadTreeRoot.QuadExtents.Left, Bottom = this.quadTreeRoot.QuadExtents.Top, Right = this.quadTreeRoot.QuadExtents.Right });
                    topRightChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Top + this.quadTreeRoot.QuadExtents.Height(), Left = this.quadTreeRoot.QuadExtents.Right, Bottom = this.quadTreeRoot.QuadExtents.Top, Right = this.quadTreeRoot.QuadExtents.Right + this.quadTreeRoot.QuadExtents.Width() });
                    bottomLeftChild = this.quadTreeRoot;
                    bottomRightChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Top, Left = this.quadTreeRoot.QuadExtents.Right, Bottom = this.quadTreeRoot.QuadExtents.Bottom, Right = this.quadTreeRoot.QuadExtents.Right + this.quadTreeRoot.QuadExtents.Width() });
                }
                else
                {
                    // move the old top left to the new root and create the new bounding rectangles for it
                    topLeftChild = this.quadTreeRoot;
                    topRightChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Top, Left = this.quadTreeRoot.QuadExtents.Right, Bottom = this.quadTreeRoot.QuadExtents.Bottom, Right = this.quadTreeRoot.QuadExtents.Right + this.quadTreeRoot.QuadExtents.Width() });
                    bottomLeftChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Bottom, Left = this.quadTreeRoot.QuadExtents.Left, Bottom = this.quadTreeRoot.QuadExtents.Bottom - this.quadTreeRoot.QuadExtents.Height(), Right = this.quadTreeRoot.QuadExtents.Right });
                    bottomRightChild = new QuadTreeNode<T>(newRoot, new Extents { Top = this.quadTreeRoot.QuadExtents.Bottom, Left = this.quadTreeRoot.QuadExtents.Right, Bottom = this.quadTreeRoot.QuadExtents.Bottom - this.quadTreeRoot.QuadExtents.Height(), Right = this.quadTreeRoot.QuadExtents.Right + this.quadTreeRoot.QuadExtents.Width() });
                }

                // The old root is reused unchanged as one child, so its items and Owner links stay
                // valid without being inserted again.
                newRoot.TopLeftChild = topLeftChild;
                newRoot.TopRightChild = topRightChild;
                newRoot.BottomLeftChild = bottomLeftChild;
                newRoot.BottomRightChild = bottomRightChild;

                this.quadTreeRoot = newRoot;
            }

            // empty space is moved so we enough space for our new node and can now add it.
            // we finally have what we need: We know where we need our node and a place to put it.
            this.quadTreeRoot.Insert(wrapped);
        }

        /// <summary>
        /// The root's extents are kept, so the tree does not shrink after Clear; Reset is needed to
        /// start over from new bounds.
        /// </summary>
        public void Clear()
        {
            this.wrappedDictionary.Clear();
            this.quadTreeRoot.Clear();
        }

        public bool Contains(T item)
        {
            return this.wrappedDictionary.ContainsKey(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            this.wrappedDictionary.Keys.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return this.wrappedDictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            if (this.Contains(item))
            {
                // The tree is updated before the dictionary, so the wrapper is still available
                // when the owning node removes it.
                this.quadTreeRoot.Delete(this.wrappedDictionary[item], true);
                this.wrappedDictionary.Remove(item);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Enumerates in dictionary order rather than spatial order, and the collection must not
        /// change during enumeration.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this.wrappedDictionary.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
