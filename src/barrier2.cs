/*
 * Same as barrier but drives bariercheck1: false while a stop-tagged collider is inside, true
 * after it leaves.
 */
using UnityEngine;

public class barrier2 : MonoBehaviour
{
 void OnTriggerEnter(Collider other){
if (other.gameObject.CompareTag ("stop")){
FindObjectOfType<gamemanager>().bariercheck1 = false; 
}
}

 void OnTriggerExit(Collider other){
if (other.gameObject.CompareTag ("stop")){
FindObjectOfType<gamemanager>().bariercheck1 = true; 
}
}
}
