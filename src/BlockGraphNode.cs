/*
 * Stores one block as a graph node with a list of edges. AddEdge first orients each edge so that
 * its local side belongs to this node's block. It then discards the edge if any stored edge
 * reports the same axis, or if HaveEdge finds a link between the same two endpoints. The Copy
 * variants repeat this logic line for line.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockGraphNode
{
	public BlockInstance Block;

	public int Visit = 0;

	public List<BlockGraphEdge> Edges = new List<BlockGraphEdge> ();

	public void AddEdge (BlockGraphEdge a)
	{
		// edge 因为算法折叠之后方向相反
		if (a.LocalBlock != this.Block) {
			// Only the two endpoints are swapped; Rotatable, Position and Axis carry over
			// unchanged.
			a = new BlockGraphEdge { LocalNode = a.RemoteNode,
				RemoteNode = a.LocalNode,
				Rotatable = a.Rotatable,
				Position = a.Position,
				Axis = a.Axis 
			};
		}
	

		foreach (BlockGraphEdge item in Edges)
		{
			// An edge that IsSameAxis matches against any stored edge is rejected, whatever its
			// endpoints.
			if (a.IsSameAxis(item))
				return;
		}

		if (HaveEdge (a.LocalNode, a.RemoteNode))
			return;
		Edges.Add (a);
	}


	public bool HaveEdge(ConnectivityScript a,ConnectivityScript b)
	{
		foreach (BlockGraphEdge item in Edges) {

			if (item.LocalNode == a && item.RemoteNode == b)
				return true;
			// The order of the endpoints is ignored, so (a, b) and (b, a) count as the same link.
			if (item.RemoteNode == a && item.LocalNode == b)
				return true;
		}
		return false;
	}

    public void AddEdgeCopy(BlockGraphEdge a)
    {
        // edge 因为算法折叠之后方向相反
        if (a.LocalBlock != this.Block)
        {
            a = new BlockGraphEdge
            {
                LocalNode = a.RemoteNode,
                RemoteNode = a.LocalNode,
                Rotatable = a.Rotatable,
                Position = a.Position,
                Axis = a.Axis
            };
        }


        foreach (BlockGraphEdge item in Edges)
        {
            if (a.IsSameAxis(item))
                return;
        }

        if (HaveEdge(a.LocalNode, a.RemoteNode))
            return;
        Edges.Add(a);
    }


    public bool HaveEdgeCopy(ConnectivityScript a, ConnectivityScript b)
    {
        foreach (BlockGraphEdge item in Edges)
        {

            if (item.LocalNode == a && item.RemoteNode == b)
                return true;
            if (item.RemoteNode == a && item.LocalNode == b)
                return true;
        }
        return false;
    }
}
