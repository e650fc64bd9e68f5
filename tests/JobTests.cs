/*
 * Drives the game end to end through World's helpers. Each test opens scenes with Program.Open,
 * advances time or presses buttons, keys and clicks through Do command strings, then reads
 * component fields, the host log and the host's quit flag. Timing checks mostly bracket an event
 * between two waits, so a failure shows whether it came early or late. Level starts a level from
 * stored prefs, and Car and Probe find or place objects by position. World's constructor resets
 * the host and deletes the prefs file before each test, so no test sees another's state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing that the game does, from its start as the example joins it.
/// </summary>
public class JobTests : World
{
    /// <summary>
    /// Waits of 3.4 and then 0.2 seconds bracket the menu's arrival between 3.4 and 3.6 seconds, so
    /// a load that comes 0.1 s early or late fails.
    /// </summary>
    [Fact]
    public void Splash_loads_the_menu_after_3_5_seconds()
    {
        Program.Open("game_loading");
        Do("wait 3.4");
        Assert.Null(Get<gamemenu>());
        Do("wait 0.2");
        Assert.NotNull(Get<gamemenu>());
    }

    /// <summary>
    /// The volume is lowered to 0.2 only after the loading scene has run for 0.1 s, so the later
    /// check for 1 can pass only if opening the menu scene raises it again.
    /// </summary>
    [Fact]
    public void The_menu_turns_the_music_up()
    {
        Program.Open("game_loading");
        Do("wait 0.1");
        Get<MusicManager>().GetComponent<AudioSource>().volume = 0.2f;
        Program.Open("gamemenu");
        Do("wait 0.1");
        Assert.Equal(1, Get<MusicManager>().GetComponent<AudioSource>().volume);
    }

    /// <summary>
    /// The fader must not exist 0.9 s after the press and must be black by 1.1 s, and the level
    /// select's DemoScript must exist 0.5 s after that, which pins both when the fade starts and
    /// when the scene loads.
    /// </summary>
    [Fact]
    public void Play_sounds_animates_and_fades_to_the_level_select()
    {
        Menu();
        Do("button gamemenu playBtn");
        Assert.True(Logged("SoundManager plays button") && Logged("AnimContainer plays MenuUIUp"));
        Do("wait 0.9");
        Assert.Null(Get<Fader>());
        Do("wait 0.2");
        Assert.Equal(Color.black, Get<Fader>().fadeColor);
        Do("wait 0.5");
        Assert.NotNull(Get<DemoScript>());
    }

    /// <summary>
    /// Three link buttons are pressed on the menu and one inside a level. The log's "opens" lines
    /// must equal the AdsManager URLs in that order, so a button that opens the wrong page, or
    /// none, fails.
    /// </summary>
    [Fact]
    public void The_menu_and_level_buttons_open_the_pages()
    {
        Menu();
        Do("button gamemenu moreBtn", "button gamemenu privacypolicyBtn", "button gamemenu rateusBtn");
        Level(1);
        Do("button gamemanager morebtn");
        AdsManager ads = Get<AdsManager>();
        Assert.Equal(new[] { ads.moreAppsUrl, ads.privacyPolicyUrl, ads.rateUsUrl, ads.moreAppsUrl }.Select(u => "opens " + u),
            Host.log.Where(l => l.StartsWith("opens ")));
    }

    /// <summary>
    /// Shown lists only the active Image children of the pop-up canvas, so exactly the two quit
    /// buttons may be visible after Escape, and the interstitial ad must be logged at the same
    /// time.
    /// </summary>
    [Fact]
    public void Escape_on_the_menu_asks_to_quit_and_shows_an_ad()
    {
        Menu();
        Do("key Escape");
        PopUpManager popUp = Get<PopUpManager>();
        Assert.True(popUp.popUpCanvas.activeSelf);
        Assert.Equal("Alert", popUp.popUpHeadingText.text);
        Assert.Equal("Are you sure you want to quit this game?", popUp.popUpMessageText.text);
        Assert.Equal(new[] { "QuitYes", "QuitNo" }, Shown(popUp.popUpCanvas));
        Assert.True(Logged("an interstitial ad would show"));
    }

    /// <summary>
    /// The pop-ups are opened one after another on the same canvas. The checks prove that opening
    /// one hides the buttons of the one before, that OKPressed hides the canvas, and that quitGame
    /// sets the host's quit flag.
    /// </summary>
    [Fact]
    public void Pop_ups_show_only_their_own_buttons_then_hide_and_quit_quits()
    {
        Program.Open("game_loading");
        Do("wait 0.1", "button PopUpManager showRatingPopup");
        PopUpManager popUp = Get<PopUpManager>();
        Assert.Equal(new[] { "RateYes", "RateLater", "RateNever" }, Shown(popUp.popUpCanvas));
        Do("button PopUpManager DisplayPopUp");
        Assert.Equal(new[] { "OK" }, Shown(popUp.popUpCanvas));
        Do("button PopUpManager displayApplicationQuitPopup");
        Assert.Equal(new[] { "QuitYes", "QuitNo" }, Shown(popUp.popUpCanvas));
        Do("button PopUpManager OKPressed");
        Assert.False(popUp.popUpCanvas.activeSelf);
        Do("button PopUpManager quitGame");
        Assert.True(Host.quit);
    }

    /// <summary>
    /// When levelManager is opened directly, GoFade must be fading in white 0.5 s after the press
    /// while DemoScript still exists, and the gamemanager scene must be loaded by 1.2 s after the
    /// press.
    /// </summary>
    [Fact]
    public void GoFade_fades_with_its_colour_then_loads_its_scene()
    {
        Program.Open("game_loading");
        Program.Open("levelManager");
        Do("wait 0.1", "button DemoScript GoFade", "wait 0.5");
        Assert.Equal(Color.white, Get<Fader>().fadeColor);
        Assert.NotNull(Get<DemoScript>());
        Do("wait 0.7");
        Assert.NotNull(Get<gamemanager>());
    }

    /// <summary>
    /// Branch is attached to Root before the direct Target, and a second Target sits one level
    /// deeper under Branch. Getting the direct one therefore proves that children are searched
    /// before grandchildren. Leaf, three levels down, proves the search reaches deeper levels, and
    /// a name that is absent gives null.
    /// </summary>
    [Fact]
    public void FindChildByRecursive_looks_at_direct_children_first_and_gives_null_when_none()
    {
        Transform root = new GameObject("Root").transform;
        Transform branch = new GameObject("Branch").transform;
        Transform deep = new GameObject("Target").transform;
        Transform direct = new GameObject("Target").transform;
        Transform leaf = new GameObject("Leaf").transform;
        branch.parent = root;
        deep.parent = branch;
        // This is attached after Branch, so a search that entered Branch first would return deep
        // instead.
        direct.parent = root;
        leaf.parent = deep;
        Assert.Same(direct, root.FindChildByRecursive("Target"));
        Assert.Same(leaf, root.FindChildByRecursive("Leaf"));
        Assert.Null(root.FindChildByRecursive("Missing"));
    }

    /// <summary>
    /// The assertions expect a stop probe at x 0 to clear bariercheck and one at x 10 to clear
    /// bariercheck1 instead. At x 30 the probe is outside both zones, so both flags must return to
    /// true.
    /// </summary>
    [Fact]
    public void A_stop_collider_in_a_barrier_zone_blocks_that_barrier_until_it_leaves()
    {
        gamemanager gm = Level(1);
        GameObject stop = Probe("stop", new Vector3(0, 0, 12.5f));
        Do("wait 0.1");
        Assert.Equal((false, true), (gm.bariercheck, gm.bariercheck1));
        stop.transform.position = new Vector3(10, 0, 12.5f);
        Do("wait 0.1");
        Assert.Equal((true, false), (gm.bariercheck, gm.bariercheck1));
        stop.transform.position = new Vector3(30, 0, 0);
        Do("wait 0.1");
        Assert.Equal((true, true), (gm.bariercheck, gm.bariercheck1));
    }

    /// <summary>
    /// The target of 5 keeps the count of 1 below the target. At 2.5 s the lane 0 car must be
    /// waiting with check false and z between 9 and 9.5. Once B1 and B2 are clicked it must be
    /// counted and shown as "1" within 7.5 s. 4 s later its parent must be hidden and the car back
    /// at the origin.
    /// </summary>
    [Fact]
    public void A_car_stops_at_a_closed_barrier_crosses_when_opened_is_counted_and_recycled()
    {
        gamemanager gm = Level(1, target: 5);
        Do("wait 2.5");
        truck2 car = Car(0);
        Assert.False(car.check);
        Assert.InRange(car.transform.position.z, 9, 9.5f);
        Do("click B1", "click B2", "wait 7.5");
        Assert.Equal(1, gm.carCount);
        Assert.Equal("1", gm.carcounttxt.text);
        Do("wait 4");
        Assert.False(car.transform.parent.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 0, 0), car.transform.position);
    }

    /// <summary>
    /// The upward lane pools 3 cars and the left lane pools 4, and any left-lane car that is hidden
    /// must sit at its lane start. After every upward car is hidden, the waits of 5.5 and 0.6 s
    /// bracket the next release between 5.5 and 6.1 s.
    /// </summary>
    [Fact]
    public void Traffic_pools_each_lane_hidden_at_its_start_and_shows_a_car_every_6_seconds()
    {
        Level(1);
        vehiclemanager vm = Get<vehiclemanager>();
        Assert.Equal((3, 4), (vm.carupwardlist.Count, vm.carlefttrackList.Count));
        Assert.Equal((new Vector3(0, 0, 0), new Vector3(10, 0, 0)), (vm.car_up_pos, vm.car_left_track_pos));
        Assert.Single(vm.carupwardlist, c => c.activeSelf);
        Assert.All(vm.carlefttrackList.Where(c => !c.activeSelf), c => Assert.Equal(vm.car_left_track_pos, c.transform.position));
        vm.carupwardlist.ForEach(c => c.SetActive(false));
        Do("wait 5.5");
        Assert.DoesNotContain(vm.carupwardlist, c => c.activeSelf);
        Do("wait 0.6");
        Assert.Single(vm.carupwardlist, c => c.activeSelf);
    }

    /// <summary>
    /// Environment 1 is grass with level 2, 60 s and a target of 3. Only the first panel is active,
    /// camera 0 is in use, the three grass trains start hidden, track3 is off, the train range is 4
    /// to 6 and the music starts at 0.2. The "23" log line must be absent at 0.1 s and present by
    /// 1.3 s.
    /// </summary>
    [Fact]
    public void A_level_starts_from_the_prefs_in_its_environment()
    {
        gamemanager gm = Level(1, level: 2, time: 60, target: 3);
        Assert.Equal(0.2f, Get<MusicManager>().GetComponent<AudioSource>().volume);
        Assert.Equal(new[] { true, false, false }, gm.environmentpanel.Select(p => p.activeSelf));
        Assert.Equal(("2", "60", "3"), (gm.leveltxt.text, gm.timertxt.text, gm.targetcartxt.text));
        Assert.Same(gm.cam[0], gm.camera);
        Assert.Equal(3, gm.grasstrainList.Count);
        Assert.DoesNotContain(gm.grasstrainList, t => t.activeSelf);
        Assert.Equal((4, 6), (gm.train1_minRange, gm.train1_maxRange));
        Assert.False(gm.track3.activeSelf);
        Assert.False(gm.tutorialpanel.activeSelf);
        Assert.False(Logged("23"));
        Do("wait 1.2");
        Assert.True(Logged("23"));
    }

    /// <summary>
    /// A y of 11 means raised and 1 means lowered. Each click on B1 toggles the barrier, plays the
    /// matching sound and swaps the first red and green lights.
    /// </summary>
    [Fact]
    public void Clicking_a_barrier_lifts_it_and_again_lowers_it_with_its_sound_and_lights()
    {
        gamemanager gm = Level(1);
        Do("click B1");
        Assert.Equal(11, gm.barrier1.transform.position.y);
        Assert.True(Logged("GameManager plays barrieropen"));
        Assert.Equal((false, true), (gm.redlight[0].activeSelf, gm.greenlight[0].activeSelf));
        Do("click B1");
        Assert.Equal(1, gm.barrier1.transform.position.y);
        Assert.True(Logged("GameManager plays barrierclose"));
        Assert.Equal((true, false), (gm.redlight[0].activeSelf, gm.greenlight[0].activeSelf));
    }

    /// <summary>
    /// Two grass train runs are pressed at 7 s. Neither train may show 3.9 s later, but by 6.1 s
    /// both must show with their particles, and exactly two more horns must have played. Counting
    /// horn and "23" lines before each step keeps earlier runs out of the totals. threeeee must add
    /// one "23" line between 0.9 and 1.1 s after its press.
    /// </summary>
    [Fact]
    public void A_train_run_warns_sounds_and_shows_its_pooled_train_and_threeeee_runs_one_a_second_later()
    {
        gamemanager gm = Level(1);
        Do("wait 7", "button gamemanager grass_train_run 1", "button gamemanager grass_train_run 2", "wait 3.9");
        Assert.False(gm.grasstrainList[1].activeSelf || gm.grasstrainList[2].activeSelf);
        int horns = Host.log.Count(l => l == "SoundManager plays trainhorn");
        Do("wait 2.2");
        Assert.True(gm.grasstrainList[1].activeSelf && gm.train_grass_particles[1].activeSelf);
        Assert.True(gm.grasstrainList[2].activeSelf && gm.train_grass_particles[2].activeSelf);
        Assert.Equal(horns + 2, Host.log.Count(l => l == "SoundManager plays trainhorn"));
        Do("wait 4");
        Assert.False(gm.train_grass_particles[2].activeSelf);
        int runs = Host.log.Count(l => l == "23");
        Do("button gamemanager threeeee", "wait 0.9");
        Assert.Equal(runs, Host.log.Count(l => l == "23"));
        Do("wait 0.2");
        Assert.Equal(runs + 1, Host.log.Count(l => l == "23"));
    }

    /// <summary>
    /// Each listing call fills a pool of five, and each activation shows exactly one train, plus
    /// both arrows and a horn. A hidden trainList1 gets a train again within 6.1 s.
    /// right_train2_active then shows nothing while a trainList1 train is active, and shows one
    /// once trainList1 is all hidden.
    /// </summary>
    [Fact]
    public void Side_trains_pool_five_and_show_a_hidden_one_with_its_arrow()
    {
        gamemanager gm = Level(1);
        Do("button gamemanager right_train_listed", "button gamemanager left_train_listed", "button gamemanager right_train2_listed");
        Assert.Equal((5, 5, 5), (gm.trainList1.Count, gm.trainlist2.Count, gm.trainlist3.Count));
        Do("button gamemanager right_train2_active");
        Assert.Single(gm.trainlist3, t => t.activeSelf);
        Do("button gamemanager right_train_active", "button gamemanager left_train_active");
        Assert.Single(gm.trainList1, t => t.activeSelf);
        Assert.Single(gm.trainlist2, t => t.activeSelf);
        Assert.True(gm.leftarow.activeSelf && gm.right_arrow.activeSelf && Logged("SoundManager plays trainhorn"));
        gm.trainList1.ForEach(t => t.SetActive(false));
        Do("wait 6.1");
        Assert.Single(gm.trainList1, t => t.activeSelf);
        gm.trainlist3.ForEach(t => t.SetActive(false));
        Do("button gamemanager right_train2_active");
        Assert.DoesNotContain(gm.trainlist3, t => t.activeSelf);
        gm.trainList1.ForEach(t => t.SetActive(false));
        Do("button gamemanager right_train2_active");
        Assert.Single(gm.trainlist3, t => t.activeSelf);
    }

    /// <summary>
    /// With 3 seconds the text reads "2" after 1 s. After 3 s the level is lost, the game-over
    /// panel shows and the time scale is 0.
    /// </summary>
    [Fact]
    public void The_timer_counts_down_and_at_zero_fails_the_level()
    {
        gamemanager gm = Level(1, time: 3);
        Do("wait 1");
        Assert.Equal("2", gm.timertxt.text);
        Do("wait 2");
        Assert.True(gm.isdead && gm.gameoverContainer.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// Setting carCount to 4 passes the target of 3 directly. The fader must appear between 1.9 and
    /// 2.1 s, and a second later the log must hold exactly one fade and one load of levelcomplete,
    /// even though the count stays above the target on every later frame.
    /// </summary>
    [Fact]
    public void Reaching_the_target_fades_once_to_levelcomplete_2_seconds_later()
    {
        gamemanager gm = Level(1, target: 3);
        gm.carCount = 4;
        Do("wait 1.9");
        Assert.Null(Get<Fader>());
        Do("wait 0.2");
        Assert.NotNull(Get<Fader>());
        Do("wait 1");
        Assert.Single(Host.log, l => l.StartsWith("fade to levelcomplete"));
        Assert.Single(Host.log, "scene levelcomplete");
    }

    /// <summary>
    /// With 1 second on the timer the level fails at 1 s. The rewarded video must undo that,
    /// restart time and set the timer near 30, allowing 0.1 s for frames already run. Declining
    /// brings the game-over panel back and freezes time.
    /// </summary>
    [Fact]
    public void A_watched_rewarded_video_gives_30_seconds_more_and_declining_fails()
    {
        gamemanager gm = Level(1, time: 1);
        Do("wait 1", "button gamemanager ShowRewardedVideo");
        Assert.False(gm.isdead);
        Assert.Equal(1, Time.timeScale);
        Assert.InRange(gm.timer, 29.9f, 30);
        Do("button gamemanager DoNotShowRewardedVideo");
        Assert.True(gm.gameoverContainer.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Pause_freezes_with_an_ad_resume_runs_and_restart_or_home_fade_away()
    {
        gamemanager gm = Level(1);
        Do("button gamemanager pausebtn");
        Assert.True(gm.pausepanel.activeSelf && Logged("an interstitial ad would show"));
        Assert.Equal(0, Time.timeScale);
        Do("button gamemanager resumebtn");
        Assert.False(gm.pausepanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Do("button gamemanager restart", "wait 0.5");
        Assert.Equal("scene scene_loading", Host.log.Last(l => l.StartsWith("scene ")));
        Do("wait 0.5", "button gamemanager homeBtn", "wait 0.5");
        Assert.Equal("scene game_loading", Host.log.Last(l => l.StartsWith("scene ")));
    }

    /// <summary>
    /// Grass level 1 shows the tutorial by 1.2 s with time frozen, and another second must leave
    /// the car's z and the timer text unchanged. After tutorialdisable, time runs and the out
    /// animation plays. The panel is still shown at 1.4 s but hidden by 1.6 s.
    /// </summary>
    [Fact]
    public void The_tutorial_freezes_grass_level_1_until_dismissed()
    {
        gamemanager gm = Level(1, level: 1);
        Do("wait 1.2");
        Assert.True(gm.tutorialpanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        (float z, string timer) = (Car(0).transform.position.z, gm.timertxt.text);
        Do("wait 1");
        Assert.Equal((z, timer), (Car(0).transform.position.z, gm.timertxt.text));
        Do("button gamemanager tutorialdisable");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Logged("TutorialHand plays TutorialOut"));
        Do("wait 1.4");
        Assert.True(gm.tutorialpanel.activeSelf);
        Do("wait 0.2");
        Assert.False(gm.tutorialpanel.activeSelf);
    }

    /// <summary>
    /// 0.2 s after gamovrr the first camera must have moved. The game-over panel must appear
    /// between 1.4 and 1.6 s together with the interstitial ad, by which time the camera is back
    /// where it started.
    /// </summary>
    [Fact]
    public void A_crash_shakes_the_camera_then_shows_game_over_with_an_ad()
    {
        gamemanager gm = Level(1);
        Vector3 rest = gm.cam[0].transform.position;
        Do("button gamemanager gamovrr", "wait 0.2");
        Assert.NotEqual(rest, gm.cam[0].transform.position);
        Do("wait 1.2");
        Assert.False(gm.gameoverContainer.activeSelf);
        Do("wait 0.2");
        Assert.True(gm.gameoverContainer.activeSelf && Logged("an interstitial ad would show"));
        Assert.Equal(rest, gm.cam[0].transform.position);
    }

    /// <summary>
    /// The two particle buttons light the first two of the six grass stars, and all six must be off
    /// again by 2.1 s.
    /// </summary>
    [Fact]
    public void Car_hit_stars_show_for_2_seconds()
    {
        gamemanager gm = Level(1);
        Do("button gamemanager grass_star_particle1", "button gamemanager grass_star_particle2");
        Assert.Equal(new[] { true, true, false, false, false, false }, gm.grassstarparticles.Select(s => s.activeSelf));
        Do("wait 2.1");
        Assert.DoesNotContain(gm.grassstarparticles, s => s.activeSelf);
    }
}
