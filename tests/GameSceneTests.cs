/*
 * These tests drive GameScene through the Game helper and the Host frame clock, checking the
 * player's controls, the scoring on hits, the spawned world, the equipment bought in the Menu, and
 * the pause panel. Most tests start with quiet set so the spawners stay off and every object in
 * play is one the test made itself with Game.Make from a spawner's prefab. Positions are then set
 * by hand to force contacts, water or falls, and each check follows one or more frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests
{
    /// <summary>
    /// Offsets from the player: ahead is 2.3 units forward on z, where an attack lands, and beside
    /// is 0.9 units back, where the body touches; -beside puts an object 0.9 units forward.
    /// </summary>
    static readonly Vector3 ahead = new Vector3(0, 0, 2.3f), beside = new Vector3(0, 0, -0.9f);

    [Fact]
    public void SoundWaitsForTheSpawnBarAndGiftsComeEvery30Seconds()
    {
        // Sending isShowNotice as "2" before the scene opens is what lets the timed gift notice
        // appear later in this test.
        Game.Start("GameScene", () => Host.Send("LorbetraPay", "javaToU3d_isShowNotice", "2"), quiet: true);
        PlayerPrefs.SetInt("Credits", 5);
        // The checks bracket two times: sound and the WaitSpawn object change between 12.3 s and
        // 12.7 s, and the notice appears between 29.5 s (12.3 + 0.4 + 16.8) and 30.1 s.
        Host.Run(12.3f);
        Assert.Equal((0f, "5"), (AudioListener.volume, Game.Find<Text>("credits").text));
        Assert.NotNull(GameObject.Find("WaitSpawn"));
        Host.Run(0.4f);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Null(GameObject.Find("WaitSpawn"));
        Host.Run(16.8f);
        Assert.Null(GameObject.Find("NoticeUI(Clone)"));
        Host.Run(0.6f);
        Assert.NotNull(GameObject.Find("NoticeUI(Clone)"));
    }

    [Fact]
    public void ThumbWalksAndRunButtonRuns()
    {
        Game.Start("GameScene", quiet: true);
        var p = Game.Player;
        var animator = p.GetComponent<Animator>();
        var steps = Game.Find<AudioSource>("RootMotion");
        float x = p.position.x;
        // A thumb held 10 units right walks about 3 units in one second; holding runBt as well
        // moves the player about 8 more in the next second, so the total lands near 11.
        Host.Drag("moveThumb", 10, 0);
        Host.Run(1);
        Assert.InRange(p.position.x - x, 2.9f, 3.1f);
        // Step sounds play at pitch 0.7 while walking and 1.7 while running.
        Assert.Equal((true, true, 0.7f), (animator.GetBool("walk"), steps.isPlaying, steps.pitch));
        Host.Hold("runBt");
        Host.Run(1);
        Assert.InRange(p.position.x - x, 10.8f, 11.2f);
        Assert.Equal((true, 1.7f), (animator.GetBool("run"), steps.pitch));
        // Lifting the player 5 units off the ground must stop the step sound within 0.1 s.
        p.position += new Vector3(0, 5, 0);
        Host.Run(0.1f);
        Assert.False(steps.isPlaying);
    }

    [Fact]
    public void AttackIsLockedFor1Point2SecondsAndPaysForWhatItHits()
    {
        Game.Start("GameScene", quiet: true);
        var p = Game.Player;
        var animator = p.GetComponent<Animator>();
        // The first press starts the atk state; the press at 0.5 s is expected to do nothing, the
        // state is over by 1.1 s, and the press at 1.3 s attacks again.
        Game.Press("atkBt");
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("atk"));
        Assert.True(Game.Find<AudioSource>("atkSound").isPlaying);
        Host.Run(0.5f);
        Game.Press("atkBt");
        Host.Run(0.6f);
        Assert.False(animator.GetCurrentAnimatorStateInfo(0).IsName("atk"));
        Host.Run(0.2f);
        Game.Press("atkBt");
        Host.Frame();
        // Each object is placed ahead while the attack from the 1.3 s press is still live, and
        // Credits add up per hit: person +2 (to 2), building +1 (3), bomb +2 (5), animal +1 (6).
        var person = Game.Make(Game.Spawner<SpawnP1>().p1, p.position + ahead);
        Host.Frame();
        // A hit person turns into a physics ragdoll: its Animator is off, its bones stop being
        // kinematic and canBeDes is set.
        Assert.Equal((2, true, false, false), (Game.Credits, person.GetComponent<RagDollControll>().canBeDes, person.GetComponent<Animator>().enabled, person.transform.GetComponentInChildren<Rigidbody>().isKinematic));
        var building = Game.Make(Game.Spawner<Spawner>().bld1, p.position + ahead);
        Host.Frame();
        Assert.Equal(3, Game.Credits);
        // The building is thrown at speed 10 and the animal at 50, checked to two decimal places.
        Assert.Equal(10, building.GetComponent<Rigidbody>().velocity.magnitude, 2);
        var bomb = Game.Make(Game.Spawner<Spawner6>().bld6, p.position + ahead);
        Host.Frame();
        Assert.Equal(5, Game.Credits);
        Assert.False(bomb);
        var animal = Game.Make(Game.Spawner<SpawnA1>().anm1, p.position + ahead);
        Host.Frame();
        Assert.Equal(6, Game.Credits);
        Assert.Equal(50, animal.GetComponent<Rigidbody>().velocity.magnitude, 2);
    }

    [Fact]
    public void RammingPaysWhenRunningAndRagdollsAlways()
    {
        // DT is set to 1 before the scene opens; in this test the same building kind pays 2
        // credits, where the attack test pays 1 for its building without DT.
        Game.Start("GameScene", () => PlayerPrefs.SetInt("DT", 1), quiet: true);
        var p = Game.Player;
        // Touching an animal while only walking pays nothing but still plays the player's hit
        // sound.
        Game.Make(Game.Spawner<SpawnA1>().anm1, p.position + beside);
        Host.Frame();
        Assert.Equal(0, Game.Credits);
        Assert.True(p.GetComponent<AudioSource>().isPlaying);
        Host.Hold("runBt");
        Host.Frame();
        // With runBt held, the building placed just ahead pays 2 and is thrown at speed 10.
        var building = Game.Make(Game.Spawner<Spawner4>().bld4, p.position - beside);
        Host.Frame();
        Assert.Equal(2, Game.Credits);
        Assert.Equal(10, building.GetComponent<Rigidbody>().velocity.magnitude, 2);
        Host.Release("runBt");
        Host.Run(0.1f);
        // After runBt is let go the person touched beside the player takes Credits from 2 to 6 and
        // becomes a non-kinematic ragdoll.
        var person = Game.Make(Game.Spawner<SpawnP1>().p1, p.position + beside);
        Host.Frame();
        Assert.Equal(6, Game.Credits);
        Assert.False(person.transform.GetComponentInChildren<Rigidbody>().isKinematic);
    }

    [Fact]
    public void JumperMustBeBoughtAndBouncesThePenguin()
    {
        Game.Start("GameScene", quiet: true);
        // Without hasBuyJumper the button shows only a pop text and places no jumper object.
        Game.Press("jumperBtw");
        Assert.Equal(("请先到商店购买", null), (Game.Pop(), GameObject.FindGameObjectWithTag("jumper")));
        Game.Start("GameScene", () => PlayerPrefs.SetString("hasBuyJumper", "true"), quiet: true);
        var p = Game.Player;
        Game.Press("jumperBtw");
        var jumper = GameObject.FindGameObjectWithTag("jumper").transform;
        // The jumper appears at (3, 0.4, 3) from the player; pressing T after the player has moved
        // 5 units moves the same single jumper to that offset again.
        Assert.Equal(p.position + new Vector3(3, 0.4f, 3), jumper.position);
        p.position += new Vector3(5, 0, 0);
        Game.Press("T");
        Assert.Single(GameObject.FindGameObjectsWithTag("jumper"));
        Assert.Equal(p.position + new Vector3(3, 0.4f, 3), jumper.position);
        // Standing on the jumper gives an upward speed of 12.
        p.position = jumper.position;
        Host.Frame();
        Assert.Equal(12, p.GetComponent<Rigidbody>().velocity.y, 2);
    }

    [Fact]
    public void SledComesDrivesPaysAndResetsFromWater()
    {
        Game.Start("GameScene", () => PlayerPrefs.SetString("hasBuyXueqiao", "true"), quiet: true);
        var p = Game.Player;
        var sled = GameObject.FindGameObjectWithTag("car").transform;
        var drive = ETCInput.GetControlButton("DriveBt");
        Game.Press("callCar");
        // callCar puts the sled at (1, 2, -1) from the player and plays the horn; the drive button
        // stays hidden until the sled sits right beside the player.
        Assert.Equal(p.position + new Vector3(1, 2, -1), sled.position);
        Assert.True(Game.Find<AudioSource>("didi").isPlaying);
        Assert.False(drive.visible);
        sled.position = p.position + new Vector3(1, -0.4f, 0);
        Host.Frame();
        Assert.True(drive.visible);
        Game.Press("DriveBt");
        var cam = Camera.main.GetComponent<CameraFollow>();
        // Driving pulls the camera out to distance 5 and height 3, makes the player kinematic,
        // shows the car joystick and puts the player at drivePos.
        Assert.Equal((5f, 3f, true, true), (cam.distance, cam.height, p.GetComponent<Rigidbody>().isKinematic, ETCInput.GetControlJoystick("CarJS").visible));
        Assert.Equal(GameObject.Find("drivePos").transform.position, p.position);
        float x = sled.position.x;
        // A full car thumb moves the sled about 8 units in one second with its engine sound on,
        // and a bomb met while driving pays 2 credits.
        Host.Drag("carThumb", 10, 0);
        Host.Run(1);
        Assert.InRange(sled.position.x - x, 7.9f, 8.1f);
        Assert.True(sled.GetComponent<AudioSource>().isPlaying);
        Game.Make(Game.Spawner<Spawner6>().bld6, sled.position);
        Host.Frame();
        Assert.Equal(2, Game.Credits);
        Host.Drag("carThumb", 0, 0);
        Game.Press("DownCar");
        Host.Frame();
        // Leaving the sled sets the camera distance back to 2.5 and gives the player physics
        // again.
        Assert.Equal((2.5f, false), (cam.distance, p.GetComponent<Rigidbody>().isKinematic));
        // Putting the sled in water at x 450, y 27.5 sends it to the reset point with a pop text.
        sled.position = new Vector3(450, 27.5f, 0);
        Host.Frame();
        Assert.Equal((GameObject.Find("reset").transform.position, "雪橇已重置"), (sled.position, Game.Pop()));
    }

    [Fact]
    public void PenguinJumpsOnGroundAndSwimsInWater()
    {
        Game.Start("GameScene", quiet: true);
        var p = Game.Player;
        var body = p.GetComponent<Rigidbody>();
        // A ground jump gives an upward speed of 5 and plays the jump sound; the second press at
        // 0.5 s, likely still in the air, is expected to give 5 as well.
        Game.Press("jumpBt");
        Assert.Equal((5f, true), (body.velocity.y, Game.Find<AudioSource>("Penguin_SLP").isPlaying));
        Host.Run(0.5f);
        Game.Press("jumpBt");
        Assert.Equal(5f, body.velocity.y);
        Host.Run(1.2f);
        Host.Hold("runBt");
        // A jump with runBt held gives 12 instead of 5.
        Game.Press("jumpBt");
        Assert.Equal(12f, body.velocity.y, 3);
        Host.Release("runBt");
        // At x 450 and y 27.9 the player is in water: within 0.1 s it floats at 26.8 with the swim
        // flag set and drag 100, and the down button replaces attack and jump.
        p.position = new Vector3(450, 27.9f, 0);
        Host.Run(0.1f);
        Assert.Equal((26.8f, true, 100f), (p.position.y, p.GetComponent<Animator>().GetBool("swim"), body.drag));
        Assert.Equal((true, false, false), (ETCInput.GetControlButton("down").visible, ETCInput.GetControlButton("atkBt").visible, ETCInput.GetControlButton("jumpBt").visible));
        Host.Hold("down");
        Host.Run(1);
        Host.Release("down");
        // One second of down moves the player from 26.8 to 22.8, 4 units per second, and sets fog
        // density 0.025; holding E for 1.5 s brings it back to 26.8 with no fog.
        Assert.Equal((22.8f, 0.025f), ((float)Math.Round(p.position.y, 1), RenderSettings.fogDensity));
        Host.Hold("E");
        Host.Run(1.5f);
        Assert.Equal((26.8f, 0f), (p.position.y, RenderSettings.fogDensity));
    }

    [Fact]
    public void SpawnersFillTheIslandAndThingsDropOntoIt()
    {
        // This test leaves the spawners on and, after 2 s, expects 20 of each building tag and of
        // a1, 50 of a2 and 50 rdCollider objects.
        Game.Start("GameScene");
        Host.Run(2);
        var counts = new[] { "bld1", "bld2", "bld3", "bld4", "bld5", "bld6", "a1", "a2", "rdCollider" }.Select(t => GameObject.FindGameObjectsWithTag(t).Length);
        Assert.Equal(new[] { 20, 20, 20, 20, 20, 20, 20, 50, 50 }, counts);
        var buildings = GameObject.FindGameObjectsWithTag("bld1");
        // bld1 buildings must sit within 320 units of x 0 and have dropped onto the ground level,
        // between 27.4 and 27.5.
        Assert.All(buildings, b => Assert.InRange(Math.Abs(b.transform.position.x), 0, 320));
        Assert.All(buildings, b => Assert.InRange(b.transform.position.y, 27.4f, 27.5f));
        var coins = GameObject.FindGameObjectsWithTag("gold");
        Assert.InRange(coins.Length, 1, 100);
        // Coins number between 1 and 100, and at most one of them is 150 units or more from the
        // player.
        Assert.InRange(coins.Count(c => Vector3.Distance(c.transform.position, Game.Player.position) >= 150), 0, 1);
    }

    [Fact]
    public void CoinsSpinSitAboveGroundAndPayWhenPickedUp()
    {
        Game.Start("GameScene", () => PlayerPrefs.SetInt("DT", 1), quiet: true);
        var p = Game.Player;
        // The player stands on ground at y 27.9 and the coin is dropped from 10 units higher;
        // after 1 s it hovers at 28.8 and has turned about 30 degrees.
        p.position = new Vector3(300, 27.9f, 0);
        var gold = Game.Spawner<GoldSpawner>().gold;
        var coin = Game.Make(gold, p.position + new Vector3(5, 10, 0));
        Host.Run(1);
        Assert.Equal(28.8f, coin.transform.position.y, 3);
        Assert.InRange(coin.transform.localEulerAngles.y, 29.5f, 30.5f);
        var far = Game.Make(gold, p.position + new Vector3(-200, 0, 0));
        var wet = Game.Make(gold, new Vector3(360, 29, 0));
        Host.Frame();
        // A coin 200 units from the player and one at x 360, y 29 are both gone after one frame.
        Assert.False(far || wet);
        coin.transform.position = p.position;
        // Both the spun coin, moved onto the player, and a new coin at the car are expected to be
        // picked up, bringing Golds to 4 with DT set.
        Game.Make(gold, GameObject.FindGameObjectWithTag("car").transform.position);
        Host.Frame();
        Assert.Equal((4, false, true), (Game.Golds, (bool)coin, p.GetComponent<AudioSource>().isPlaying));
    }

    [Fact]
    public void RagdollsWaitKinematicAndGoWhenKnockedOrLost()
    {
        Game.Start("GameScene", quiet: true);
        var prefab = Game.Spawner<SpawnP1>().p1;
        // A person that is not hit stays kinematic, while those made 60 units below the ground or
        // in water at x 450 are gone after one frame.
        var knocked = Game.Make(prefab, Game.Player.position + new Vector3(20, 0, 20));
        var fallen = Game.Make(prefab, new Vector3(0, -60, 0));
        var wet = Game.Make(prefab, new Vector3(450, 28, 0));
        Host.Frame();
        Assert.True(knocked.transform.GetComponentInChildren<Rigidbody>().isKinematic);
        Assert.False(fallen || wet);
        // Once canBeDes is set the ragdoll still exists at 5.9 s and is gone by 6.1 s.
        knocked.GetComponent<RagDollControll>().canBeDes = true;
        Host.Run(5.9f);
        Assert.True(knocked);
        Host.Run(0.2f);
        Assert.False(knocked);
    }

    [Fact]
    public void CameraStaysBehindAndAboveThePenguin()
    {
        Game.Start("GameScene", quiet: true);
        Game.Player.position += new Vector3(7, 0, 3);
        Host.Frame();
        // The camera keeps a fixed offset of (0, 1.5, -2.5) from the player after one frame.
        Assert.Equal(Game.Player.position + new Vector3(0, 1.5f, -2.5f), Camera.main.transform.position);
    }

    [Fact]
    public void PauseStopsTimeAndBackOpensTheMenu()
    {
        Game.Start("GameScene", () => Host.Send("LorbetraPay", "javaToU3d_isShowNotice", "1"), quiet: true);
        // Game.Pay installs an unpaid Activity, so every pay request made by pause is recorded and
        // answered "fail".
        var pay = Game.Pay();
        var bg = GameObject.Find("pauseBG").transform;
        Game.Tap("pause");
        // Pause stops time, shows the pause background at full scale, sends exactly one pay
        // request for point 100 and, with notices allowed, opens the notice.
        Assert.Equal((0f, Vector3.one, "u3dToJava_msg 100"), (Time.timeScale, bg.localScale, pay.calls.Single()));
        Assert.NotNull(GameObject.Find("NoticeUI(Clone)"));
        Game.Tap("resume");
        Assert.Equal((1f, Vector3.zero), (Time.timeScale, bg.localScale));
        var sound = Game.Find<Image>("sound");
        Game.Tap("sound");
        Assert.Equal((0f, "off"), (AudioListener.volume, sound.sprite.name));
        Game.Tap("sound");
        Assert.Equal((1f, "on"), (AudioListener.volume, sound.sprite.name));
        Game.Tap("pause");
        // Going back to the Menu from the pause panel must also set timeScale back to 1.
        Game.Tap("back");
        Host.Frame();
        Assert.Equal((1f, "Menu"), (Time.timeScale, Game.Scene));
    }
}
