/*
 * Replays a recorded motion. If the file for positionDataName exists, Start loads it through
 * PositionManager, and each Update applies the next stored position and rotation, one entry per
 * frame, stopping at the end of the list.
 */
using System;
using System.IO;
using UnityEngine;

public class Casper : MonoBehaviour {
	
	public string positionDataName = "HelloWorld";
	
	int index;
	bool exists = false;
	PositionsReference reference;

	void Start () {
		if(File.Exists(PositionManager.getFormatedFileLocation(positionDataName))){
			PositionManager.getInstance(positionDataName).load();
			reference = PositionManager.getInstance(positionDataName);
			exists = true;
		}
	}
	
	void Update () {
		if(exists && index < reference.list.Count){
			PositionInformation temp = reference.list[index++];
			transform.position = temp.nodePosition;
			transform.rotation = temp.nodeRotation;
		}
	}
}
