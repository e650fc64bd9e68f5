/*
 * Fills the driving lanes with pooled traffic for whichever environment the PlayerPrefs key
 * "environment" selects. Start runs one setup routine. That routine takes each lane's spawn point
 * from the third prefab's transform and instantiates every prefab there, hidden, into a per-lane
 * list. It then starts that lane's activation loop. Each activation shows a random one of the
 * first three pooled cars, then starts a coroutine that waits and calls the same method again, so
 * every lane keeps re-arming itself while this component runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class vehiclemanager : MonoBehaviour
{
    public List<GameObject> carupwardlist;
    public List<GameObject> carlefttrackList;
    public GameObject[] car_Upward;
    public GameObject[] carlefttrack;
    public Vector3 car_up_pos, car_left_track_pos;
    int finalCar;

    public List<GameObject> snowCarlist1;
    public List<GameObject> snowCarlist2;
    public GameObject[] upcar;
    public GameObject[] downcar;
    public Vector3[] carpos;

    public List<GameObject> desertCarlist1;
    public List<GameObject> desertCarlist2;
    public GameObject[] up_dcar;
    public GameObject[] down_dcar;
    public Vector3[] car_dpos;

    void Start()
    {

        // A missing key reads as 0, and any value outside 1 to 3 matches no branch, so no traffic
        // is created.
        if (PlayerPrefs.GetInt("environment") == 1)
        {
            mainCarFunction();
        }
        else if (PlayerPrefs.GetInt("environment") == 2)
        {
            snowmainFunction();
        }
        else if (PlayerPrefs.GetInt("environment") == 3)
        {
            desertmainFunction();
        }
    }

    void mainCarFunction()
    {
        // Reading index 2 means each lane's prefab array needs at least three entries.
        car_up_pos = car_Upward[2].transform.position;
        car_upward_listed();
        car_up_active();

        // The left lane is pooled only after the upward lane has already shown its first car.
        car_left_track_pos = carlefttrack[2].transform.position;
        car_leftrack_listed();
        car_leftrack_active();
    }
    void snowmainFunction()
    {
        // Slot 0 holds the up lane's spawn point and slot 1 the down lane's, so carpos needs at
        // least two entries.
        carpos[0] = upcar[2].transform.position;
        carpos[1] = downcar[2].transform.position;
        snow_car_listed();
        carsnow_up_active();
        carsnow_down_active();
    }

    void desertmainFunction()
    {
        car_dpos[0] = up_dcar[2].transform.position;
        car_dpos[1] = down_dcar[2].transform.position;
        desert_car_listed();
        cardesert_up_active();
        cardesert_down_active();
    }



    /// <summary>
    /// Every copy starts hidden at the same point, and its list index matches its prefab's index.
    /// </summary>
    public void car_upward_listed()
    {
        for (int i = 0; i < car_Upward.Length; i++)
        {
            GameObject ob = Instantiate(car_Upward[i], car_up_pos, Quaternion.identity);
            ob.SetActive(false);
            carupwardlist.Add(ob);
        }
    }

    public void car_leftrack_listed()
    {
        // The count is fixed at four, so carlefttrack must hold at least four prefabs, although
        // only indices 0 to 2 are ever picked.
        for (int i = 0; i < 4; i++)
        {
            GameObject ob = Instantiate(carlefttrack[i], car_left_track_pos, Quaternion.identity);
            ob.SetActive(false);
            carlefttrackList.Add(ob);
        }
    }

    public void car_up_active()
    {
        // Integer Random.Range excludes its upper bound and yields 0, 1 or 2, so the list needs
        // three or more cars and any later ones are never shown.
        int r = Random.Range(0, 3);
        // If the picked car is already active, this round switches nothing on, but the timer below
        // is still re-armed.
        if (!carupwardlist[r].gameObject.activeInHierarchy)
        {
            carupwardlist[r].gameObject.SetActive(true);
        }

        // Each call starts one coroutine that calls back here, so the chain keeps one pending
        // timer per lane.
        StartCoroutine(activecar());
    }

    public void car_leftrack_active()
    {
        int r = Random.Range(0, 3);
        if (!carlefttrackList[r].gameObject.activeInHierarchy)
        {
            carlefttrackList[r].gameObject.SetActive(true);
        }

        StartCoroutine(activecarleft());
    }

    IEnumerator activecar()
    {
        // The city lanes wait six seconds; the snow and desert loops wait eight.
        yield return new WaitForSeconds(6);
        car_up_active();

    }

    IEnumerator activecarleft()
    {
        yield return new WaitForSeconds(6);
        car_leftrack_active();

    }

    /// <summary>
    /// The up and down pools are filled separately, each at its own stored spawn point.
    /// </summary>
    public void snow_car_listed()
    {
        for (int i = 0; i < upcar.Length; i++)
        {
            GameObject ob = Instantiate(upcar[i], carpos[0], Quaternion.identity);
            ob.SetActive(false);
            snowCarlist1.Add(ob);
        }

        for (int i = 0; i < downcar.Length; i++)
        {
            GameObject ob = Instantiate(downcar[i], carpos[1], Quaternion.identity);
            ob.SetActive(false);
            snowCarlist2.Add(ob);
        }

    }

    public void carsnow_up_active()
    {
        // Uses the same 0 to 2 pick as the city lanes, applied to the up-lane snow pool.
        int r = Random.Range(0, 3);
        if (!snowCarlist1[r].gameObject.activeInHierarchy)
        {
            snowCarlist1[r].gameObject.SetActive(true);
        }

        StartCoroutine(activecarsnow_up());
    }



    IEnumerator activecarsnow_up()
    {
        yield return new WaitForSeconds(8);
        carsnow_up_active();

    }

    public void carsnow_down_active()
    {
        int r = Random.Range(0, 3);
        if (!snowCarlist2[r].gameObject.activeInHierarchy)
        {
            snowCarlist2[r].gameObject.SetActive(true);
        }

        StartCoroutine(activecarsnow_down());
    }
    IEnumerator activecarsnow_down()
    {
        yield return new WaitForSeconds(8);
        carsnow_down_active();
    }

    /// <summary>
    /// Mirrors the snow pooling, with car_dpos supplying the two spawn points.
    /// </summary>
    public void desert_car_listed()
    {
        for (int i = 0; i < up_dcar.Length; i++)
        {
            GameObject ob = Instantiate(up_dcar[i], car_dpos[0], Quaternion.identity);
            ob.SetActive(false);
            desertCarlist1.Add(ob);
        }

        for (int i = 0; i < down_dcar.Length; i++)
        {
            GameObject ob = Instantiate(down_dcar[i], car_dpos[1], Quaternion.identity);
            ob.SetActive(false);
            desertCarlist2.Add(ob);
        }

    }

    public void cardesert_up_active()
    {
        int r = Random.Range(0, 3);
        if (!desertCarlist1[r].gameObject.activeInHierarchy)
        {
            desertCarlist1[r].gameObject.SetActive(true);
        }

        StartCoroutine(activecardesert_up());
    }



    IEnumerator activecardesert_up()
    {
        yield return new WaitForSeconds(8);
        cardesert_up_active();

    }

    /// <summary>
    /// The down-lane desert loop, re-armed every eight seconds through activecardesert_down.
    /// </summary>
    public void cardesert_down_active()
    {
        int r = Random.Range(0, 3);
        if (!desertCarlist2[r].gameObject.activeInHierarchy)
        {
            desertCarlist2[r].gameObject.SetActive(true);
        }

        StartCoroutine(activecardesert_down());
    }
    IEnumerator activecardesert_down()
    {
        yield return new WaitForSeconds(8);
        cardesert_down_active();
    }
}
