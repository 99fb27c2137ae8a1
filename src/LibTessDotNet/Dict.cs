/*
 * Sorted circular doubly linked list with a sentinel head whose key is null. The caller's
 * LessOrEqual sets the order, and Min is the node after the head. Keys must not be null, since
 * null marks the sentinel.
 */
namespace LibTessDotNet {
    public class Dict<TValue> where TValue : class {
        public delegate bool LessOrEqual(TValue lhs, TValue rhs);

        private LessOrEqual _leq;

        private Node _head;

        public Dict(LessOrEqual leq) {
            _leq = leq;

            _head = new Node {_key = null};
            _head._prev = _head;
            _head._next = _head;
        }

        public Node Insert(TValue key) {
            return InsertBefore(_head, key);
        }

        /// <summary>
        /// Walks backward from node to the first key less than or equal to the new one, or to the
        /// head, and links the new node after it. Equal keys therefore land after existing ones.
        /// </summary>
        public Node InsertBefore(Node node, TValue key) {
            do {
                node = node._prev;
            } while (node._key != null && !_leq(node._key, key));

            var newNode = new Node {_key = key};
            newNode._next = node._next;
            node._next._prev = newNode;
            newNode._prev = node;
            node._next = newNode;

            return newNode;
        }

        /// <summary>
        /// Returns the first node whose key is at least key, or the head when none is.
        /// </summary>
        public Node Find(TValue key) {
            var node = _head;
            do {
                node = node._next;
            } while (node._key != null && !_leq(key, node._key));

            return node;
        }

        /// <summary>
        /// For an empty list this is the head itself, with a null Key.
        /// </summary>
        public Node Min() {
            return _head._next;
        }

        /// <summary>
        /// Unlinks node from its neighbours; the node's own links are left as they were.
        /// </summary>
        public void Remove(Node node) {
            node._next._prev = node._prev;
            node._prev._next = node._next;
        }

        public class Node {
            internal TValue _key;
            internal Node _prev;
            internal Node _next;

            public TValue Key { get { return _key; } }
            public Node Prev { get { return _prev; } }
            public Node Next { get { return _next; } }
        }
    }
}
