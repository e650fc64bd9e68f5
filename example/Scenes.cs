/*
 * The scenes, built in code with just the objects and inspector values that the scripts use, and no
 * art. In the level every environment has the same ground plan, seen from above: two lanes (x 0 and
 * x 10) whose cars drive up (+z) from z 0 over the tracks (z 20, 24, 28). B1 and B4 close the lanes
 * before the tracks, each with a barrier zone beyond it; B2 and B3 close them after the tracks. All
 * cars then cross the pass line, and the first lane's cars meet the rightwall.
 */
using UnityEngine;
using UnityEngine.UI;
using EZCameraShake;

public static class Scenes
{
    /// <summary>
    /// Host.LoadNow calls the builder of the scene asked for after destroying every object not kept
    /// across loads, so each builder starts from a world that holds just the kept objects.
    /// </summary>
    public static void Register()
    {
        Host.scenes["game_loading"] = GameLoading;
        Host.scenes["gamemenu"] = GameMenu;
        // The full game's level select: its GoFade starts the level that the PlayerPrefs name.
        Host.scenes["levelManager"] = () => Make("LevelSelect").AddComponent<DemoScript>().scene = "scene_loading";
        Host.scenes["scene_loading"] = Level;
        Host.scenes["levelcomplete"] = () => { };
    }

