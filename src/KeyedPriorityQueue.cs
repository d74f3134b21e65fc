/*
 * Keeps a binary min-heap in a list, with a map from each key to its node's index, so Remove by
 * key finds a node directly and then restores the heap from that spot. Every swap or move updates
 * the map along with the list. Equal priorities fall back on an enqueue counter, so the ordering
 * never ties. Enqueue, Dequeue and Remove each note the head before the change and raise the event
 * only if the head object after differs.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 带键的优先队列（最小堆）：按优先值从小到大出队，优先值相同的按入队先后出队；
/// 可按键删除任意元素。队首变化时发出 FirstElementChanged。
/// </summary>
public class KeyedPriorityQueue<TKey, TValue, TPriority> where TValue : class
{
    class Node
    {
        public TKey key;
        public TValue value;
        public TPriority priority;
        public ulong order;     //入队序号，优先值相同时先入先出
    }

    List<Node> heap = new List<Node>();
    /// <summary>
    /// Must match heap positions at all times, which Swap and RemoveAt keep in step.
    /// </summary>
    Dictionary<TKey, int> indexOf = new Dictionary<TKey, int>();    //键 → 在堆中的位置
    IComparer<TPriority> comparer = Comparer<TPriority>.Default;
    /// <summary>
    /// Grows with each Enqueue and is never reset, so a later entry always sorts after an earlier
    /// one of equal priority.
    /// </summary>
    ulong nextOrder;

    public event EventHandler<KeyedPriorityQueueHeadChangedEventArgs<TValue>> FirstElementChanged;

    public int Count
    {
        get { return heap.Count; }
    }

    public bool Contains(TKey key)
    {
        return indexOf.ContainsKey(key);
    }

    /// <summary>
    /// 入队；键已存在时抛出 ArgumentException
    /// </summary>
    public void Enqueue(TKey key, TValue value, TPriority priority)
    {
        if (indexOf.ContainsKey(key))
            throw new ArgumentException("key already in queue: " + key);
        // The head is captured before insertion so RaiseHeadChanged can tell whether the new node
        // took the front.
        TValue oldHead = Peek();
        Node node = new Node();
        node.key = key;
        node.value = value;
        node.priority = priority;
        node.order = nextOrder++;
        heap.Add(node);
        indexOf[key] = heap.Count - 1;
        SiftUp(heap.Count - 1);
        RaiseHeadChanged(oldHead);
    }

    /// <summary>
    /// 取出优先值最小的元素；队列为空时返回 null
    /// </summary>
    public TValue Dequeue()
    {
        if (heap.Count == 0)
            return null;
        TValue head = heap[0].value;
        RemoveAt(0);
        // The removed head is the old head, so the event fires unless the new head is that same
        // object, as when one value is stored under two keys.
        RaiseHeadChanged(head);
        return head;
    }

    /// <summary>
    /// 查看队首；队列为空时返回 null
    /// </summary>
    public TValue Peek()
    {
        return heap.Count > 0 ? heap[0].value : null;
    }

    /// <summary>
    /// 按键删除，返回被删除的元素；键不存在时返回 null
    /// </summary>
    public TValue Remove(TKey key)
    {
        int index;
        if (!indexOf.TryGetValue(key, out index))
            return null;
        TValue oldHead = Peek();
        TValue value = heap[index].value;
        RemoveAt(index);
        RaiseHeadChanged(oldHead);
        return value;
    }

    /// <summary>
    /// Fills the hole with the last node and drops the last slot. For example, in a heap of 5,
    /// removing index 1 moves node 4 to index 1 and shrinks the list to 4. Removing the last index
    /// skips the move.
    /// </summary>
    void RemoveAt(int index)
    {
        int last = heap.Count - 1;
        indexOf.Remove(heap[index].key);
        if (index != last)
        {
            heap[index] = heap[last];
            indexOf[heap[index].key] = index;
        }
        heap.RemoveAt(last);
        // False when the removed node was the last one, so nothing is left to sift.
        if (index < heap.Count)
        {
            //补位的末尾元素可能需要上浮，也可能需要下沉
            SiftUp(index);
            SiftDown(index);
        }
    }

    bool Less(int a, int b)
    {
        int c = comparer.Compare(heap[a].priority, heap[b].priority);
        // Ties on priority go to the smaller order, so two distinct nodes never compare equal.
        return c < 0 || (c == 0 && heap[a].order < heap[b].order);
    }

    void Swap(int a, int b)
    {
        Node t = heap[a];
        heap[a] = heap[b];
        heap[b] = t;
        indexOf[heap[a].key] = a;
        indexOf[heap[b].key] = b;
    }

    void SiftUp(int index)
    {
        while (index > 0)
        {
            // Parent in an array heap: children 3 and 4 both have parent 1.
            int parent = (index - 1) >> 1;
            if (!Less(index, parent))
                break;
            Swap(index, parent);
            index = parent;
        }
    }

    void SiftDown(int index)
    {
        int count = heap.Count;
        while (true)
        {
            int left = index * 2 + 1;
            if (left >= count)
                break;
            int child = left;
            // The smaller child is taken so the node moved down is never larger than its new
            // sibling.
            if (left + 1 < count && Less(left + 1, left))
                child = left + 1;
            if (!Less(child, index))
                break;
            Swap(index, child);
            index = child;
        }
    }

    void RaiseHeadChanged(TValue oldHead)
    {
        TValue newHead = Peek();
        // Compares by reference, so an equal but different object still counts as a change. With
        // no handler attached, no event args are built.
        if (FirstElementChanged != null && !ReferenceEquals(oldHead, newHead))
            FirstElementChanged(this, new KeyedPriorityQueueHeadChangedEventArgs<TValue>(oldHead, newHead));
    }
}
