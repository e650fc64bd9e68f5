/*
 * Runs one level of a train, barrier and car game. At start it reads the chosen environment (1, 2
 * or 3) and that environment's level from PlayerPrefs, then shows the matching panel, picks a
 * camera, pools three inactive trains and sets the train delay range for the level. Each frame,
 * Update raycasts left clicks onto objects named B1 to B4, toggles the hit barrier through the
 * environment's click method, checks the car target and counts the timer down. Trains are released
 * by coroutines that wait a random number of seconds, then activate a pooled train with particles
 * and a horn. Running out of time pauses the game, and a completed rewarded video adds 30 seconds
 * and resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using EZCameraShake;
using UnityEngine.UI;

public class gamemanager : MonoBehaviour
{
    public Camera camera;
    public GameObject barrier1, barrier2, barrier3, barrier4;
    public GameObject train1, train2, train3;
    public GameObject leftarow,right_arrow;
    public GameObject track3;
    /// <summary>
    /// Open state of barriers 1 to 4: 0 means lowered or never clicked, and 1 means raised. The
    /// grass, snow and desert click handlers all share these flags.
    /// </summary>
    int counter1 = 0, counter2 = 0, counter3 = 0, counter4 = 0;

    public Vector3 train1pos, trainpos2,trainpos3;
    public List<GameObject> trainList1;
    public List<GameObject> trainlist2;
    public List<GameObject> trainlist3;
    /// <summary>
    /// When true, clicks are ignored and the countdown stops. timerplay sets it when time runs out,
    /// and UserCompleteRewardedVideo clears it.
    /// </summary>
    public bool isdead;
    /// <summary>
    /// Set by levelChecking and passed to the int overload of Random.Range, whose max is exclusive.
    /// For example, level 1 (5, 8) gives a wait of 5, 6 or 7 seconds.
    /// </summary>
    public int train1_minRange, train1_maxRange;
    /// <summary>
    /// Read from a per-environment PlayerPrefs key. It is also the suffix of the "time" and "L_car"
    /// keys that give the level's time limit and car target.
    /// </summary>
    public int level;
    public Text leveltxt;
    public GameObject[] environmentpanel;
    public GameObject gameoverContainer;
    /// <summary>
    /// Compared every frame in Update against PlayerPrefs "L_car" + level. It is public and is not
    /// changed in this class.
    /// </summary>
    public int carCount;
    public Text carcounttxt, targetcartxt;
    public GameObject carhit;
    public Text timertxt;
    public float timer;

    //Environment Grass
    public GameObject[] redlight, greenlight;

    //Snow
    public GameObject[] trainSnow;
    /// <summary>
    /// One particle object per snow track, indexed by track number.
    /// </summary>
    public GameObject[] train_particles;
    /// <summary>
    /// Filled from the trainSnow prefabs' positions in snowMainFunction, so it needs at least three
    /// slots.
    /// </summary>
    public Vector3[] SnowTrainpos;
    public List<GameObject> snowtrainList;
    public int rng;
    public int disablecheck;
    public GameObject[] snowBarriers;

    //Desert
    public GameObject[] desertBarriers;
    /// <summary>
    /// Set by Update to 0 to 3 for B1 to B4 just before the snow or desert click handler runs. It
    /// selects which barrier that handler toggles.
    /// </summary>
    int clickedBarrier;

    //Camera
    public Camera[] cam;

    //Desert
    public GameObject[] traindesert;
    public GameObject[] train_desert_particles;
    public Vector3[] desesttrainpos;
    public List<GameObject> deserttrainList;

    //Grassland
    public GameObject[] train_grass;
    public GameObject[] train_grass_particles;
    public Vector3[] grassTrainpos;
    public List<GameObject> grasstrainList;
    /// <summary>
    /// Two entries per environment: grass uses 0 and 1, snow 2 and 3, desert 4 and 5.
    /// </summary>
    public GameObject[] grassstarparticles;

    public AudioClip barrieropen, barrierclose;
    /// <summary>
    /// bariercheck gates clicks on B1 and bariercheck1 gates clicks on B4. B2 and B3 have no gate.
    /// </summary>
    public bool bariercheck = true;
    public bool bariercheck1 = true;
    /// <summary>
    /// doubletrainvalues rewrites T1 with 0 or 1.
    /// </summary>
    public int T1 = 1, T2;

    public GameObject tutorialpanel, Rewardedpanel, pausepanel;

    #region[Snow]
    /// <summary>
    /// Sets up the snow environment. Start calls levelChecking only after this returns, but the
    /// first train waits 1.2 s in firsttraincall before reading the delay range, so the range is
    /// already set by then.
    /// </summary>
    void snowMainFunction()
    {
        level = PlayerPrefs.GetInt("snowlevel");
        leveltxt.text = level.ToString();
        timer = PlayerPrefs.GetFloat("time" + level);
        timertxt.text = timer.ToString("F0");
        targetcartxt.text = PlayerPrefs.GetInt("L_car" + level).ToString();
        rng = Random.Range(0, 1);

        // These positions must be stored before snowTrainIns runs, because it spawns each clone at
        // SnowTrainpos[i].
        SnowTrainpos[0] = trainSnow[0].transform.position;
        SnowTrainpos[1] = trainSnow[1].transform.position;
        SnowTrainpos[2] = trainSnow[2].transform.position;

        camera = cam[1];

        snowTrainIns();
        StartCoroutine(firsttraincall());

        // From level 5 upward the third track is shown.
        if (level >= 5)
        {
            track3.SetActive(true);
            Debug.Log("three track");
        }
    }
    #endregion

    #region[Desert]
    /// <summary>
    /// Same sequence as snowMainFunction, but reads "desertlevel" and uses cam[2].
    /// </summary>
    void desertMainFunction()
    {
        level = PlayerPrefs.GetInt("desertlevel");
        leveltxt.text = level.ToString();
        timer = PlayerPrefs.GetFloat("time" + level);
        timertxt.text = timer.ToString("F0");
        targetcartxt.text = PlayerPrefs.GetInt("L_car" + level).ToString();
        rng = Random.Range(0, 1);
        desesttrainpos[0] = traindesert[0].transform.position;
        desesttrainpos[1] = traindesert[1].transform.position;
        desesttrainpos[2] = traindesert[2].transform.position;

        camera = cam[2];

        desertTrainIns();
        StartCoroutine(firsttraincall());

        if (level >= 5)
        {
            track3.SetActive(true);
            Debug.Log("three track");
        }
    }
    #endregion

    #region[GrassLand]
    /// <summary>
    /// Same sequence as the other environments, using cam[0], plus the tutorial coroutine, which
    /// only shows the panel on level 1.
    /// </summary>
    void grassMainFunction()
    {
        level = PlayerPrefs.GetInt("grasslevel");
        leveltxt.text = level.ToString();
        timer = PlayerPrefs.GetFloat("time" + level);
        timertxt.text = timer.ToString("F0");
        targetcartxt.text = PlayerPrefs.GetInt("L_car" + level).ToString();
        rng = Random.Range(0, 1);

        grassTrainpos[0] = train_grass[0].transform.position;
        grassTrainpos[1] = train_grass[1].transform.position;
        grassTrainpos[2] = train_grass[2].transform.position;

        camera = cam[0];

        StartCoroutine(showtutorialpanel());
        grassTrainIns();
        StartCoroutine(firsttraincall());

        if (level >= 5)
        {
            track3.SetActive(true);
            Debug.Log("three track");
        }
    }
    #endregion

    #region[LevelChecking]
    /// <summary>
    /// Maps levels 1 to 20 to a train delay range. Any other level leaves the fields at whatever
    /// values they already hold. For example, level 10 sets (2, 5), so each wait is 2, 3 or 4
    /// seconds.
    /// </summary>
    public void levelChecking()
    {
        if (level == 1)
        {
            train1_minRange = 5;
            train1_maxRange = 8;
        }
        if (level == 2)
        {
            train1_minRange = 4;
            train1_maxRange = 6;
        }
        if (level == 3)
        {
            train1_minRange = 4;
            train1_maxRange = 6;
        }
        if (level == 4)
        {
            train1_minRange = 3;
            train1_maxRange = 6;
        }
        if (level == 5)
        {
            train1_minRange = 3;
            train1_maxRange = 6;
        }
        if (level == 6)
        {
            train1_minRange = 3;
            train1_maxRange = 6;
        }
        if (level == 7)
        {
            train1_minRange = 3;
            train1_maxRange = 6;
        }
        if (level == 8)
        {
            train1_minRange = 3;
            train1_maxRange = 5;
        }
        if (level == 9)
        {
            train1_minRange = 3;
            train1_maxRange = 5;
        }
        if (level == 10)
        {
            train1_minRange = 2;
            train1_maxRange = 5;
        }
        if (level == 11)
        {
            train1_minRange = 2;
            train1_maxRange = 5;
        }
        if (level == 12)
        {
            train1_minRange = 2;
            train1_maxRange = 5;
        }
        if(level == 13)
        {
            train1_minRange = 2;
            train1_maxRange = 4;
        }
        if (level == 14)
        {
            train1_minRange = 2;
            train1_maxRange = 4;
        }
        if (level == 15)
        {
            train1_minRange = 2;
            train1_maxRange = 4;
        }
        if (level == 16)
        {
            train1_minRange = 2;
            train1_maxRange = 4;
        }
        if (level == 17)
        {
            train1_minRange = 2;
            train1_maxRange = 4;
        }
        if (level == 18)
        {
            train1_minRange = 2;
            train1_maxRange = 5;
        }
        if (level == 19)
        {
            train1_minRange = 2;
            train1_maxRange = 4;
        }
        if (level == 20)
        {
            train1_minRange = 2;
            train1_maxRange = 4;
        }
     }
    #endregion

    #region[Start]
    /// <summary>
    /// An environment value other than 1, 2 or 3 sets up no panel, no camera and no trains, but
    /// levelChecking still runs.
    /// </summary>
    void Start()
    {
        // Lowers the music to 0.2 during play; gamemenu sets it back to 1. This throws if no
        // MusicManager is active in the scene.
        FindObjectOfType<MusicManager>().GetComponent<AudioSource>().volume = 0.2f;

        if (PlayerPrefs.GetInt("environment") == 1)
        {
            foreach (GameObject go in environmentpanel)
            {
                go.SetActive(false);
            }
            environmentpanel[0].SetActive(true);
            grassMainFunction();
        }
        else if(PlayerPrefs.GetInt("environment") == 2)
        {
            foreach (GameObject go in environmentpanel)
            {
                go.SetActive(false);
            }
            environmentpanel[1].SetActive(true);
            snowMainFunction();
        }
        else if (PlayerPrefs.GetInt("environment") == 3)
        {
            foreach (GameObject go in environmentpanel)
            {
                go.SetActive(false);
            }
            environmentpanel[2].SetActive(true);
            desertMainFunction();
        }
        levelChecking();
    }

    #endregion

    #region[Update]
    private void Update()
    {
        if (!isdead)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The ray comes from the active environment's camera, and the hit object's name
                // decides which barrier is toggled.
                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit Hit;
                if (Physics.Raycast(ray, out Hit))
                {
                    // B1 is handled only while bariercheck is true.
                    if (Hit.transform.name == "B1" && bariercheck == true)
                    {
                        if (PlayerPrefs.GetInt("environment") == 1)
                        {
                            barrier1_Click();
                        }
                        else if (PlayerPrefs.GetInt("environment") == 2)
                        {
                            // clickedBarrier must be set before the shared handler is called,
                            // because the handler picks its branch from it.
                            clickedBarrier = 0;
                            snowbarrierClick();
                        }
                        else if(PlayerPrefs.GetInt("environment") == 3)
                        {
                            clickedBarrier = 0;
                            Debug.Log("dadasss");
                            desertbarrierClick();
                        }
                    }
                    if (Hit.transform.name == "B2")
                    {
                        if (PlayerPrefs.GetInt("environment") == 1)
                        {
                            barrier2_Click();
                        }
                        else if (PlayerPrefs.GetInt("environment") == 2)
                        {
                            clickedBarrier = 1;
                            snowbarrierClick();
                        }
                        else if (PlayerPrefs.GetInt("environment") == 3)
                        {
                            clickedBarrier = 1;
                            desertbarrierClick();
                        }
                    }
                    if (Hit.transform.name == "B3")
                    {
                        if (PlayerPrefs.GetInt("environment") == 1)
                        {
                            barrier3_Click();
                        }
                        else if (PlayerPrefs.GetInt("environment") == 2)
                        {
                            clickedBarrier = 2;
                            snowbarrierClick();
                        }
                        else if (PlayerPrefs.GetInt("environment") == 3)
                        {
                            clickedBarrier = 2;
                            desertbarrierClick();
                        }
                    }
                    // B4 is handled only while bariercheck1 is true.
                    if (Hit.transform.name == "B4" && bariercheck1 == true)
                    {
                        if (PlayerPrefs.GetInt("environment") == 1)
                        {
                            barrier4_Click();
                        }
                        else if (PlayerPrefs.GetInt("environment") == 2)
                        {
                            clickedBarrier = 3;
                            snowbarrierClick();
                        }
                        else if (PlayerPrefs.GetInt("environment") == 3)
                        {
                            clickedBarrier = 3;
                            desertbarrierClick();
                        }
                    }
                }
            }
        }

        // This check runs whether or not isdead is set. Once the target is reached, it starts
        // another completelevel coroutine every frame until the scene changes.
        if (carCount >= PlayerPrefs.GetInt("L_car" + level))
        {
            StartCoroutine(completelevel());
        }

        timerplay();
    }
    #endregion

    #region[grassLand]
    /// <summary>
    /// Makes one inactive clone per track 0 to 2. Its list index is the track number that
    /// grassRunTrain uses.
    /// </summary>
    void grassTrainIns()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject train = Instantiate(train_grass[i], grassTrainpos[i], Quaternion.identity);
            train.SetActive(false);
            grasstrainList.Add(train);
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a pause (timeScale 0) holds the train back. Activating a
    /// clone that is already active changes nothing.
    /// </summary>
    IEnumerator grassRunTrain(int track)
    {
        Debug.Log("24");
        yield return new WaitForSeconds(Random.Range(train1_minRange, train1_maxRange));
        StartCoroutine(grassTrainParticle(track));
        grasstrainList[track].SetActive(true);
    }
    public void grass_train_run(int track)
    {
        Debug.Log("23");
        StartCoroutine(grassRunTrain(track));
    }

    #endregion

    #region[Snow]
    /// <summary>
    /// Snow version of grassRunTrain. It waits a random delay from the level's range, then shows
    /// the track's particles and activates that track's pooled train.
    /// </summary>
    IEnumerator snowRunTrain(int track)
    {
        yield return new WaitForSeconds(Random.Range(train1_minRange, train1_maxRange));
        StartCoroutine(snowTrainParticle(track));
        snowtrainList[track].SetActive(true);
    }

    void snowTrainIns()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject train = Instantiate(trainSnow[i], SnowTrainpos[i], Quaternion.identity);
            train.SetActive(false);
            snowtrainList.Add(train);
        }
    }

    /// <summary>
    /// Shows one track's particles and horn. After 4 s it hides every snow particle object,
    /// including any started by another track in the meantime.
    /// </summary>
    IEnumerator snowTrainParticle(int track)
    {
        train_particles[track].SetActive(true);
        FindObjectOfType<SoundManager>().trainhornClip();
        yield return new WaitForSeconds(4f);
        foreach (GameObject go in train_particles)
        {
            go.SetActive(false);
        }
    }

    public void snow_train_run(int track)
    {
        StartCoroutine(snowRunTrain(track));
    }
    #endregion

    #region[Desert]
    void desertTrainIns()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject train = Instantiate(traindesert[i], desesttrainpos[i], Quaternion.identity);
            train.SetActive(false);
            deserttrainList.Add(train);
        }
    }

    IEnumerator desertRunTrain(int track)
    {
        yield return new WaitForSeconds(Random.Range(train1_minRange, train1_maxRange));
        StartCoroutine(desertTrainParticle(track));
        deserttrainList[track].SetActive(true);
    }

    public void desert_train_run(int track)
    {
        StartCoroutine(desertRunTrain(track));
    }
    #endregion

    #region[RunTime]
    /// <summary>
    /// Grass version of the particle and horn burst. It hides all grass particle objects after 4 s.
    /// </summary>
    IEnumerator grassTrainParticle(int track)
    {
        train_grass_particles[track].SetActive(true);
        FindObjectOfType<SoundManager>().trainhornClip();
        yield return new WaitForSeconds(4f);
        foreach (GameObject go in train_grass_particles)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Desert version of the particle and horn burst. It hides all desert particle objects after 4
    /// s.
    /// </summary>
    IEnumerator desertTrainParticle(int track)
    {
        train_desert_particles[track].SetActive(true);
        FindObjectOfType<SoundManager>().trainhornClip();
        yield return new WaitForSeconds(4f);
        foreach (GameObject go in train_desert_particles)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Pools five inactive train1 clones at train1pos. This must run before right_train_active,
    /// which indexes trainList1.
    /// </summary>
    public void right_train_listed()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject train = Instantiate(train1, train1pos, Quaternion.identity);
            train.SetActive(false);
            trainList1.Add(train);
        }
    }

    /// <summary>
    /// Pools five inactive train3 clones at trainpos3 for right_train2_active.
    /// </summary>
    public void right_train2_listed()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject train = Instantiate(train3, trainpos3, Quaternion.identity);
            train.SetActive(false);
            trainlist3.Add(train);
        }
    }

    /// <summary>
    /// Pools five inactive train2 clones at trainpos2 for left_train_active.
    /// </summary>
    public void left_train_listed()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject train = Instantiate(train2, trainpos2, Quaternion.identity);
            train.SetActive(false);
            trainlist2.Add(train);
        }
    }

    /// <summary>
    /// Waits a delay from the level's range, then calls right_train_active, which starts this
    /// coroutine again, forming a repeating loop.
    /// </summary>
    IEnumerator waitingrighttrain()
    {
        yield return new WaitForSeconds(Random.Range(train1_minRange, train1_maxRange));
        right_train_active();
    }

    /// <summary>
    /// The int overload gives a wait of 20 to 24 seconds before the next attempt from trainlist3.
    /// </summary>
    IEnumerator waitingright2_train()
    {
        yield return new WaitForSeconds(Random.Range(20, 25));
        right_train2_active();
    }

    /// <summary>
    /// Random.Range(0, 4) yields an index from 0 to 3. If that clone is already running, nothing
    /// spawns this round, but the next attempt is still scheduled.
    /// </summary>
    public void right_train_active()
    {
        int trainIndex = Random.Range(0, 4);

        if (trainList1[trainIndex].gameObject.active == false)
        {
            StartCoroutine(leftarrow());
            trainList1[trainIndex].gameObject.SetActive(true);
        }
        StartCoroutine(waitingrighttrain());
    }

    bool rightTrainRunning;

    /// <summary>
    /// Activates a trainlist3 clone only while no trainList1 train is active in the hierarchy.
    /// Either way it reschedules itself in 20 to 24 s.
    /// </summary>
    public void right_train2_active()
    {
        int trainIndex = Random.Range(0, 4);
        rightTrainRunning = false;

        for (int i = 0; i < trainList1.Count; i++)
        {
            if (trainList1[i].gameObject.activeInHierarchy)
            {
                rightTrainRunning = true;
            }
        }
        if (rightTrainRunning == false)
        {
            if (trainlist3[trainIndex].gameObject.active == false)
            {
                StartCoroutine(leftarrow());
                trainlist3[trainIndex].gameObject.SetActive(true);
            }
            StartCoroutine(waitingright2_train());
        }
        else if (rightTrainRunning == true)
        {
            StartCoroutine(waitingright2_train());
        }
    }

    /// <summary>
    /// Shows the left arrow and plays the horn for 3 s of scaled time. right_train_active and
    /// right_train2_active use it.
    /// </summary>
    IEnumerator leftarrow()
    {
        leftarow.SetActive(true);
        Debug.Log("start");
        FindObjectOfType<SoundManager>().trainhornClip();
        yield return new WaitForSeconds(3f);
        leftarow.SetActive(false);
    }

    IEnumerator rightarrow()
    {
        right_arrow.SetActive(true);
        Debug.Log("start");
        FindObjectOfType<SoundManager>().trainhornClip();
        yield return new WaitForSeconds(3f);
        right_arrow.SetActive(false);
    }

    /// <summary>
    /// Unlike the right-side methods, this does not reschedule itself, so each call is a single
    /// attempt.
    /// </summary>
    public void left_train_active()
    {
        int trainIndex = Random.Range(0, 4);

        if (trainlist2[trainIndex].gameObject.active == false)
        {
            StartCoroutine(rightarrow());
            trainlist2[trainIndex].gameObject.SetActive(true);
        }
    }

    #endregion

    #region[Grass]
    /// <summary>
    /// Toggles counter1. Raising swaps red light 0 for green and plays "up"; lowering reverses both
    /// and plays "down".
    /// </summary>
    public void barrier1_Click()
    {
        if (counter1 == 0)
        {
            barrierupclip();
            redlight[0].SetActive(false);
            greenlight[0].SetActive(true);
            counter1 = 1;
            barrier1.GetComponent<Animation>().Play("up");
        }
        else if (counter1 == 1)
        {
            barriercloseclip();
            redlight[0].SetActive(true);
            greenlight[0].SetActive(false);
            counter1 = 0;
            barrier1.GetComponent<Animation>().Play("down");
        }
    }

    /// <summary>
    /// Same toggle as barrier1_Click, for counter2 and light pair 1.
    /// </summary>
    public void barrier2_Click()
    {
        if (counter2 == 0)
        {
            barrierupclip();
            redlight[1].SetActive(false);
            greenlight[1].SetActive(true);
            counter2 = 1;
            barrier2.GetComponent<Animation>().Play("up");
        }
        else if (counter2 == 1)
        {
            barriercloseclip();
            redlight[1].SetActive(true);
            greenlight[1].SetActive(false);
            counter2 = 0;
            barrier2.GetComponent<Animation>().Play("down");
        }
    }

    /// <summary>
    /// Toggles counter3 and the barrier animation. This barrier has no lights.
    /// </summary>
    public void barrier3_Click()
    {
        if (counter3 == 0)
        {
            barrierupclip();
            counter3 = 1;
            barrier3.GetComponent<Animation>().Play("up");
        }
        else if (counter3 == 1)
        {
            barriercloseclip();
            counter3 = 0;
            barrier3.GetComponent<Animation>().Play("down");
        }
    }

    /// <summary>
    /// Toggles counter4 and the barrier animation. This barrier has no lights.
    /// </summary>
    public void barrier4_Click()
    {
        if (counter4 == 0)
        {
            barrierupclip();
            counter4 = 1;
            barrier4.GetComponent<Animation>().Play("up");
        }
        else if (counter4 == 1)
        {
            barriercloseclip();
            counter4 = 0;
            barrier4.GetComponent<Animation>().Play("down");
        }
    }
    #endregion

    #region[Timer]
    /// <summary>
    /// Time.deltaTime is already scaled, and it is multiplied by timeScale again. At timeScale 1
    /// the timer drops by deltaTime (about 0.0167 at 60 fps); at 0 it stops. The F0 format rounds,
    /// so a value of 0.4 displays as "0".
    /// </summary>
    public void timerplay()
    {
        if (!isdead)
        {
            timer = timer - 1f * Time.deltaTime * (Time.timeScale);
            timertxt.text = timer.ToString("F0");
            if (timer <= 0)
            {
                // isdead is set before LevelFailed, so this block runs only once until a reward
                // clears it.
                isdead = true;
                LevelFailed();
            }
        }
    }
    #endregion

    #region[LevelFailed]
    /// <summary>
    /// Pausing with timeScale 0 also freezes every WaitForSeconds coroutine and the countdown.
    /// </summary>
    public void LevelFailed()
    {
        gameoverContainer.SetActive(true);
        Rewardedpanel.SetActive(false);
        Time.timeScale = 0;
    }
    #endregion

    #region[Rewarded]
    /// <summary>
    /// Only requests the video from AdsManager. The reward itself is applied in
    /// UserCompleteRewardedVideo.
    /// </summary>
    public void ShowRewardedVideo()
    {
        FindObjectOfType<AdsManager>().ShowRewardedVideo();
    }
    public void DoNotShowRewardedVideo()
    {
        LevelFailed();
    }

    /// <summary>
    /// Adds 30 s to the timer (for example, from 0 to 30), resumes time and clears isdead, so
    /// clicks and the countdown work again.
    /// </summary>
    public void UserCompleteRewardedVideo()
    {
        timer = timer + 30;
        Time.timeScale = 1;
        Rewardedpanel.SetActive(false);
        isdead = false;
    }
    #endregion

    #region[Snow]
    /// <summary>
    /// Four independent if/else pairs, each guarded by clickedBarrier, so only the pair for the
    /// clicked barrier runs. Barriers 0 and 1 also swap light pairs 2 and 3.
    /// </summary>
    public void snowbarrierClick()
    {
        if (counter1 == 0 && clickedBarrier == 0)
        {
            barrierupclip();
            redlight[2].SetActive(false);
            greenlight[2].SetActive(true);
            counter1 = 1;
            snowBarriers[0].GetComponent<Animation>().Play("up");
        }
        else if (counter1 == 1 && clickedBarrier == 0)
        {
            barriercloseclip();
            redlight[2].SetActive(true);
            greenlight[2].SetActive(false);
            counter1 = 0;
            snowBarriers[0].GetComponent<Animation>().Play("down");
        }

        if (counter2 == 0 && clickedBarrier == 1)
        {
            barrierupclip();
            Debug.Log("ray");
            redlight[3].SetActive(false);
            greenlight[3].SetActive(true);
            counter2 = 1;
            snowBarriers[1].GetComponent<Animation>().Play("up");
        }
        else if (counter2 == 1 && clickedBarrier == 1)
        {
            barriercloseclip();
            redlight[3].SetActive(true);
            greenlight[3].SetActive(false);
            counter2 = 0;
            snowBarriers[1].GetComponent<Animation>().Play("down");
        }

        if (counter3 == 0 && clickedBarrier == 2)
        {
            barrierupclip();
            counter3 = 1;
            snowBarriers[2].GetComponent<Animation>().Play("up");
        }
        else if (counter3 == 1 && clickedBarrier == 2)
        {
            barriercloseclip();
            counter3 = 0;
            snowBarriers[2].GetComponent<Animation>().Play("down");
        }
        if (counter4 == 0 && clickedBarrier == 3)
        {
            barrierupclip();
            counter4 = 1;
            snowBarriers[3].GetComponent<Animation>().Play("up");
        }
        else if (counter4 == 1 && clickedBarrier == 3)
        {
            barriercloseclip();
            counter4 = 0;
            snowBarriers[3].GetComponent<Animation>().Play("down");
        }
    }
    #endregion

    #region[Desert]
    /// <summary>
    /// Same structure as snowBarrierClick, using desertBarriers and light pairs 4 and 5.
    /// </summary>
    public void desertbarrierClick()
    {
        if (counter1 == 0 && clickedBarrier == 0)
        {
            barrierupclip();
            redlight[4].SetActive(false);
            greenlight[4].SetActive(true);
            counter1 = 1;
            desertBarriers[0].GetComponent<Animation>().Play("up");
        }
        else if (counter1 == 1 && clickedBarrier == 0)
        {
            barriercloseclip();
            redlight[4].SetActive(true);
            greenlight[4].SetActive(false);
            counter1 = 0;
            desertBarriers[0].GetComponent<Animation>().Play("down");
        }

        if (counter2 == 0 && clickedBarrier == 1)
        {
            barrierupclip();
            Debug.Log("ray");
            redlight[5].SetActive(false);
            greenlight[5].SetActive(true);
            counter2 = 1;
            desertBarriers[1].GetComponent<Animation>().Play("up");
        }
        else if (counter2 == 1 && clickedBarrier == 1)
        {
            barriercloseclip();
            redlight[5].SetActive(true);
            greenlight[5].SetActive(false);
            counter2 = 0;
            desertBarriers[1].GetComponent<Animation>().Play("down");
        }

        if (counter3 == 0 && clickedBarrier == 2)
        {
            barrierupclip();
            counter3 = 1;
            desertBarriers[2].GetComponent<Animation>().Play("up");
        }
        else if (counter3 == 1 && clickedBarrier == 2)
        {
            barriercloseclip();
            counter3 = 0;
            desertBarriers[2].GetComponent<Animation>().Play("down");
        }
        if (counter4 == 0 && clickedBarrier == 3)
        {
            barrierupclip();
            counter4 = 1;
            desertBarriers[3].GetComponent<Animation>().Play("up");
        }
        else if (counter4 == 1 && clickedBarrier == 3)
        {
            barriercloseclip();
            counter4 = 0;
            desertBarriers[3].GetComponent<Animation>().Play("down");
        }
    }
    #endregion

    #region[Buttons]
    /// <summary>
    /// Freezes scaled time, shows the pause panel and requests an ad.
    /// </summary>
    public void pausebtn()
    {
        FindObjectOfType<SoundManager>().ButtonSoundClip();
        Time.timeScale = 0;
        pausepanel.SetActive(true);
        FindObjectOfType<AdsManager>().ShowAds();
    }

    public void resumebtn()
    {
        FindObjectOfType<SoundManager>().ButtonSoundClip();
        Time.timeScale = 1;
        pausepanel.SetActive(false);
    }

    /// <summary>
    /// timeScale is restored before the fade because it is a global setting that carries into the
    /// next scene.
    /// </summary>
    public void homeBtn()
    {
        FindObjectOfType<SoundManager>().ButtonSoundClip();
        Time.timeScale = 1;
        Initiate.Fade("game_loading", Color.black, 3.0f);
    }

    /// <summary>
    /// Restores timeScale and fades to "scene_loading".
    /// </summary>
    public void restart()
    {
        FindObjectOfType<SoundManager>().ButtonSoundClip();
        Time.timeScale = 1;
        Initiate.Fade("scene_loading", Color.black, 3.0f);
    }

    /// <summary>
    /// Restores timeScale, plays the button sound and forwards to AdsManager.MoreApps.
    /// </summary>
    public void morebtn()
    {
        Time.timeScale = 1;
        FindObjectOfType<SoundManager>().ButtonSoundClip();
        FindObjectOfType<AdsManager>().MoreApps();
    }

    /// <summary>
    /// timeScale must be restored first, because Invoke runs on scaled time and would never fire
    /// while it is 0.
    /// </summary>
    public void tutorialdisable()
    {
        Time.timeScale = 1;
        tutorialpanel.transform.GetChild(0).GetComponent<Animation>().Play("TutorialOut");
        Invoke("TutorialOff", 1.5f);
    }

    void TutorialOff()
    {
        tutorialpanel.SetActive(false);
    }
    #endregion

    #region[Delay]
    /// <summary>
    /// After 0.1 s, on level 1 only, shows the tutorial and then pauses 1.1 s later, leaving time
    /// for the panel to appear. tutorialdisable undoes the pause.
    /// </summary>
    IEnumerator showtutorialpanel()
    {
        yield return new WaitForSeconds(.1f);
        if (level == 1)
        {
            tutorialpanel.SetActive(true);
            yield return new WaitForSeconds(1.1f);
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Launches the first train on track 0 after 1.2 s. The environment values are exclusive, so at
    /// most one branch runs.
    /// </summary>
    IEnumerator firsttraincall()
    {
        if (PlayerPrefs.GetInt("environment") == 1)
        {
            yield return new WaitForSeconds(1.2f);
            grass_train_run(0);
        }
        else if (PlayerPrefs.GetInt("environment") == 2)
        {
            yield return new WaitForSeconds(1.2f);
            snow_train_run(0);
        }
        if (PlayerPrefs.GetInt("environment") == 3)
        {
            yield return new WaitForSeconds(1.2f);
            desert_train_run(0);
        }
    }

    /// <summary>
    /// Shows the game-over panel and an ad 1.5 s after gamovrr starts it.
    /// </summary>
    IEnumerator gameover()
    {
        yield return new WaitForSeconds(1.5f);
        gameoverContainer.SetActive(true);
        FindObjectOfType<AdsManager>().ShowAds();
    }
    #endregion

    #region[Extras]
    public void gamovrr()
    {
        // Shakes the camera with magnitude 2, roughness 2, a 0.1 s fade-in and a 1 s fade-out,
        // then starts the delayed game-over.
        CameraShaker.Instance.ShakeOnce(2, 2, .1f, 1);
        StartCoroutine(gameover());
    }

    #region[CarHit]
    /// <summary>
    /// Chooses the star effect by environment: index 0, 2 or 4. Each call starts its own coroutine
    /// that hides the effect 2 s later.
    /// </summary>
    public void grass_star_particle1()
    {
        if(PlayerPrefs.GetInt("environment") == 1)
        {
            grassstarparticles[0].SetActive(true);
            StartCoroutine(grass_star_particle_disable());
        }
        else if (PlayerPrefs.GetInt("environment") == 2)
        {
            grassstarparticles[2].SetActive(true);
            StartCoroutine(grass_star_particle_disable());
        }
        else if (PlayerPrefs.GetInt("environment") == 3)
        {
            grassstarparticles[4].SetActive(true);
            StartCoroutine(grass_star_particle_disable());
        }
    }

    /// <summary>
    /// Re-reads the environment to hide the same index after 2 s.
    /// </summary>
    IEnumerator grass_star_particle_disable()
    {
        if (PlayerPrefs.GetInt("environment") == 1)
        {
            yield return new WaitForSeconds(2f);
            grassstarparticles[0].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("environment") == 2)
        {
            yield return new WaitForSeconds(2f);
            grassstarparticles[2].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("environment") == 3)
        {
            yield return new WaitForSeconds(2f);
            grassstarparticles[4].SetActive(false);
        }
    }

    /// <summary>
    /// Same as grass_star_particle1, but uses index 1, 3 or 5.
    /// </summary>
    public void grass_star_particle2()
    {
        if (PlayerPrefs.GetInt("environment") == 1)
        {
            grassstarparticles[1].SetActive(true);
            StartCoroutine(grass_star_particle2_disable());
        }
        else if (PlayerPrefs.GetInt("environment") == 2)
        {
            grassstarparticles[3].SetActive(true);
            StartCoroutine(grass_star_particle2_disable());
        }
        else if (PlayerPrefs.GetInt("environment") == 3)
        {
            grassstarparticles[5].SetActive(true);
            StartCoroutine(grass_star_particle2_disable());
        }
    }

    IEnumerator grass_star_particle2_disable()
    {
        if (PlayerPrefs.GetInt("environment") == 1)
        {
            yield return new WaitForSeconds(2f);
            grassstarparticles[1].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("environment") == 2)
        {
            yield return new WaitForSeconds(2f);
            grassstarparticles[3].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("environment") == 3)
        {
            yield return new WaitForSeconds(2f);
            grassstarparticles[5].SetActive(false);
        }
    }
    #endregion
    #endregion

    #region[level complete]
    /// <summary>
    /// Waits 2 s, then fades to the "levelcomplete" scene.
    /// </summary>
    IEnumerator completelevel()
    {
        yield return new WaitForSeconds(2f);
        Initiate.Fade("levelcomplete", Color.black, 3.0f);
    }
    #endregion

    #region[Conditions]
    /// <summary>
    /// Starts a snow train on track 0 or 1, then after 1 s sets T1 to 0 or 1.
    /// </summary>
    IEnumerator doubletrainvalues()
    {
        StartCoroutine(snowRunTrain(Random.Range(0, 2)));
        yield return new WaitForSeconds(1f);
        T1 = Random.Range(0, 2);
    }
    #endregion

    #region[3train]
    public void threeeee()
    {
        StartCoroutine(threetrain());
    }

    /// <summary>
    /// After 1 s, runs a grass train on track 0 or 1 through the first active gamemanager found.
    /// </summary>
    IEnumerator threetrain()
    {
        yield return new WaitForSeconds(1f);
        FindObjectOfType<gamemanager>().grass_train_run(Random.Range(0, 2));
    }
    #endregion

    #region[Barrier]
    /// <summary>
    /// Swaps the clip on this object's AudioSource and plays it. A quick second click restarts the
    /// source and cuts off the earlier sound.
    /// </summary>
    public void barrierupclip()
    {
        GetComponent<AudioSource>().clip = barrieropen;
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Plays the close sound on the same AudioSource, replacing any open sound that is still
    /// playing.
    /// </summary>
    public void barriercloseclip()
    {
        GetComponent<AudioSource>().clip = barrierclose;
        GetComponent<AudioSource>().Play();
    }
    #endregion
}
