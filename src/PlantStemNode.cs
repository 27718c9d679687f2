/*
 * Describes one node of a plant stem, with its placement, thickness, stride, order and depth, plus
 * the stems branching from it, so stems and nodes nest into a tree. PlantStemCompareByOrder sorts
 * stems by their first node's Order, then by its Depth.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlantStemNode {
	
	public PlantStem MyStem {get;private set;}
	public Vector3 Position {get;private set;}
	public Quaternion Rotation {get;set;}
	public float Thickness {get;set;}		
	public float Stride {get;private set;}
	public int Order {get; private set;} // 1 is roots, 2 is first stem off root, 3/4 is branches etc.
	public int Depth {get; private set;}
	public float OffshootAccumulation {get; private set;}
	public List<PlantStem> SubStems {get;private set;}
	public Quaternion RotationRate {get; private set;}

	public PlantStemNode(PlantStem myStem, Vector3 pos, Quaternion rot, Quaternion rotRate, float thick, float strid, int ord, int dep, float offshootAccum) {
		MyStem = myStem;
		Position = pos;
		Rotation = rot;
		RotationRate = rotRate;
		Thickness = thick;
		Stride = strid;
		Order = ord;
		Depth = dep;
		OffshootAccumulation = offshootAccum;
		SubStems = new List<PlantStem>();
	}
	
	public void AddSubStem(PlantStem stem) {
		SubStems.Add(stem);
	}
}

public class PlantStemCompareByOrder : IComparer<PlantStem> {
    public int Compare(PlantStem psn1, PlantStem psn2) {

        // An empty stem has no first node to read, so it is treated as equal to any other stem.
        if (psn1.Nodes.Count < 1 || psn2.Nodes.Count < 1) {
            return 0;
        }

        // Order precedence.
        if (psn1.Nodes[0].Order > psn2.Nodes[0].Order) {
            return 1;
        } else if (psn1.Nodes[0].Order < psn2.Nodes[0].Order) {
            return -1;
        }
		
		// Depth precedence.
        if (psn1.Nodes[0].Depth > psn2.Nodes[0].Depth) {
            return 1;
        } else if (psn1.Nodes[0].Depth < psn2.Nodes[0].Depth) {
            return -1;
        }
		
        return 0;
    }

}
