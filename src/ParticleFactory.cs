/*
 * Spawns a flash particle prefab from Resources, parented to the given object at its position so
 * it moves with it.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class ParticleFactory {

	public static void loadBoostCollected(GameObject obj){
		GameObject particle=GameObject.Instantiate(Resources.Load("Cartoon FX/CFX Prefabs (Mobile)/Misc/CFXM_Flash")) as GameObject;
		particle.transform.parent=obj.transform;
		particle.transform.position=obj.transform.position;
	}

}
