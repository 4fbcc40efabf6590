/*
 * A singly linked list node holding one item and its successor.
 */
namespace Base;

public class SingleLinkNode<T>
{
    public SingleLinkNode<T> Next;
    public T Item;
}
