/*
 * Pairs an item with a float score. CompareTo orders nodes by Value ascending, so sorting puts the
 * lowest score first, and Ex0 to Ex3 carry untyped extra data.
 */
using System;

public class EvaluationNode<T> : IComparable<EvaluationNode<T>>
{
    public T Site;

    public float Value;

    public object Ex0;
    public object Ex1;
    public object Ex2;
    public object Ex3;

    public EvaluationNode(T t)
    {
        Site = t;
        Value = 0.0f;
    }

    public int CompareTo(EvaluationNode<T> other)
    {
        return Value.CompareTo(other.Value);
    }
}
