/*
 * Checks single rules the game rests on, either by setting fields and calling methods directly or
 * by starting levels from prefs and running frames through World's helpers. The rules covered are
 * level-based train delays, per-environment objects, traffic timing, car following, barrier
 * blocking, survival of the first managers on reload, and saved rating prefs. Theory data and
 * loops let one test body cover each environment.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the game's features rest on.
/// </summary>
public class RuleTests : World
{
    /// <summary>
    /// Each tuple sets the level and calls levelChecking directly. For example, level 10 must give
    /// 2 to 5 and level 13 must give 2 to 4, while level 21 must give the same 2 to 4 as level 20.
    /// </summary>
    [Fact]
    public void Train_delay_ranges_narrow_with_the_level_and_stay_beyond_20()
    {
        gamemanager gm = Level(1);
        foreach ((int level, int min, int max) in new[] { (1, 5, 8), (4, 3, 6), (8, 3, 5), (10, 2, 5), (13, 2, 4), (18, 2, 5), (20, 2, 4), (21, 2, 4) })
        {
            gm.level = level;
            gm.levelChecking();
            Assert.Equal((min, max), (gm.train1_minRange, gm.train1_maxRange));
        }
    }

    /// <summary>
    /// e is the zero-based environment index. For snow, e is 1, so the test reads camera 1, light
    /// pair 3 and star 2; for desert, e is 2, so it reads camera 2, light pair 5 and star 4.
    /// Clicking B2 and B4 must raise the second and fourth barriers of that environment to y 11.
    /// </summary>
    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void Snow_and_desert_levels_use_their_own_panel_camera_trains_barriers_lights_and_stars(int environment)
    {
        gamemanager gm = Level(environment, level: 5);
        int e = environment - 1;
        bool snow = environment == 2;
        Assert.Equal(new[] { false, snow, !snow }, gm.environmentpanel.Select(p => p.activeSelf));
        Assert.Same(gm.cam[e], gm.camera);
        Assert.True(gm.track3.activeSelf);
        Do("wait 6.2");
        Assert.True((snow ? gm.snowtrainList : gm.deserttrainList)[0].activeSelf);
        Assert.True((snow ? gm.train_particles : gm.train_desert_particles)[0].activeSelf);
        Do("click B2", "click B4", "button gamemanager grass_star_particle1");
        GameObject[] barriers = snow ? gm.snowBarriers : gm.desertBarriers;
        Assert.Equal(new[] { 1f, 11, 1, 11 }, barriers.Select(b => b.transform.position.y));
        Assert.Equal((false, true), (gm.redlight[2 * e + 1].activeSelf, gm.greenlight[2 * e + 1].activeSelf));
        Assert.True(gm.grassstarparticles[2 * e].activeSelf);
    }

    /// <summary>
    /// Snow and desert each use two lanes of 3 and 4 cars with their own start positions and no
    /// upward grass lane. With every car hidden, each lane must release one car between 7.5 and 8.1
    /// s. Environment 4 matches none of these, so no active truck2 may exist.
    /// </summary>
    [Fact]
    public void Traffic_follows_the_environment_every_8_seconds_in_snow_and_desert_and_is_none_for_another_value()
    {
        foreach (int environment in new[] { 2, 3 })
        {
            Level(environment);
            vehiclemanager vm = Get<vehiclemanager>();
            List<GameObject>[] lanes = environment == 2 ? new[] { vm.snowCarlist1, vm.snowCarlist2 } : new[] { vm.desertCarlist1, vm.desertCarlist2 };
            Vector3[] starts = environment == 2 ? vm.carpos : vm.car_dpos;
            Assert.Equal((3, 4), (lanes[0].Count, lanes[1].Count));
            Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0) }, starts);
            Assert.Empty(vm.carupwardlist);
            foreach (GameObject car in lanes.SelectMany(l => l))
            {
                car.SetActive(false);
            }
            Do("wait 7.5");
            Assert.DoesNotContain(lanes.SelectMany(l => l), c => c.activeSelf);
            Do("wait 0.6");
            Assert.All(lanes, l => Assert.Single(l, c => c.activeSelf));
        }
        Level(4);
        Assert.DoesNotContain(Host.objects, g => g.activeInHierarchy && g.GetComponent<truck2>());
    }

    /// <summary>
    /// Raising B1 must let the waiting car go at once. A car probe 1.5 ahead stops it, and taking
    /// the probe away for only 0.5 s does not restart it. After the final removal the car must
    /// still be stopped at 1.1 s but moving by 1.3 s.
    /// </summary>
    [Fact]
    public void A_car_goes_on_at_once_after_a_barrier_but_only_1_2_seconds_after_a_car()
    {
        Level(1);
        Do("wait 2.5");
        truck2 car = Car(0);
        Do("click B1", "wait 0.1");
        Assert.True(car.check);
        GameObject other = Probe("car", car.transform.position + new Vector3(0, 0, 1.5f));
        Do("wait 0.1");
        Assert.False(car.check);
        other.SetActive(false);
        Do("wait 0.5");
        other.SetActive(true);
        Do("wait 1");
        Assert.False(car.check);
        other.SetActive(false);
        Do("wait 1.1");
        Assert.False(car.check);
        Do("wait 0.2");
        Assert.True(car.check);
    }

    /// <summary>
    /// Moving the lane 0 car to z 62 must hide its parent within 0.5 s in every environment, but
    /// only grass and snow must put the car back at z 0.
    /// </summary>
    [Theory]
    [InlineData(1, true)]
    [InlineData(2, true)]
    [InlineData(3, false)]
    public void The_rightwall_hides_a_car_and_puts_it_back_at_its_start_in_grass_and_snow_only(int environment, bool reset)
    {
        Level(environment);
        truck2 car = Car(0);
        car.transform.position = new Vector3(0, 0, 62);
        Do("wait 0.5");
        Assert.False(car.transform.parent.gameObject.activeSelf);
        Assert.Equal(reset, car.transform.position.z == 0);
    }

    /// <summary>
    /// A car-tagged probe in the B1 zone leaves bariercheck true. Stop probes in both zones must
    /// then keep B1 and B4 at y 1, and no open sound may be logged.
    /// </summary>
    [Fact]
    public void Barrier_zones_ignore_other_tags_and_a_blocked_B1_or_B4_refuses_clicks()
    {
        gamemanager gm = Level(1);
        Probe("car", new Vector3(0, 0, 12.5f));
        Do("wait 0.1");
        Assert.True(gm.bariercheck);
        Probe("stop", new Vector3(0, 0, 12.5f));
        Probe("stop", new Vector3(10, 0, 12.5f));
        Do("wait 0.1", "click B1", "click B4");
        Assert.Equal((1, 1), (gm.barrier1.transform.position.y, gm.barrier4.transform.position.y));
        Assert.False(Logged("barrieropen"));
    }

    /// <summary>
    /// Opening game_loading a second time must keep the first PopUpManager and leave exactly one
    /// object of each of these names.
    /// </summary>
    [Fact]
    public void A_reloaded_first_scene_keeps_the_first_PopUpManager_and_managers()
    {
        Program.Open("game_loading");
        Do("wait 0.1");
        PopUpManager first = Get<PopUpManager>();
        Program.Open("game_loading");
        Do("wait 0.1");
        Assert.Same(first, Get<PopUpManager>());
        foreach (string name in new[] { "PopupCanvas", "MusicManager", "SoundManager", "AdsManager" })
        {
            Assert.Single(Host.objects, g => g.name == name);
        }
    }

    /// <summary>
    /// The value must survive Host.Reset, so it has to be written when RatingNeverPressed runs.
    /// </summary>
    [Fact]
    public void Rating_never_is_saved_at_once_and_read_back_by_the_next_run()
    {
        Program.Open("game_loading");
        Do("wait 0.1", "button PopUpManager showRatingPopup", "button PopUpManager RatingNeverPressed");
        Assert.False(Get<PopUpManager>().popUpCanvas.activeSelf);
        Host.Reset();
        Assert.Equal(1, PlayerPrefs.GetInt("NeverRate"));
    }
}
