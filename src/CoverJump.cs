using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The path of a cover jump; the last node has no next node.
/// </summary>
public class CoverJump : MonoBehaviour {

	[Serializable]
	public class Node {
		public Transform thisNode;
		public Transform nextNode;
	}

	public List<Node> Nodes = new List<Node>();
}
