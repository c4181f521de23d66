/*
 * Cycles crabs in and out of view by pulling the camera. A looping coroutine hides for TimeToWait
 * seconds and then shows for TimeToShow seconds. Hide and Show only set a target distance of 8 or
 * 1.5, and Update eases the camera toward it at a rate set by Smooth. Show also picks how many
 * crabs are active and their sideways offsets.
 */
using System;
using UnityEngine;
using System.Collections;

public class Crab : MonoBehaviourSingleton<Crab> {
	
	public Animation[] CrabAnimation;
	public PlayerCamera Controller;

	public float NeedDistance = 2f;
	public float Smooth;
	public float TimeToShow = 5f; 
	public float TimeToWait = 5f; 

	void Start () {
		foreach(Animation anim in CrabAnimation){
			anim["Walk"].speed = 1f;
		}
	}

	public void StartCrab (){

		// Started by name so that StopCrab can stop it by the same name.
		StartCoroutine("Controlling");
		
	}

	public void StopCrab () {
			Hide ();
			StopCoroutine("Controlling");
	}

	IEnumerator Controlling () {
				while(true){
					Hide ();
					yield return new WaitForSeconds(TimeToWait);
					
					Show();
					yield return new WaitForSeconds(TimeToShow);
				}

	}


	public void Refresh () {
		int shownCount = NGUITools.RandomRange(1,CrabAnimation.Length);

		for (int i=0; i<CrabAnimation.Length; i++){
				if(i<shownCount){
					CrabAnimation[i].gameObject.SetActive(true);
					CrabAnimation[i].transform.localPosition = new Vector3(UnityEngine.Random.Range(-0.5f,0.5f),CrabAnimation[i].transform.localPosition.y, CrabAnimation[i].transform.localPosition.z);
				} else {
					CrabAnimation[i].gameObject.SetActive(false);
				}
		}
	}

	public void Show () {
		Refresh();
		NeedDistance = 1.5f;
	}

	public void Hide () {
		NeedDistance = 8f;
	}

	public void Update () {

		Controller.distance = Mathf.Lerp(Controller.distance, NeedDistance, Time.deltaTime * Smooth);

	}

}
