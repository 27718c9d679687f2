/*
 * Holds a stem's nodes in the order AddNode appends them, so Nodes[0] is the first added.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlantStem {

	public List<PlantStemNode> Nodes {get;private set;}
	
	public PlantStem() {
		Nodes = new List<PlantStemNode>();
	}
	
	public void AddNode(PlantStemNode node) {
		Nodes.Add(node);
	}
}
