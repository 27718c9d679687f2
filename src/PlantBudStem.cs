/*
 * Builds a plant's stem as a tree of nodes, choosing one of two build routines by
 * BuildRoutineVersion. Both start from a node at the origin whose tilt and turn rate come from a
 * random side. Each new node then moves one stride along the previous rotation, turns by the
 * previous turn rate, is pulled toward the preferred orientation, and shrinks its thickness and
 * stride by Efficiency. Offshoots become sub-stems hung on a node. Version 1 grows by recursion
 * and chooses offshoots by chance; the other grows breadth-first with a queue and chooses them
 * with an accumulator.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PlantBudStem {
	public static PlantStem InitStem(PlantRoot myRoot) {
		// Any value other than 1 selects the queue-based routine.
		if (myRoot.ThePlantProperties.BuildRoutineVersion == 1) {
			return InitStemVer1 (myRoot);
		} else {
			return InitStemVer2 (myRoot);
		}
	}

	// second version
	public static PlantStem InitStemVer2(PlantRoot myRoot)
	{
		PlantStem stem = new PlantStem();
		
		// The start angle is negated by direction while the turn rate uses it as is. For example,
		// direction 1 with startAngle 10 and angleDeviationStemMin 2 starts tilted at -10 degrees
		// and turns +2 degrees per node.
		float direction = Random.value < 0.5f? -1f : 1f;
		
		PlantStemNode firstNode = new PlantStemNode(stem,
		                                            Vector3.zero,
		                                            Quaternion.Euler (0f, 0f, myRoot.ThePlantProperties.startAngle * -direction),
		                                            Quaternion.Euler (0f, 0f, myRoot.ThePlantProperties.angleDeviationStemMin * direction),
		                                            myRoot.ThePlantProperties.stemThickness,
		                                            myRoot.ThePlantProperties.sizeStemBase,
		                                            0,
		                                            0,
		                                            0f);
		
		stem.AddNode(firstNode);
		
		// Construct the nodelist:
		Queue<PlantStemNode> unexploredNodes = new Queue<PlantStemNode>();
		unexploredNodes.Enqueue(firstNode);
		
		// Each dequeued node is extended by one, the new node is queued, and so is the first node
		// of any sub-stem it spawned. Main stem and offshoots therefore grow in step until
		// ExtendStemNode returns null at MaxBudDepth.
		while(unexploredNodes.Count != 0)
		{
			PlantStemNode processingNode = unexploredNodes.Dequeue();
			// Extended nodes are only added to their stem when dequeued. The first node and each
			// sub-stem's first node were already added, so this check keeps them from appearing
			// twice.
			if(!processingNode.MyStem.Nodes.Contains(processingNode))
			{
				processingNode.MyStem.AddNode(processingNode);
			}
			
			PlantStemNode nextNode = ExtendStemNode(processingNode, myRoot);
			
			if(nextNode != null)
			{
				unexploredNodes.Enqueue(nextNode);
				for(int i = 0; i < nextNode.SubStems.Count; i++)
				{
					// A sub-stem just made by ExtendStemNode holds only its first node at this
					// point.
					if(nextNode.SubStems[i].Nodes.Count > 0)
					{
						unexploredNodes.Enqueue(nextNode.SubStems[i].Nodes[0]);
					}
				}
			}
		}
		return stem;
	}
	
	/// <summary>
	/// Returns null once the node's depth reaches MaxBudDepth. Otherwise it returns a new node one
	/// stride further on the same stem, one level deeper, but does not add it to the stem; the
	/// caller does. When the new node's accumulator reaches 1 and the order is below MaxBudOrder,
	/// it also attaches a sub-stem holding one node of the next order.
	/// </summary>
	public static PlantStemNode ExtendStemNode(PlantStemNode nodeToExtend, PlantRoot myRoot)
	{
		if(nodeToExtend.Depth >= myRoot.ThePlantProperties.MaxBudDepth)
		{
			return null;
		}
		
		Vector3 newPosition = nodeToExtend.Position + nodeToExtend.Rotation * Vector3.up * nodeToExtend.Stride;
		Quaternion newRotation = nodeToExtend.RotationRate * nodeToExtend.Rotation;
		float newThickness = nodeToExtend.Thickness * myRoot.ThePlantProperties.Efficiency;
		float newStride = nodeToExtend.Stride * myRoot.ThePlantProperties.Efficiency;
		// A node at or above 1 resets its successor to 0; otherwise a random step is added. With
		// the defaults 0.05 to 0.2, starting from 0 it takes roughly 5 to 20 extensions to reach
		// 1.
		float newAccum = nodeToExtend.OffshootAccumulation >= 1f ?
			0f :
				nodeToExtend.OffshootAccumulation + Random.Range(myRoot.ThePlantProperties.OffshootAccumMin, myRoot.ThePlantProperties.OffshootAccumMax);
		
		// With preferredOrientationScale 0 (the default) the rotation is unchanged; with 1 every
		// node snaps to preferredOrientation.
		newRotation = Quaternion.Lerp(newRotation,
		                              Quaternion.Euler (0f, 0f, myRoot.ThePlantProperties.preferredOrientation),
		                              myRoot.ThePlantProperties.preferredOrientationScale);
		
		PlantStemNode newNode = new PlantStemNode(nodeToExtend.MyStem,
		                                          newPosition,
		                                          newRotation,
		                                          Quaternion.Euler(0f, 0f, Random.Range (-myRoot.ThePlantProperties.wiggliness, myRoot.ThePlantProperties.wiggliness)) * nodeToExtend.RotationRate,
		                                          newThickness,
		                                          newStride,
		                                          nodeToExtend.Order,
		                                          nodeToExtend.Depth + 1,
		                                          newAccum);
		
		if(nodeToExtend.Order < myRoot.ThePlantProperties.MaxBudOrder && newNode.OffshootAccumulation >= 1f)
		{
			float offshootAngle = 0f;
			switch(myRoot.ThePlantProperties.offshootAngleType)
			{
			case OffshootAngleType.OppositeCurve:
				// DeltaAngle maps the turn rate's z angle into -180..180, so the offshoot deviates
				// against the stem's curve. For example, a turn rate of 350 degrees (-10) gives
				// +angleDeviationOffshootMin. Any other offshootAngleType leaves the angle at 0.
				offshootAngle = -Mathf.Sign(Mathf.DeltaAngle(0f, nodeToExtend.RotationRate.eulerAngles.z)) * myRoot.ThePlantProperties.angleDeviationOffshootMin;
				break;
			case OffshootAngleType.RandomChoice:
				offshootAngle = Mathf.Sign(Random.value - 0.5f) * myRoot.ThePlantProperties.angleDeviationOffshootMin;
				break;
			}
			
			PlantStem newSubStem = new PlantStem();
			newNode.AddSubStem(newSubStem);
			
			// The branch node loses 10% of its thickness. The offshoot starts at 70% of the
			// thickness the continuing node had before that cut.
			newNode.Thickness *= 0.9f;
			newThickness = nodeToExtend.Thickness * myRoot.ThePlantProperties.Efficiency * 0.7f;
			
			PlantStemNode subNode = new PlantStemNode(newSubStem,
			                                          newPosition + Vector3.forward,
			                                          Quaternion.Euler(0f, 0f, offshootAngle) * newRotation,
			                                          Mathf.Sign(offshootAngle) != Mathf.Sign(nodeToExtend.RotationRate.z) ? Quaternion.Inverse(nodeToExtend.RotationRate) : nodeToExtend.RotationRate,
			                                          newThickness,
			                                          newStride,
			                                          nodeToExtend.Order + 1,
			                                          nodeToExtend.Depth + 1,
			                                          0f);
			
			newSubStem.AddNode(subNode);
		}
		
		return newNode;
	}


	// First version
	public static PlantStem InitStemVer1(PlantRoot myRoot) {
        float direction = Random.value < 0.5f ? -1f : 1f;
        PlantStem stem = new PlantStem();

        PlantStemNode firstNode = new PlantStemNode(stem,
            Vector3.zero,
            Quaternion.Euler(0f, 0f, myRoot.ThePlantProperties.startAngle * -direction),
            Quaternion.Euler(0f, 0f, myRoot.ThePlantProperties.angleDeviationStemMin * direction),
            myRoot.ThePlantProperties.stemThickness,
            myRoot.ThePlantProperties.sizeStemBase,
            0,
            0,
            0f);

        stem.AddNode(firstNode);

        return InitVer1(myRoot, ref stem, firstNode);
    }

    /// <summary>
    /// Always appends one node after lastNode. While lastNode's depth is below MaxBudDepth, it may
    /// first grow a whole offshoot by recursion and then recurses on the new node, so a stem ends
    /// with a node at depth MaxBudDepth+1. The recursion goes about as deep as MaxBudDepth, plus
    /// nesting for offshoots.
    /// </summary>
    private static PlantStem InitVer1(PlantRoot myRoot, ref PlantStem myStemSoFar, PlantStemNode lastNode) {
        Vector3 newPosition = lastNode.Position + lastNode.Rotation * Vector3.up * lastNode.Stride;
        Quaternion newRotation = lastNode.RotationRate * lastNode.Rotation;
        float newThickness = lastNode.Thickness * myRoot.ThePlantProperties.Efficiency;
        float newStride = lastNode.Stride * myRoot.ThePlantProperties.Efficiency;

        newRotation = Quaternion.Lerp(newRotation, Quaternion.Euler(0f, 0f, myRoot.ThePlantProperties.preferredOrientation), myRoot.ThePlantProperties.preferredOrientationScale);

        PlantStemNode newNode = new PlantStemNode(myStemSoFar,
            newPosition,
            newRotation,
            Quaternion.Euler(0f, 0f, Random.Range(-myRoot.ThePlantProperties.wiggliness, myRoot.ThePlantProperties.wiggliness)) * lastNode.RotationRate,
            newThickness,
            newStride,
            lastNode.Order,
            lastNode.Depth + 1,
            0f);

        myStemSoFar.AddNode(newNode);



        if (lastNode.Depth < myRoot.ThePlantProperties.MaxBudDepth) {
            // Only ChanceOfShoot[0] is read, so the array needs at least one entry. At 0.05, a
            // stem gets about one offshoot per 20 nodes.
            if (lastNode.Order < myRoot.ThePlantProperties.MaxBudOrder && Random.value < myRoot.ThePlantProperties.ChanceOfShoot[0]) {
                float offshootAngle = 0f;
                switch (myRoot.ThePlantProperties.offshootAngleType) {
                    case OffshootAngleType.OppositeCurve:
                        offshootAngle = -Mathf.Sign(Mathf.DeltaAngle(0f, lastNode.RotationRate.eulerAngles.z)) * myRoot.ThePlantProperties.angleDeviationOffshootMin;
                        break;
                    case OffshootAngleType.RandomChoice:
                        offshootAngle = Mathf.Sign(Random.value - 0.5f) * myRoot.ThePlantProperties.angleDeviationOffshootMin;
                        break;
                }
                newNode.Thickness *= 0.9f;
                PlantStem subStem = new PlantStem();
                newThickness = lastNode.Thickness * myRoot.ThePlantProperties.Efficiency * 0.7f;
                PlantStemNode subNode = new PlantStemNode(subStem,
                    newPosition + Vector3.forward,
                    Quaternion.Euler(0f, 0f, offshootAngle) * newRotation,
                    Mathf.Sign(offshootAngle) != Mathf.Sign(lastNode.RotationRate.z) ? Quaternion.Inverse(lastNode.RotationRate) : lastNode.RotationRate,
                    newThickness,
                    newStride,
                    lastNode.Order + 1,
                    lastNode.Depth + 1,
                    0f);
                subStem.AddNode(subNode);

                // The offshoot is grown to its full depth before being attached and before the
                // main stem continues. Its nodes start at the same depth as newNode, so offshoots
                // end at the same depth as the stem.
                subStem = InitVer1(myRoot, ref subStem, subNode);
                newNode.AddSubStem(subStem);
            }
            // The recursion returns the same stem object it was given, so this reassignment keeps
            // myStemSoFar unchanged.
            myStemSoFar = InitVer1(myRoot, ref myStemSoFar, newNode);
        }

        return myStemSoFar;

    }


}
