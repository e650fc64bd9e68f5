/*
 * Moves the object forward at 5 units per second while check is true and the gamemanager's isdead
 * is false; trigger contacts toggle check, and a pass trigger raises the shown counter.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


public class truck2 : MonoBehaviour
{
 /// <summary>
 /// Single movement gate shared by Update, the triggers and the delay coroutine.
 /// </summary>
 public bool check = true;
    void Update()
    {
        if (check)
        {
            if (FindObjectOfType<gamemanager>().isdead == false)
            {
                transform.Translate(Vector3.forward * 5 * Time.deltaTime);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("car"))
        {
            check = false;
            StopAllCoroutines();
        }
        if (other.gameObject.CompareTag("break"))
        {
            check = false;
        }
        if (other.gameObject.CompareTag("pass"))
        {
            FindObjectOfType<gamemanager>().carCount++;
            FindObjectOfType<gamemanager>().carcounttxt.text = FindObjectOfType<gamemanager>().carCount.ToString();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("car"))
        {
            // Each car exit starts its own 1.2 second delay; a car that enters meanwhile cancels it.
            StartCoroutine(GoAfterDelay());
        }
        if (other.gameObject.CompareTag("break"))
        {
            check = true;
        }
    }
    IEnumerator GoAfterDelay()
    {
        yield return new WaitForSeconds(1.2f);
        check = true;
    }
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("rightwall"))
        {

            // Deactivates the parent, then repositions for environment 1 or 2; any other value
            // leaves the position unchanged.
            transform.parent.gameObject.SetActive(false);
            if (PlayerPrefs.GetInt("environment") == 1)
            {
                transform.position = FindObjectOfType<vehiclemanager>().car_up_pos;
            }
            else if  (PlayerPrefs.GetInt("environment") == 2)
            {
                transform.position = FindObjectOfType<vehiclemanager>().carpos[0];
            }
        }

    }
}
