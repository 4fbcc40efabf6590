namespace Base;

/// <summary>
/// head always points at a sentinel node whose Item is never returned; the first real item is
/// head.Next, so the queue is empty when head.Next is null.
/// </summary>
public class LockFreeQueue<T>
{
    // Internals
    private SingleLinkNode<T> head;
    private SingleLinkNode<T> tail;
    // This code needs the memory fence provided by the CompareExchange routine and therefore
    // will not work on a plaform that does not provide something similar.
    public LockFreeQueue()
    {
        // Initialize the queue.
        head = new SingleLinkNode<T>();
        tail = head;
    }
    
    // Enqueues a node at the tail of the queue.
    public void Enqueue(T item)
    {
        SingleLinkNode<T> tail = null;
        SingleLinkNode<T>? next;
        SingleLinkNode<T> node = new SingleLinkNode<T>();
        node.Item = item;
        bool done = false;
        while (!done)
        {
            tail = this.tail;
            next = tail.Next;
            // Re-check that tail did not move between the two reads, so next really belongs to the
            // current tail.
            if (this.tail == tail)
            {
                if (next == null)
                {
                    done = SyncMethods.CAS(ref this.tail.Next, null, node);
                }
                else
                {
                    // Tail lags behind the last node; help move it forward, then retry.
                    SyncMethods.CAS(ref this.tail, tail, next);
                }
            }
        }
        // May fail when another thread already advanced tail; the node is linked either way.
        SyncMethods.CAS(ref this.tail, tail, node);
    }
    
    // Dequeues a node from the head of the queue.
    public bool Dequeue(out T item)
    {
        item = default(T);
        SingleLinkNode<T> head = null;
        bool done = false;
        while (!done)
        {
            head = this.head;
            SingleLinkNode<T> tail = this.tail;
            SingleLinkNode<T>? next = head.Next;
            
            if (head == this.head)
            {
                if (head == tail)
                {
                    if (next == null)
                    {
                        return false;
                    }
                    // Tail still points at the node about to be removed; advance it first so head
                    // never passes tail.
                    SyncMethods.CAS(ref this.tail, tail, next);
                }
                else
                {
                    // Read before the CAS, because once head moves, next becomes the sentinel.
                    item = next!.Item;
                    done = SyncMethods.CAS(ref this.head, head, next);
                }
            }
        }
        return true;
    }
    
    /// <summary>
    /// Returns default(T) when empty, which cannot be told apart from a stored default value.
    /// </summary>
    public T Dequeue()
    {
        T item;
        Dequeue(out item);
        return item;
    }
}
