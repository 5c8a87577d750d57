using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A point of the power network. A structure joining the network links to the nearest network
/// nodes in link range that have a spare link, up to its own spare links, and never across an
/// existing link. Power is found by a breadth-first search over the links (PFNode) to a generator.
/// </summary>
public class PowerNode : MonoBehaviour
{
	/// <summary>
	/// One link, held by both of its nodes. The node that made it owns and draws the line.
	/// </summary>
	protected class PowerLink
	{
		public PowerNode m_Owner;
		public PowerNode m_Other;
		public LineRenderer m_Line;
		public float m_BuildPowerTimer;

		public PowerNode GetOtherEnd(PowerNode node)
		{
			return node == m_Owner ? m_Other : m_Owner;
		}
	}

	public int m_MaxLinks = 4;
	public float m_LinkRange = 12.0f;
	public Material m_LinkMaterial = null;
	public Color m_LinkColor = new Color(0.25f, 0.6f, 1.0f, 1.0f);
	public Color m_BuildPowerLinkColor = new Color(1.0f, 0.8f, 0.2f, 1.0f);
	public Color m_PlacingLinkColor = new Color(1.0f, 1.0f, 1.0f, 0.6f);

	protected PFNode m_PFNode = new PFNode();
	protected List<PowerLink> m_Links = new List<PowerLink>();
	protected List<PowerNode> m_PlacingTargets = new List<PowerNode>();
	protected LineRenderer[] m_PlacingLines = null;
	protected bool m_bInNetwork = false;

	// Nodes that joined the network, and every node by its path finding ID.
	protected static List<PowerNode> m_NetworkNodes = new List<PowerNode>();
	protected static Dictionary<int, PowerNode> m_NodesByID = new Dictionary<int, PowerNode>();
	protected static int m_NextID = 0;
	// Changes whenever a link is made or cut, so routes found before are searched again.
	protected static int m_NetworkVersion = 0;

	void Awake()
	{
		m_PFNode.SetID(++m_NextID);
		m_NodesByID[m_PFNode.GetID()] = this;
	}

	// Update is called once per frame
	void Update()
	{
		// Each link is drawn by its owner, in the build colour while it carries build power.
		foreach (PowerLink link in m_Links)
		{
			if (link.m_Owner == this && link.m_Line)
			{
				if (link.m_BuildPowerTimer > 0.0f)
				{
					link.m_BuildPowerTimer -= Time.deltaTime;
				}
				Color col = link.m_BuildPowerTimer > 0.0f ? m_BuildPowerLinkColor : m_LinkColor;
				link.m_Line.SetColors(col, col);
				link.m_Line.SetPosition(0, transform.position);
				link.m_Line.SetPosition(1, link.m_Other.transform.position);
			}
		}
	}

	void OnDestroy()
	{
		foreach (PowerLink link in m_Links)
		{
			PowerNode other = link.GetOtherEnd(this);
			if (!ReferenceEquals(other, null))
			{
				other.m_Links.Remove(link);
				other.m_PFNode.UnAttachNode(m_PFNode);
			}
			if (link.m_Line)
			{
				Destroy(link.m_Line.gameObject);
			}
		}
		if (m_Links.Count > 0)
		{
			m_NetworkVersion++;
		}
		m_Links.Clear();
		DestroyPlacingLines();

		m_NetworkNodes.Remove(this);
		m_NodesByID.Remove(m_PFNode.GetID());
	}

	public static int GetNetworkVersion()
	{
		return m_NetworkVersion;
	}

	public PFNode GetPathFinderNodeObject()
	{
		return m_PFNode;
	}

	public int GetNumSpareLinks()
	{
		return Mathf.Max(m_MaxLinks - m_Links.Count, 0);
	}

	/// <summary>
	/// While placing: the links the structure would make. Afterwards: the links that carried
	/// build power to a structure under construction within the last path search.
	/// </summary>
	public int GetNumActiveBuildPowerLinks()
	{
		if (!m_bInNetwork)
		{
			return m_PlacingTargets.Count;
		}

		int numActive = 0;
		foreach (PowerLink link in m_Links)
		{
			if (link.m_BuildPowerTimer > 0.0f)
			{
				numActive++;
			}
		}
		return numActive;
	}

	/// <summary>
	/// Creates the lines that show the would-be links while placing (hidden until updated).
	/// </summary>
	public void CreatePowerLinks()
	{
		if (m_PlacingLines == null)
		{
			m_PlacingLines = new LineRenderer[m_MaxLinks];
			for (int i = 0; i < m_MaxLinks; ++i)
			{
				m_PlacingLines[i] = CreateLine(m_PlacingLinkColor);
				m_PlacingLines[i].enabled = false;
			}
		}
	}

	public void UpdatePlacingModePowerLinks()
	{
		CreatePowerLinks();
		FindLinkTargets(m_PlacingTargets);

		for (int i = 0; i < m_PlacingLines.Length; ++i)
		{
			bool bShow = i < m_PlacingTargets.Count;
			m_PlacingLines[i].enabled = bShow;
			if (bShow)
			{
				m_PlacingLines[i].SetPosition(0, transform.position);
				m_PlacingLines[i].SetPosition(1, m_PlacingTargets[i].transform.position);
			}
		}
	}

	public void DeactivateAllPowerLinks()
	{
		m_PlacingTargets.Clear();
		if (m_PlacingLines != null)
		{
			foreach (LineRenderer line in m_PlacingLines)
			{
				line.enabled = false;
			}
		}
	}

