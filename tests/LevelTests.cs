/*
 * Tests for level scripts: each test builds a few game objects on the Scene base, wires their
 * fields, advances simulated time with Engine.Run and asserts on positions, animations, events and
 * shared statics. Scene's constructor adds an EnemyManager and a SoundManager holding three clips
 * before every test, and Dispose unloads the engine afterwards, so no objects carry over. Static
 * state such as CutSceneHandler events, SessionManager flags and PlayerPrefs outlives the scene,
 * so tests reset or unsubscribe what they touch.
 */
using System.Collections.Generic;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Run order matters because the scene and statics are shared, which is why Scene disables test
/// parallelization for the assembly.
/// </summary>
public class LevelTests : Scene
{
    [Fact]
    public void TheCutSceneMovesTheCameraFadesAndFinishes()
    {
        Transform camera = new GameObject("Camera").transform;
        Transform shot1 = new GameObject("Shot1").transform, shot2 = new GameObject("Shot2").transform;
        shot1.localPosition = new Vector3(1, 2, 3);
        shot2.localPosition = new Vector3(4, 5, 6);
        shot2.localEulerAngles = new Vector3(0, 90, 0);
        CutSceneHandler cut = Add<CutSceneHandler>("CutScene");
        cut.cutSceneCamera = camera;
        cut.cameraCoordinates1 = shot1;
        cut.cameraCoordinates2 = shot2;
        // With time1 = 2 and time2 = 3, the camera holds shot1 until 2 s, jumps to shot2 and fires
        // the fade, then finishes 3 s later, around 5 s in all.
        cut.time1 = 2;
        cut.time2 = 3;
        List<string> heard = new List<string>();
        CutSceneHandler.ShowLevelLoadFade onFade = time => heard.Add("fade " + time);
        CutSceneHandler.CutSceneFinished onFinished = () => heard.Add("finished");
        // The events are static, so the handlers must be removed again after the run or they would
        // keep adding to a dead list in later tests.
        CutSceneHandler.OnShowLevelLoadFade += onFade;
        CutSceneHandler.OnCutSceneFinished += onFinished;

        // 1.9 s is just short of time1, so nothing may have moved or fired yet; the next 0.2 s
        // crosses it.
        Engine.Run(1.9f);
        Assert.Equal(shot1.localPosition, camera.localPosition);
        Assert.Empty(heard);
        Engine.Run(0.2f);
        Assert.Equal(shot2.localPosition, camera.localPosition);
        Assert.Equal(shot2.localEulerAngles, camera.localEulerAngles);
        Assert.Equal(new[] { "fade 2" }, heard);
        Assert.True(cut.gameObject.activeSelf);
        Engine.Run(3);
        CutSceneHandler.OnShowLevelLoadFade -= onFade;
        CutSceneHandler.OnCutSceneFinished -= onFinished;

        // At about 5.1 s the fade fires a second time, still with 2, before the finished event,
        // and the cut scene object is deactivated.
        Assert.Equal(new[] { "fade 2", "fade 2", "finished" }, heard);
        Assert.False(cut.gameObject.activeSelf);
    }

    [Fact]
    public void ResumeGameSetsTheEnemiesWalking()
    {
        EnemyAI first = Enemy("First", EnemyAI.State.idle, Path(new Vector3(0, 0, 10)));
        EnemyAI second = Enemy("Second", EnemyAI.State.idle, Path(new Vector3(10, 0, 0)));
        CutSceneOver over = Add<CutSceneOver>("CutSceneOver");
        over.enemyAI = new[] { first, second };
        over.objToBeVisible = new GameObject("Hud");
        over.objToBeVisible.SetActive(false);
        // One frame lets the new components start before ResumeGame is called.
        Engine.Run(Engine.frame);

        over.ResumeGame();
        Engine.Run(1);

        // walkSpeed is 1, so one second of walking covers about one unit toward each waypoint; two
        // decimals of tolerance allow for frame steps.
        Assert.Equal(1, first.transform.position.z, 2);
        Assert.Equal(1, second.transform.position.x, 2);
        Assert.True(second.animation_.IsPlaying("walk"));
        Assert.True(over.objToBeVisible.activeSelf);
        // With objToBeVisible null, ResumeGame is expected to run without throwing.
        over.objToBeVisible = null;
        over.ResumeGame();
    }

