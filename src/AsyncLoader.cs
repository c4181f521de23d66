/*
 * Places prefabs fetched by name from the location's pool at each listed point, one entry per
 * frame, so spawning is spread over several frames. A "BananContainer" entry can become one of
 * three booster containers instead. That happens when a percent roll is within MagnitPercent and
 * the shared SetsCount has run down to zero or below. A swap resets SetsCount to 5, and each
 * finished pass through the list lowers it by one. Each instance is parented to its point, moved
 * to the point's world position and given zero local rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* The whole purpose of this script is to load obstacles asynchronously,
 so they don't cause lags when appearing dynamically.
 So this script actually instantiates obstacles that won't be visible
 by the user until much later.
*/


public class AsyncLoader : MonoBehaviour {

	public  List< AsyncObject > AsyncObjects; 

	
	[System.Serializable]
	public class AsyncObject {
		public string PrefabName;
		public Transform Point;
	}
	[ExecuteInEditMode]
	IEnumerator Start() {
		int i = 0;
		do {
			if(AsyncObjects[i].PrefabName == "BananContainer"){
				
				// Both conditions must hold. After a swap the counter reads 4 once this pass ends,
				// so four more passes must count it down before another swap can happen.
				if(NGUITools.RandomRange(0,100)<=BoosterParameters.MagnitPercent && BoosterParameters.SetsCount<=0){
					string name = "MagnitContainer";
					switch(NGUITools.RandomRange(0,2)){
					case 0: name = "MagnitContainer";
						break;
					case 1: name = "CrushContainer";
						break;
					case 2: name = "IncreaseContainer";
						break;
					}
					Object prefab = LocationBase.Instance.GetPulledObject(name);
					BoosterParameters.SetsCount = 5;

					if(prefab!=null){
							GameObject obtacle = (GameObject) (Instantiate(prefab));
							if (obtacle!=null){
									obtacle.transform.parent = AsyncObjects[i].Point;
									// Copying the point's world position after parenting puts the
									// object exactly on the point, and zero local angles align it
									// with the point.
									obtacle.transform.position = new Vector3(AsyncObjects[i].Point.position.x, AsyncObjects[i].Point.position.y, AsyncObjects[i].Point.position.z);
									obtacle.transform.localEulerAngles =  Vector3.zero;
							}
					} else {
							Debug.LogWarning(AsyncObjects[i].PrefabName+" не закеширован. Возможно забыли прописать в локации.");
					}

				} else {
					
					Object prefab = LocationBase.Instance.GetPulledObject(AsyncObjects[i].PrefabName);


					
					if(prefab!=null){
							GameObject obtacle = (GameObject) (Instantiate(prefab));
							if (obtacle!=null){
									obtacle.transform.parent = AsyncObjects[i].Point;
									obtacle.transform.position = new Vector3(AsyncObjects[i].Point.position.x, AsyncObjects[i].Point.position.y, AsyncObjects[i].Point.position.z);
									obtacle.transform.localEulerAngles =  Vector3.zero;
							}
					} else {
							Debug.LogWarning(AsyncObjects[i].PrefabName+" не закеширован. Возможно забыли прописать в локации.");
					}
				}
				
			} else {
				
				Object prefab = LocationBase.Instance.GetPulledObject(AsyncObjects[i].PrefabName);
				if(prefab!=null){
						GameObject obtacle = (GameObject) (Instantiate(prefab));
						if (obtacle!=null){
								obtacle.transform.parent = AsyncObjects[i].Point;
								obtacle.transform.position = new Vector3(AsyncObjects[i].Point.position.x, AsyncObjects[i].Point.position.y, AsyncObjects[i].Point.position.z);
								obtacle.transform.localEulerAngles =  Vector3.zero;
						}
				} else {
						Debug.LogWarning(AsyncObjects[i].PrefabName+" не закеширован. Возможно забыли прописать в локации.");
				}

			}
		

			yield return new WaitForEndOfFrame();
			
			i++;
		}while(i<AsyncObjects.Count);
		// Runs once per loader, after the whole list is processed.
		BoosterParameters.SetsCount--;
	}

}
