/*
 * Singleton that collects response obstacles as they register in their Awake. getInstance creates
 * a host object if none exists. Awake replaces the instance and starts an empty list.
 */
using UnityEngine;
using System.Collections.Generic;


public class ObstacleControl : MonoBehaviour {
	
	private static ObstacleControl instance;
	
	public List<ResponseObstacleBase> responseObstacleList;
	
	public static ObstacleControl getInstance(){
		if(instance == null){
			instance = new GameObject().AddComponent<ObstacleControl>();
		}
		return instance;
	}
	
	void Awake () {
		instance = this;
		responseObstacleList = new List<ResponseObstacleBase>();
	}
	
	public void add(ResponseObstacleBase responseObstacleBase){
		responseObstacleList.Add(responseObstacleBase);
	}
}