    [Fact]
    public void ABurstTireStopsTheCarAndTheDriverRuns()
    {
        splineMove car = Add<splineMove>("Car");
        car.pathContainer = Path(new Vector3(0, 0, 100));
        car.speed = 10;
        car.StartMove();
        EnemyAI driver = Enemy("Driver", EnemyAI.State.idle, Path(new Vector3(0, 0, -10)));
        BurstTire burst = Add<BurstTire>("Tire");
        burst.sMToBeStop = car;
        burst.animation_ = burst.gameObject.AddComponent<Animation>();
        burst.nameOfAnim = "TireBurst";
        burst.carDoorAnim = Add<Animation>("Door");
        // The body animation sits under the driver so BurstTire can drive the driver's exit.
        burst.enemyCharAnim = Add<Animation>("Body", driver.transform);
        Engine.Run(1);

        // From the hit on, the car must stand still; the timeline that follows is door open near 5
        // s, ExitCar by about 6 s, door close near 9.5 s and the driver running near 11 s.
        burst.HitTire();
        float z = car.transform.position.z;
        Assert.True(burst.animation_.IsPlaying("TireBurst"));
        Engine.Run(4.9f);
        Assert.Equal(z, car.transform.position.z);
        Assert.False(burst.carDoorAnim.isPlaying);
        Engine.Run(0.2f);
        Assert.True(burst.carDoorAnim.IsPlaying("CriminalCarDoorOpenAnim"));
        Assert.False(burst.enemyCharAnim.isPlaying);
        Engine.Run(1);
        Assert.True(burst.enemyCharAnim.IsPlaying("ExitCar"));
        Engine.Run(3.3f);
        Assert.True(burst.carDoorAnim.IsPlaying("CriminalCarDoorOpenAnim"));
        Engine.Run(0.2f);
        Assert.True(burst.carDoorAnim.IsPlaying("CriminalCarDoorCloseAnim"));
        Engine.Run(1.3f);
        Assert.Equal(EnemyAI.State.idle, driver.currentState);
        Engine.Run(0.2f);
        Assert.Equal(EnemyAI.State.run, driver.currentState);
        Assert.True(driver.animation_.IsPlaying("run"));
    }

    [Fact]
    public void FreeModeSpawnsEnemiesInTurnOnTheNextPath()
    {
        PathManager[] paths = { Path(new Vector3(10, 0, 0)), Path(new Vector3(0, 0, 10)), Path(new Vector3(-10, 0, 0)) };
        FreeMode free = Add<FreeMode>("FreeMode");
        // FreeMode gets the inactive roots, not the EnemyAI objects, and activates them itself;
        // the null paths are replaced on spawn.
        free.enemies = new[] { Enemy("Bandit", EnemyAI.State.walk, null).transform.parent, Enemy("Rider", EnemyAI.State.walk, null).transform.parent };
        free.enemies[0].gameObject.SetActive(false);
        free.enemies[1].gameObject.SetActive(false);
        free.paths = paths;
        free.maxEnemies = 2;
        free.maxEscapeEnemies = 3;
        free.spawnTimeForNextEnemy = 1;
        Engine.Run(Engine.frame);

        // With spawnTimeForNextEnemy = 1, Bandit appears within 0.5 s on paths[0] and Rider a
        // second later on paths[1]; maxEnemies = 2 then stops further spawns.
        free.GenerateEnemies();
        Engine.Run(0.5f);
        Assert.Equal("Bandit", Spawned(paths[0]));
        Engine.Run(1);
        Assert.Equal("Rider", Spawned(paths[1]));
        Engine.Run(2);
        Assert.Equal(2, free.currentEnemies);
        Assert.Null(Object.FindObjectOfType<EnemyAI>());

        // A death frees a slot, and the next enemy appears at once, without running time, on the
        // third path.
        free.EnemyDied();
        Assert.Equal("Bandit", Spawned(paths[2]));
        free.IncrementEscapeEnemies();
        free.IncrementEscapeEnemies();
        Assert.True(free.isGameFail());
        free.IncrementEscapeEnemies();
        Assert.False(free.isGameFail());
        // After this second death no enemy is expected within two seconds.
        free.EnemyDied();
        Engine.Run(2);
        Assert.Null(Object.FindObjectOfType<EnemyAI>());
    }

