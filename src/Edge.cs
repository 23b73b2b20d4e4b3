/*
 * Holds two vertex indices. Equal matches two edges only when both indices agree in the same
 * order, so (2,5) and (5,2) differ unless callers store indices in a fixed order.
 */
using UnityEngine;

public class Edge
{
    public int Index1;
    public int Index2;

    public Edge(int a, int b)
    {
        Index1 = a;
        Index2 = b;
    }

    /// <summary>
    /// Both arguments are dereferenced directly, so a null edge throws NullReferenceException.
    /// </summary>
    public static bool Equal(Edge a, Edge b)
    {
        if (a.Index1 != b.Index1)
        {
            return false;
        }

        if (a.Index2 != b.Index2)
        {
            return false;
        }

        return true;
    }
}
