using UnityEngine;
using System.Collections.Generic;
using System.IO;

// Manages positions of AI
public class PositionManager
{
	private PositionManager()
	{
		 // To suppress warning
		new PositionManager();
	}

	// Default directory for stuff as <string>
	public static readonly string defaultPath = "BulletRider_Data/DynamicData/";
		
	// List of all storages
	private static List<PositionsReference> list = new List<PositionsReference>();
		
	// Funcion formats a file from name and path
	public static string getFormatedFileLocation(string name)
	{
		return defaultPath + name + ".txt";
	}

	// Function for getting instance. Returns PositionReference.
	public static PositionsReference getInstance(string name)
	{
		// Find 
		foreach (PositionsReference refer in list)
		{
			if(refer.name == name)
			{
				return refer;
			}
		}
		
		// If was not found init
		PositionsReference reference = new PositionsReference(name);
		list.Add(reference);
		
		return reference;
	}
}
	
// holds all position informations for single file
public struct PositionsReference
{
	public string name; // name of the set
	public List<PositionInformation> list;
		
		
	//Constructor - init
	public PositionsReference(string Name)
	{
		name = Name;
		list = new List<PositionInformation>();
	}
		
		
	//save to file
	public void save()
	{
		string[] positions = new string[list.Count];
		
		for(int i = 0; i < list.Count; i++)
		{
			positions[i] = list[i].getDataAsString();
		}
		string file = PositionManager.getFormatedFileLocation(name);
		File.WriteAllLines (file, positions);
	}
		
		
	// load from file
	public void load()
	{
		string file = PositionManager.getFormatedFileLocation(name);
		
		if(File.Exists(file))
		{
			string[] cont = File.ReadAllLines (file);
			foreach(string line in cont)
			{
				PositionInformation info = new PositionInformation(new Vector3(0,0,0), new Quaternion(0,0,0,0));
				
				if(info.setDataFromString(line))
				{
					// Add position to list
					list.Add(info);
				}
			}
		}
	}
}
	

// holds information of the one node 
public struct PositionInformation
{
	public Vector3 nodePosition;
	public Quaternion nodeRotation;
		
	//Vector3 Pos, Quaternion Dir
	public PositionInformation(Vector3 pos, Quaternion dir)
	{
		nodePosition = pos;
		nodeRotation = dir;
	}
		
	//Format: %:%:%_%:%:%:% // Rotations: (x, y, z, w)
	//Set information from string in a fomat: float:float:float_float:float:float:float
	public bool setDataFromString(string data)
	{
		// Formatting
		string[] upper = data.Split (new char[]{'_'});
		string[] sups = upper[0].Split (new char[]{':'});
		nodePosition.x = float.Parse (sups [0]);
		nodePosition.y = float.Parse (sups [1]);
		nodePosition.z = float.Parse (sups [2]);
		sups = upper[1].Split (new char[]{':'});
		nodeRotation.x = float.Parse (sups [0]);
		nodeRotation.y = float.Parse (sups [1]);
		nodeRotation.z = float.Parse (sups [2]);
		nodeRotation.w = float.Parse (sups [3]);
			
		return true;
	}
		
	//Formatting
	//Get information as a string in a format for reverse function
	public string getDataAsString()
	{
		// Formatting
		string posi = nodePosition.x.ToString () + ":" + nodePosition.y.ToString () + ":" + nodePosition.z.ToString ();
		string rots = nodeRotation.x.ToString () + ":" + nodeRotation.y.ToString () + ":" + nodeRotation.z.ToString () + ":" + nodeRotation.w.ToString ();
		return posi + "_" + rots;
	}
}