    /// <summary>
    /// The one active spawn: it walks its path; it is set aside so the next one can be found.
    /// </summary>
    static string Spawned(PathManager path)
    {
        // FindObjectOfType skips inactive objects, so this returns the one spawn still active.
        EnemyAI ai = Object.FindObjectOfType<EnemyAI>();
        // A tenth of a second lets the spawn step off the origin along its path.
        Engine.Run(0.1f);
        Assert.Equal(path, ai.GetComponent<splineMove>().pathContainer);
        Assert.NotEqual(0, ai.transform.position.magnitude);
        // Deactivating the root hides this spawn from the next search.
        ai.transform.parent.gameObject.SetActive(false);
        return ai.name;
    }

    [Fact]
    public void TheHeaderKeepsTheCoinsAndOpensItsPanels()
    {
        GameObject bar = new GameObject("Header");
        // The bar stays inactive until its fields are wired, so its start-up code runs only at the
        // SetActive(true) below.
        bar.SetActive(false);
        HeaderFooter header = bar.AddComponent<HeaderFooter>();
        header.coinsText = bar.AddComponent<Text>();
        header.objectiveText = Add<Text>("Objective");
        header.successRewardText = Add<Text>("Reward");
        header.settings = new GameObject("Settings");
        header.coinDialog = Add<CoinScript>("CoinDialog").gameObject;
        header.settings.SetActive(false);
        header.coinDialog.SetActive(false);

        bar.SetActive(true);
        // With no stored coins the header shows and saves 750.
        Assert.Equal("750", header.coinsText.text);
        Assert.Equal(750, PlayerPrefs.GetInt("Coins", 0));
        header.TotalCoins = 900;
        Assert.Equal("900", header.coinsText.text);
        Assert.Equal(900, PlayerPrefs.GetInt("Coins", 0));
        // These static setters reach the active header instance.
        HeaderFooter.SetObjectiveText("Free the hostage");
        HeaderFooter.SetRewardText(500);
        Assert.Equal("Free the hostage", header.objectiveText.text);
        Assert.Equal("500", header.successRewardText.text);

        header.SettingsButtonClicked();
        header.MoreCashButtonClicked();
        Assert.True(header.settings.activeSelf);
        Assert.True(header.coinDialog.activeSelf);
        header.coinDialog.GetComponent<CoinScript>().CrossButtonClicked();
        Assert.False(header.coinDialog.activeSelf);
        // Settings, more cash and the cross button each played the first clip through the
        // SoundManager.
        Assert.Equal(new[] { clips[0], clips[0], clips[0] }, audio.played);
    }

    [Fact]
    public void TriggersAnswerThePlayerOnce()
    {
        Collider player = Add<Collider>("Player"), rock = Add<Collider>("Rock");
        // Only the tag tells the player from the rock; both are plain colliders.
        player.gameObject.tag = "Player";
        Checkpoint checkpoint = Add<Checkpoint>("Checkpoint");
        DoorAnimation doors = Add<DoorAnimation>("Doors"), openDoors = Add<DoorAnimation>("OpenDoors");
        doors.door1 = Add<Animation>("Door1").gameObject;
        openDoors.door2 = Add<Animation>("Door2").gameObject;
        openDoors.openDoors = true;
        GameObject river = Add<DrownEffect>("River").gameObject;
        SessionManager.isLevelFailed = false;
        Engine.Run(Engine.frame);
        // A DoorAnimation with openDoors set plays its second door at start, without any trigger.
        Assert.True(openDoors.door2.GetComponent<Animation>().isPlaying);

        // Sends the trigger message to all three objects so one call tests them together.
        void Enter(Collider other)
        {
            foreach (GameObject trigger in new[] { checkpoint.gameObject, doors.gameObject, river })
                trigger.SendMessage("OnTriggerEnter", other);
        }

        // A collider without the Player tag must leave every trigger untouched.
        Enter(rock);
        Assert.True(checkpoint.gameObject.activeSelf);
        Assert.False(doors.door1.GetComponent<Animation>().isPlaying);
        Assert.False(SessionManager.isLevelFailed);
        // The player deactivates the checkpoint, opens the doors and fails the level with a reason
        // naming the river.
        Enter(player);
        Assert.False(checkpoint.gameObject.activeSelf);
        Assert.True(doors.door1.GetComponent<Animation>().isPlaying);
        Assert.True(SessionManager.isLevelFailed);
        Assert.Contains("river", SessionManager.gameOverReason);

        // Once: a door without an Animation would throw if the doors opened again.
        checkpoint.gameObject.SetActive(true);
        doors.door1 = new GameObject("Bare");
        SessionManager.isLevelFailed = false;
        Enter(player);
        // Checkpoint and river also answer only once: the reset checkpoint stays active and the
        // level does not fail again.
        Assert.True(checkpoint.gameObject.activeSelf);
        Assert.False(SessionManager.isLevelFailed);
    }

