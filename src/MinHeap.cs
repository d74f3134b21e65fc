/*
 * 最小堆算法实现
 * 
 * 插入：自下而上，已最后点为起点，与其父点对应事件重复比较。若优先值小，则交换值向上移动，继续判定；否则退出循环
 * 弹出：自顶向下，交换顶点值与最下面的末尾值，交换后依次与左右节点对比。当左右节点中优先值最小的值都大时，进行交换
 */

using System;
using System.Collections.Generic;

/// <summary>
/// 优先级堆
/// </summary>
public class MinHeap<T> {
    /// <summary>
    /// Return a negative value when a should pop before b. The smallest item by this order is
    /// always the root.
    /// </summary>
    public delegate int HeapCompare(T a, T b); // 返回比较值

    protected List<T> mList;
    protected HeapCompare itemCompare; // 外部优先值比较函数

    public MinHeap(HeapCompare compare = null) {
        mList = new List<T>();
        if (compare == null) {
            // Ints are compared by difference and strings with string.Compare. Any other type
            // compares as 0, so a comparer must be passed for other types.
            this.itemCompare = this.DefaultCompare;
        }
        else {
            this.itemCompare = compare;
        }
    }

    // 默认优先值比较函数
    protected int DefaultCompare(T a, T b) {
        Type t = typeof(T);
        if (t == typeof(int)) {
            int at = Convert.ToInt32(a);
            int bt = Convert.ToInt32(b);
            return at - bt;
        } else if (t == typeof(string)) {
            string astr = a.ToString();
            string bstr = b.ToString();
            return string.Compare(astr, bstr, false);
        }
        return 0;
    }

    /// <summary>
    /// 插入一条优先队列
    /// </summary>
    /// <param name="item"></param>
    public void Add(T item) {
        // parent is the open slot and starts at the new last index; child is set to the index
        // above it. With [2,5,7], adding 1 moves 5 down to slot 3 and 2 down to slot 1, giving
        // [1,2,7,5].
        int child = 0;
        int parent = mList.Count;
        mList.Add(item);
        while (parent > 0) {
            child = (parent - 1) >> 1;
            // Stopping on equality means an item never rises past an equal one.
            if (itemCompare(item, mList[child]) >= 0)
                break;

            mList[parent] = mList[child];
            parent = child;
        }

        mList[parent] = item;
    }

    /// <summary>
    /// 弹出优先值最小的一个元素。若没有则返回默认值。
    /// 弹出时进行优先队列重新维护
    /// 0位置开始，寻找其左右节点最小值，与其父节点交换（先保存父节点值），进行在左右枝下继续比较交换，直到该枝比较到最后一个元素或该枝顶点值比最后一个值小
    /// </summary>
    /// <returns></returns>
    public T Pop() {
        // An empty heap returns default(T), which looks the same as a stored default value, so
        // check Count first.
        T result = default(T);
        if (mList.Count > 0) {
            int count = mList.Count;
            result = mList[0];

            count--;
            // The last item is removed and then sunk from the root. Popping [1,2,7,5] returns 1,
            // moves 2 up and leaves [2,5,7].
            T lastItem = mList[count];
            mList.RemoveAt(count);
            if (count > 0) {
                int parent = 0;
                int child = 0;
                int mid = count >> 1;
                // Slots at index count>>1 or above have no children. The loop tests the slot
                // reached last, so the descent ends at a leaf.
                while (child < mid) {
                    child = parent * 2 + 1;
                    // The smaller of the two children is the one that may move up.
                    if (child + 1 < count && itemCompare(mList[child + 1], mList[child]) < 0) {
                        child++;
                    }

                    if (itemCompare(mList[child], lastItem) >= 0)
                        break;
                    mList[parent] = mList[child];
                    parent = child;
                }
                mList[parent] = lastItem;
            }
        }

        return result;
    }

    public int Count {
        get {
            return mList.Count;
        }
    }

    public void Clear() {
        mList.Clear();
    }
}
