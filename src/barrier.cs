/*
 * Clears the manager's bariercheck while a stop-tagged collider is inside this trigger and sets it
 * back when it leaves.
 */
using UnityEngine;

public class barrier : MonoBehaviour
{

	private void OnTriggerEnter(Collider other){
		if (other.gameObject.CompareTag ("stop")) {
			FindObjectOfType<gamemanager>().bariercheck = false; 
		}

	}

	private void OnTriggerExit(Collider other){

		if (other.gameObject.CompareTag ("stop")) {
			FindObjectOfType<gamemanager>().bariercheck = true; 
		}
	
		}

}
