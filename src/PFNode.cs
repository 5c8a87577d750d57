/*
 * Graph node with an integer ID, an enabled flag and a list of linked nodes;
 * AttachNodeBiDirectional adds each node to the other's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PFNode
{
	private int m_ID;
	private List< PFNode > m_AttachedNodes = new List< PFNode >();
	private bool m_Enabled = true;

	#region Member Functions
	public void SetID( int ID ) { m_ID = ID; }
	public int GetID() { return m_ID; }

	public void SetEnabled( bool enabled ) { m_Enabled = enabled; }
	public bool GetEnabled() { return m_Enabled; }

	public int GetNumAttachedNodes() { return m_AttachedNodes.Count; }
	public List< PFNode > GetAttachedNodeList() { return m_AttachedNodes; }
	/// <summary>
	/// Removes only this side of the link, so the other node still lists this one unless it is also
	/// unattached there.
	/// </summary>
	public bool UnAttachNode( PFNode node ){ return m_AttachedNodes.Remove( node ); }

	public void AttachNodeBiDirectional( PFNode node )
	{
		AttachNode( node );
		node.AttachNode( this );
	}

	protected void AttachNode( PFNode node )
	{
		// A node already in the list is logged as an error and not added a second time.
		if( !m_AttachedNodes.Contains( node ) )
		{
			m_AttachedNodes.Add( node );
		}
		else
		{
			Debug.LogError( "Warning: Node already attached!" );
		}
	}
	#endregion

}