	/// <summary>
	/// Joins the network once: links to the nodes found from the current position. Later calls
	/// do nothing.
	/// </summary>
	public void AddNodeToNetwork()
	{
		if (m_bInNetwork)
		{
			return;
		}

		FindLinkTargets(m_PlacingTargets);
		foreach (PowerNode target in m_PlacingTargets)
		{
			PowerLink link = new PowerLink();
			link.m_Owner = this;
			link.m_Other = target;
			link.m_Line = CreateLine(m_LinkColor);
			m_Links.Add(link);
			target.m_Links.Add(link);
			m_PFNode.AttachNodeBiDirectional(target.m_PFNode);
		}
		m_PlacingTargets.Clear();
		DestroyPlacingLines();

		m_NetworkVersion++;
		m_bInNetwork = true;
		m_NetworkNodes.Add(this);
	}

	/// <summary>
	/// Breadth-first search from this node to the nearest (fewest links) enabled generator with at
	/// least CMP_POWER_NODE_GEN_PATHFIND_MIN_POWER. Nodes under construction (PFNode disabled)
	/// pass no power, except this one; when this one is under construction the links of the path
	/// are marked as carrying build power.
	/// </summary>
	public PowerGenerator PathFindToGenerator()
	{
		Dictionary<PFNode, PFNode> cameFrom = new Dictionary<PFNode, PFNode>();
		Queue<PFNode> open = new Queue<PFNode>();
		cameFrom[m_PFNode] = null;
		open.Enqueue(m_PFNode);

		while (open.Count > 0)
		{
			PFNode node = open.Dequeue();
			PowerNode powerNode;
			if (!m_NodesByID.TryGetValue(node.GetID(), out powerNode) || powerNode == null)
			{
				continue;
			}

			PowerGenerator gen = powerNode.GetComponent<PowerGenerator>();
			if (gen && gen.enabled && gen.GetPower() >= GlobalDefines.CMP_POWER_NODE_GEN_PATHFIND_MIN_POWER)
			{
				if (!m_PFNode.GetEnabled())
				{
					MarkBuildPowerPath(cameFrom, node);
				}
				return gen;
			}

			if (node != m_PFNode && !node.GetEnabled())
			{
				continue;
			}

			foreach (PFNode next in node.GetAttachedNodeList())
			{
				if (!cameFrom.ContainsKey(next))
				{
					cameFrom[next] = node;
					open.Enqueue(next);
				}
			}
		}

		return null;
	}

	/************/

	protected void MarkBuildPowerPath(Dictionary<PFNode, PFNode> cameFrom, PFNode end)
	{
		// Held a little longer than the search interval, so the mark does not flicker between
		// searches.
		float holdTime = GlobalDefines.CMP_POWER_NODE_PATHFIND_TIME * 1.5f;
		PFNode node = end;
		PFNode prev = cameFrom[node];
		while (prev != null)
		{
			PowerNode powerNode = m_NodesByID[node.GetID()];
			foreach (PowerLink link in powerNode.m_Links)
			{
				if (link.GetOtherEnd(powerNode).m_PFNode == prev)
				{
					link.m_BuildPowerTimer = holdTime;
				}
			}
			node = prev;
			prev = cameFrom[node];
		}
	}

	/// <summary>
	/// Network nodes in link range (the longer of the two ranges) with a spare link, whose link
	/// would cross no existing one, nearest first, up to this node's spare links.
	/// </summary>
	protected void FindLinkTargets(List<PowerNode> result)
	{
		result.Clear();
		m_NetworkNodes.RemoveAll(n => n == null);

		List<float> distances = new List<float>();
		foreach (PowerNode node in m_NetworkNodes)
		{
			if (node == this || !node.enabled || node.GetNumSpareLinks() <= 0)
			{
				continue;
			}

			float range = Mathf.Max(m_LinkRange, node.m_LinkRange);
			float distSqu = Utils.GetXYDistSquared(transform.position, node.transform.position);
			if (distSqu > range * range || IsLinkCut(node))
			{
				continue;
			}

			int index = 0;
			while (index < distances.Count && distances[index] <= distSqu)
			{
				index++;
			}
			distances.Insert(index, distSqu);
			result.Insert(index, node);
		}

		int spare = GetNumSpareLinks();
		if (result.Count > spare)
		{
			result.RemoveRange(spare, result.Count - spare);
		}
	}

	protected bool IsLinkCut(PowerNode target)
	{
		Vector2 start = transform.position;
		Vector2 end = target.transform.position;
		Vector2 intersection;

		foreach (PowerNode node in m_NetworkNodes)
		{
			foreach (PowerLink link in node.m_Links)
			{
				// Links that end at either node of the new link only touch it at that end.
				if (link.m_Owner != node || link.m_Owner == target || link.m_Other == target)
				{
					continue;
				}
				if (Utils.DoLinesIntersect(start, end, link.m_Owner.transform.position, link.m_Other.transform.position, out intersection))
				{
					return true;
				}
			}
		}
		return false;
	}

	protected LineRenderer CreateLine(Color color)
	{
		GameObject lineObj = new GameObject("PowerLink");
		lineObj.transform.SetParent(transform);
		LineRenderer line = lineObj.AddComponent<LineRenderer>();
		if (m_LinkMaterial)
		{
			line.material = m_LinkMaterial;
		}
		line.SetColors(color, color);
		line.SetPosition(0, transform.position);
		line.SetPosition(1, transform.position);
		return line;
	}

	protected void DestroyPlacingLines()
	{
		if (m_PlacingLines != null)
		{
			foreach (LineRenderer line in m_PlacingLines)
			{
				if (line)
				{
					Destroy(line.gameObject);
				}
			}
			m_PlacingLines = null;
		}
	}
}