    /// <summary>
    /// Objects made inactive get no Awake or Start until they and every parent are active, because
    /// Frame only wakes behaviours on objects active in the hierarchy.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, Vector3 at = default, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = at;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// If either box is a trigger, a touch sends OnTrigger messages to both objects; two solid
    /// boxes send OnCollisionEnter instead.
    /// </summary>
    static GameObject Box(string name, GameObject parent, Vector3 at, Vector3 size, string tag, bool trigger)
    {
        GameObject go = Make(name, parent, at);
        go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    static GameObject[] Many(string name, int count, Vector3 first = default, Vector3 step = default)
    {
        GameObject[] many = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Names count from 1 and positions step from first: Many("Train", 3, (-20,0,20),
            // (0,0,4)) gives Train1 at z 20, Train2 at z 24 and Train3 at z 28, all inactive.
            many[i] = Make(name + (i + 1), null, first + step * i, false);
        }
        return many;
    }

    static void GameLoading()
    {
        Make("GameLoading").AddComponent<game_loading>();
        // MusicManager, SoundManager and AdsManager each call DontDestroyOnLoad in Awake, so they
        // outlive the next scene load, and a copy built while one exists destroys itself.
        AudioSource music = Make("MusicManager").AddComponent<AudioSource>();
        music.clip = new AudioClip("music");
        music.gameObject.AddComponent<MusicManager>();
        SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
        sound.gameObject.AddComponent<AudioSource>();
        sound.buttonClip = new AudioClip("button");
        sound.trainhorn = new AudioClip("trainhorn");
        Make("AdsManager").AddComponent<AdsManager>();

        PopUpManager popUp = Make("PopupCanvas").AddComponent<PopUpManager>();
        // The panel starts inactive, so its heading, message and buttons stay inactive in the
        // hierarchy until the panel is set active.
        GameObject panel = popUp.popUpCanvas = Make("PopUpPanel", popUp.gameObject, active: false);
        popUp.popUpHeadingText = Make("Heading", panel).AddComponent<Text>();
        popUp.popUpMessageText = Make("Message", panel).AddComponent<Text>();
        popUp.okButton = Make("OK", panel).AddComponent<Image>();
        popUp.appQuitYesButton = Make("QuitYes", panel).AddComponent<Image>();
        popUp.appQuitNoButton = Make("QuitNo", panel).AddComponent<Image>();
        popUp.rateYesButton = Make("RateYes", panel).AddComponent<Image>();
        popUp.rateLaterButton = Make("RateLater", panel).AddComponent<Image>();
        popUp.rateNeverButton = Make("RateNever", panel).AddComponent<Image>();
    }

    static void GameMenu()
    {
        gamemenu menu = Make("GameMenu").AddComponent<gamemenu>();
        GameObject container = Make("AnimContainer");
        container.AddComponent<Animation>();
        // The menu's AnimContainer field is not public, so reflection sets it as the inspector
        // would.
        typeof(gamemenu).GetField("AnimContainer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(menu, container);
    }

    static void Level()
    {
        gamemanager gm = Make("GameManager").AddComponent<gamemanager>();
        gm.gameObject.AddComponent<AudioSource>();
        gm.barrieropen = new AudioClip("barrieropen");
        gm.barrierclose = new AudioClip("barrierclose");
        gm.leveltxt = Make("LevelText").AddComponent<Text>();
        gm.timertxt = Make("TimerText").AddComponent<Text>();
        gm.carcounttxt = Make("CarCountText").AddComponent<Text>();
        gm.carcounttxt.text = "0";
        gm.targetcartxt = Make("TargetCarText").AddComponent<Text>();
        gm.tutorialpanel = Make("TutorialPanel", active: false);
        Make("TutorialHand", gm.tutorialpanel).AddComponent<Animation>();
        gm.Rewardedpanel = Make("RewardedPanel", active: false);
        gm.pausepanel = Make("PausePanel", active: false);
        gm.gameoverContainer = Make("GameOver", active: false);
        gm.track3 = Make("Track3", null, new Vector3(0, 0, 28), false);
        gm.leftarow = Make("LeftArrow", active: false);
        gm.right_arrow = Make("RightArrow", active: false);

        gm.cam = new Camera[3];
        for (int i = 0; i < gm.cam.Length; i++)
        {
            // All three cameras hang at x 5, midway between the lanes at x 0 and x 10, and at
            // height 50; only the first gets a CameraShaker.
            gm.cam[i] = Make("Camera" + (i + 1), null, new Vector3(5, 50, 30)).AddComponent<Camera>();
        }
        gm.cam[0].gameObject.AddComponent<CameraShaker>();

        // One train a track, pooled by every environment; the side trains come in from the right
        // (train1, train3) and the left (train2).
        gm.train_grass = gm.trainSnow = gm.traindesert = Many("Train", 3, new Vector3(-20, 0, 20), new Vector3(0, 0, 4));
        gm.grassTrainpos = new Vector3[3];
        gm.SnowTrainpos = new Vector3[3];
        gm.desesttrainpos = new Vector3[3];
        gm.train_grass_particles = Many("GrassWarning", 3);
        gm.train_particles = Many("SnowWarning", 3);
        gm.train_desert_particles = Many("DesertWarning", 3);
        gm.train1 = Make("RightTrain", active: false);
        gm.train2 = Make("LeftTrain", active: false);
        gm.train3 = Make("RightTrain2", active: false);
        gm.train1pos = gm.trainpos3 = new Vector3(40, 0, 24);
        gm.trainpos2 = new Vector3(-40, 0, 20);
        gm.grassstarparticles = Many("Stars", 6);

        gm.environmentpanel = new GameObject[3];
        gm.redlight = new GameObject[6];
        gm.greenlight = new GameObject[6];
        gm.snowBarriers = new GameObject[4];
        gm.desertBarriers = new GameObject[4];
        GameObject[] grassBarriers = new GameObject[4];
        // Each environment builds its own four barriers. The grass set goes into a local array
        // because gamemanager takes it as barrier1 to barrier4, while snow and desert fill
        // gamemanager's arrays directly.
        for (int e = 0; e < gm.environmentpanel.Length; e++)
        {
            Environment(gm, e, new[] { grassBarriers, gm.snowBarriers, gm.desertBarriers }[e]);
        }
        gm.barrier1 = grassBarriers[0];
        gm.barrier2 = grassBarriers[1];
        gm.barrier3 = grassBarriers[2];
        gm.barrier4 = grassBarriers[3];

        vehiclemanager vm = Make("VehicleManager").AddComponent<vehiclemanager>();
        // Lane x 0 gets three cars and lane x 10 gets four; each group of three fields names one
        // shared array.
        vm.car_Upward = vm.upcar = vm.up_dcar = Cars("UpCar", 0, 3);
        vm.carlefttrack = vm.downcar = vm.down_dcar = Cars("SecondCar", 10, 4);
        vm.carpos = new Vector3[2];
        vm.car_dpos = new Vector3[2];
    }

    static void Environment(gamemanager gm, int e, GameObject[] barriers)
    {
        GameObject panel = gm.environmentpanel[e] = Make(new[] { "Grass", "Snow", "Desert" }[e] + "Panel");
        for (int i = 0; i < barriers.Length; i++)
        {
            // Barriers 0 and 1 sit in lane x 0 and 2 and 3 in lane x 10; 0 and 3 stand at z 10, 1
            // and 2 at z 36. For i = 2 this gives B3 at (10, 1, 36).
            Vector3 down = new Vector3(i < 2 ? 0 : 10, 1, i == 0 || i == 3 ? 10 : 36);
            barriers[i] = Box("B" + (i + 1), panel, down, new Vector3(4, 2, 1), "break", true);
            Animation animation = barriers[i].AddComponent<Animation>();
            // The down clip keeps the barrier at y 1, where its box (height 2) overlaps a truck
            // box at y 0 (height 1), since 1 < 1.5; up lifts it to y 11, clear of the cars.
            animation.clips["down"] = down;
            animation.clips["up"] = down + new Vector3(0, 10, 0);
        }
        // Each zone spans z 10 to 15 in its lane, just behind that lane's z 10 barrier. The zones
        // are untagged triggers that carry the barrier and barrier2 scripts.
        Box("BarrierZone", panel, new Vector3(0, 0, 12.5f), new Vector3(4, 2, 5), "Untagged", true).AddComponent<barrier>();
        Box("BarrierZone2", panel, new Vector3(10, 0, 12.5f), new Vector3(4, 2, 5), "Untagged", true).AddComponent<barrier2>();
        // The pass box is 20 wide around x 5, so it spans x -5 to 15 and meets cars in both lanes.
        Box("Pass", panel, new Vector3(5, 0, 44), new Vector3(20, 2, 1), "pass", true);
        // The rightwall covers only x -2 to 2, the first lane. It is solid, so a solid truck box
        // that reaches it gets OnCollisionEnter.
        Box("RightWall", panel, new Vector3(0, 0, 64), new Vector3(4, 2, 1), "rightwall", false);
        for (int i = 0; i < 2; i++)
        {
            // Lights are indexed 2e + i, so snow (e 1) fills slots 2 and 3; red starts on and
            // green off.
            gm.redlight[2 * e + i] = Make("RedLight" + (i + 1), panel);
            gm.greenlight[2 * e + i] = Make("GreenLight" + (i + 1), panel, active: false);
        }
    }

    /// <summary>
    /// Car prefabs at their lane's start. The truck's box is the car's front, tagged stop for the
    /// barrier zones; its body behind it is the car that the next one stops at.
    /// </summary>
    static GameObject[] Cars(string name, float lane, int count)
    {
        GameObject[] cars = Many(name, count, new Vector3(lane, 0, 0));
        foreach (GameObject car in cars)
        {
            GameObject truck = Box("Truck", car, default, new Vector3(2, 1, 1), "stop", false);
            truck.AddComponent<truck2>();
            // The body is a trigger 3 long, centred 2.5 behind the truck, covering z -4 to -1 from
            // the car. A following truck box starts to overlap it when its centre comes within 4.5
            // of the leading car's origin.
            Box("Body", truck, new Vector3(0, 0, -2.5f), new Vector3(2, 1, 3), "car", true);
        }
        return cars;
    }
}
