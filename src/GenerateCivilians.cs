/*
 * Spawns totalCivCount civilians. Each uses a random prefab and is placed at a random waypoint of
 * a random path, and its splineMove starts from that waypoint.
 */
using UnityEngine;

using SWS;
using System;
using System.Collections.Generic;

public class GenerateCivilians : MonoBehaviour {

	public GameObject[] civs;
	public SWS.PathManager[] paths;

	public int totalCivCount;

	List<int> totalPathNoList;
	

	void Start () 
	{
		totalPathNoList = new List<int>() {0};

		for (int a = 0; a < totalCivCount; a++)
		{
			// Integer Random.Range excludes its upper bound, so each index is valid as long as
			// each array has at least one entry.
			int pathMgrNo = UnityEngine.Random.Range(0, paths.Length);
			PathManager path = paths[pathMgrNo];
			
			int wayNo = UnityEngine.Random.Range(0, path.waypoints.Length);
			Transform wayPoint =  path.waypoints[wayNo];

			GameObject civ = Instantiate(civs[UnityEngine.Random.Range(0, civs.Length)], wayPoint.position, Quaternion.identity);
			splineMove move = civ.GetComponent<splineMove>();
			move.pathContainer = path;
			move.startPoint = wayNo;
			// The civilian is activated only after its path and start point have been assigned.
			civ.SetActive(true);
		}
	}

	SWS.PathManager GeneratePath()
	{
		bool gotPath = false;
		
		int pathNo = 0;
		
		while (!gotPath)
		{
			pathNo = UnityEngine.Random.Range(0, paths.Length);
			print(pathNo);
			
			gotPath = !totalPathNoList.Contains(pathNo);
			
			if (gotPath) 
			{
				totalPathNoList.Add(pathNo);
				break;
			}
		}

		
		return paths[pathNo];
	}
}