    [Fact]
    public void DeathPlaysADeathClipAndGoes()
    {
        Animation body = Add<Animation>("Body");
        body.gameObject.AddComponent<Death>();

        Engine.Run(4.9f);
        // This Contains overload takes a predicate, so it passes if any of the four death clips is
        // playing.
        Assert.Contains(new[] { "death1", "death2", "death3", "death4" }, body.IsPlaying);
        // UnityEngine.Object converts to false once destroyed, so the body must be gone between
        // 4.9 and 5.1 s.
        Assert.True(body);
        Engine.Run(0.2f);
        Assert.False(body);
    }

    [Fact]
    public void ChopperWingsSpinUpToMaxSpeed()
    {
        ChopperWingsRotator wings = Add<ChopperWingsRotator>("Wings");
        // The preset 99 is above maxSpeed, and the test expects speed to end at 3.
        wings.speed = 99;
        wings.maxSpeed = 3;

        Engine.Run(0.1f);

        Assert.Equal(3, wings.speed);
        // The expected angle means five frames in 0.1 s with the speed starting from 1, rising by
        // one per frame and capped at 3: 1+2+3+3+3 = 12 frame-lengths of degrees.
        Assert.Equal(Engine.frame * (1 + 2 + 3 + 3 + 3), wings.transform.localEulerAngles.y, 4);
    }

    [Fact]
    public void FpsDisplayShowsTheSmoothedFrameTime()
    {
        Text text = Add<Text>("Fps");
        text.gameObject.AddComponent<FPSDisplay>();

        Engine.Run(0.04f);

        // 3.8 ms per frame gives 1000 / 3.8 ≈ 263.2, shown rounded as 263 fps.
        Assert.Equal("3.8 ms (263 fps)", text.text);
    }

    [Fact]
    public void ChangeAnimationSwapsTheController()
    {
        Animator animator = Add<Animator>("Npc");
        ChangeAnimation change = animator.gameObject.AddComponent<ChangeAnimation>();
        change.animator = animator;
        // Three distinct controllers let Assert.Same tell which one was assigned.
        change.talkingAnimator = new RuntimeAnimatorController();
        change.talking2Animator = new RuntimeAnimatorController();
        change.idleAnimator = new RuntimeAnimatorController();

        change.PlayTalkingAnimation();
        Assert.Same(change.talkingAnimator, animator.runtimeAnimatorController);
        change.PlayTalking2Animation();
        Assert.Same(change.talking2Animator, animator.runtimeAnimatorController);
        change.PlayIdleAnimation();
        Assert.Same(change.idleAnimator, animator.runtimeAnimatorController);
    }

    [Fact]
    public void EconomyEntriesKeepTheirDataAndShowIt()
    {
        // Log swaps Console.Out for a string writer, so ShowData's output is captured as text.
        string log = Log(() =>
        {
            new EconomyHandler.Weapon("Rifle", 90, 8, 5, 1200).ShowData();
            new EconomyHandler.Weapon().ShowData();
            new EconomyHandler.Level(3, 120, 1, "Free the hostage", 500, 40, "Rifle", 2).ShowData();
            new EconomyHandler.Level().ShowData();
        });

        // Default-constructed entries print -1 for numbers and a blank for strings; TrimEnd drops
        // the final newline so Split yields exactly four lines.
        Assert.Equal(new[]
        {
            "ID = Rifle, Damage = 90, Zoom = 8, ClipSize = 5, Price = 1200",
            "ID =  , Damage = -1, Zoom = -1, ClipSize = -1, Price = -1",
            "LevelNo = 3, Time = 120, LevelStatus = 1, LevelObjective = Free the hostage, RewardInCash = 500, RewardInXP = 40, RecomendedWeapon = Rifle, RecomendedWeaponIndex = 2",
            "LevelNo = -1, Time = -1, LevelStatus = -1, LevelObjective =  , RewardInCash = -1, RewardInXP = -1, RecomendedWeapon =  , RecomendedWeaponIndex = -1",
        }, log.TrimEnd().Split('\n'));
    }
}
