// Plays one level on the stand-ins: builds the scene's objects with their inspector values, runs
// frames, delivers the player's shots, and prints what the objects show.
using System;
using SWS;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Creates a GameObject with the given name and places it under parent, or at the top level
    /// when parent is null. It then returns the single component of type T added to that object.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        return g.AddComponent<T>();
    }

    static EnemyAI Enemy(string name, EnemyAI.State state, Vector3 at, Vector3 pathEnd)
    {
        // The enemy sits under a fresh root object of its own, so ai.transform.parent is never
        // null. The root stays at the origin, so the enemy's local and world positions agree.
        EnemyAI ai = Add<EnemyAI>(name, new GameObject(name + " root").transform);
        ai.transform.position = at;
        PathManager path = Add<PathManager>(name + " path");
        // The path starts where the enemy stands and ends at pathEnd. For the villain both points
        // are the same, so walking that path goes nowhere.
        path.waypoints = new[] { Add<Transform>("waypoint"), Add<Transform>("waypoint") };
        path.waypoints[0].position = at;
        path.waypoints[1].position = pathEnd;
        // splineMove sits on the enemy's own object, so moving it moves the enemy. Its speed stays
        // 0 until something changes it.
        ai.gameObject.AddComponent<splineMove>().pathContainer = path;
        // The Animator stands in for a weapon: it is the only entry that TurnOffShooting disables.
        ai.gameObject.AddComponent<TurnOffComponents>().shootingComponents = new Behaviour[] { ai.gameObject.AddComponent<Animator>() };
        ai.animation_ = ai.gameObject.AddComponent<Animation>();
        ai.currentState = state;
        // These prefixes are the clip names, and Show looks for exactly these seven strings.
        ai.idlePrefix = "Idle";
        ai.walkPrefix = "Walk";
        ai.runPrefix = "Run";
        ai.alertPrefix = "Alert";
        ai.deathPrefix = "Death";
        ai.hostagePrefix = "Kneel";
        ai.hostageVillanPrefix = "Aim";
        ai.walkSpeed = 1.5f;
        ai.runSpeed = 4;
        return ai;
    }

    static void Show(EnemyAI ai)
    {
        // Array.Find tests the names with IsPlaying and returns the first match. It gives null
        // when the enemy plays another name or nothing, which prints as an empty clip.
        string clip = Array.Find(new[] { "Idle", "Walk", "Run", "Alert", "Death", "Kneel", "Aim" }, ai.animation_.IsPlaying);
        Console.WriteLine("  " + ai.name + ": " + ai.currentState + ", clip " + clip + ", at " + ai.transform.position);
    }

    static void Shoot(EnemyAI ai, bool head, Vector3 from)
    {
        // Each shot adds a new hit object under the enemy, so it goes when the enemy is destroyed.
        // Its enemy field points back at the enemy for DamageManager's event.
        DamageManager hit = Add<DamageManager>(head ? "head" : "body", ai.transform);
        hit.enemy = ai.transform;
        hit.isHead = head;
        hit.isBody = !head;
        // The attack direction runs from the shooter to the enemy's current position. For example,
        // from (0, 2, 0) at an enemy still at (0, 0, 20) it is (0, -2, 20).
        hit.Hit(ai.transform.position - from, from);
    }

    static void Main()
    {
        Add<EnemyManager>("EnemyManager");
        AudioSource audio = Add<AudioSource>("SoundManager");
        // The clip order follows SoundManager.FX, since PlayFX indexes clips by (int)fx: 1 is the
        // head shot and 2 the body shot. SoundManager shares the AudioSource's object because
        // PlayFX looks the source up on its own object.
        audio.gameObject.AddComponent<SoundManager>().clips = new[] { new AudioClip { name = "click" }, new AudioClip { name = "headshot" }, new AudioClip { name = "bodyshot" } };
        Add<FPSRigidBodyWalker>("Player").capsule = Add<Collider>("Player capsule");

        GameObject bar = new GameObject("HeaderFooter");
        bar.SetActive(false);
        HeaderFooter header = bar.AddComponent<HeaderFooter>();
        header.coinsText = Add<Text>("Coins");
        header.objectiveText = Add<Text>("Objective");
        header.successRewardText = Add<Text>("Reward");
        bar.SetActive(true);
        HeaderFooter.SetObjectiveText("Kill the soldier and free the hostage");
        HeaderFooter.SetRewardText(300);
        Console.WriteLine("Header: coins " + header.coinsText.text + ", objective \"" + header.objectiveText.text + "\", reward " + header.successRewardText.text);

        EnemyAI soldier = Enemy("SoldierBadNPC", EnemyAI.State.idle, new Vector3(0, 0, 20), new Vector3(10, 0, 20));
        EnemyAI guard = Enemy("Guard", EnemyAI.State.idle, new Vector3(-5, 0, 30), new Vector3(-5, 0, 40));
        EnemyAI hostage = Enemy("Hostage", EnemyAI.State.hostage, new Vector3(20, 0, 25), new Vector3(20, 0, 5));
        EnemyAI villain = Enemy("Villain", EnemyAI.State.hostageVillan, new Vector3(21, 0, 26), new Vector3(21, 0, 26));
        // LevelController subscribes to EnemyManager as it is added, before its targets are set.
        // This works because its handlers read hostage and hostageVillan only when an alert fires.
        LevelController level = Add<LevelController>("LevelController");
        level.hostage = hostage.transform;
        level.hostageVillan = villain.transform;

        CutSceneHandler cut = Add<CutSceneHandler>("CutScene");
        cut.cutSceneCamera = Add<Transform>("CutScene camera");
        cut.cameraCoordinates1 = Add<Transform>("Shot 1");
        // These objects have no parent, so localPosition is also their world position.
        cut.cameraCoordinates1.localPosition = new Vector3(0, 10, -10);
        cut.cameraCoordinates2 = Add<Transform>("Shot 2");
        cut.cameraCoordinates2.localPosition = new Vector3(20, 5, 15);
        cut.time1 = cut.time2 = 1.5f;
        CutSceneOver over = Add<CutSceneOver>("CutSceneOver");
        over.enemyAI = new[] { soldier, guard };
        // The handler reads the camera's position when the event fires, not when it is subscribed.
        CutSceneHandler.OnShowLevelLoadFade += time => Console.WriteLine("Fade for " + time + " s from the camera at " + cut.cutSceneCamera.position);
        CutSceneHandler.OnCutSceneFinished += over.ResumeGame;
        EnemyManager.ShowHeadShot += () => Console.WriteLine("  notice: HEADSHOT");
        EnemyManager.OnEnemyDeath += () => Console.WriteLine("  an enemy died");
        EnemyManager.OnPublicDeath += () => Console.WriteLine("  someone else died");

        Console.WriteLine("Cut scene plays:");
        // 3.1 s is 155 frames of 0.02 s, just over time1 + time2 = 3 s.
        Engine.Run(3.1f);
        Console.WriteLine("Cut scene active: " + cut.gameObject.activeSelf + "; after 2 s of play:");
        Engine.Run(2);
        Array.ForEach(new[] { soldier, guard, hostage, villain }, Show);

        Console.WriteLine("The player shoots the soldier in the head:");
        Shoot(soldier, true, new Vector3(0, 2, 0));
        Engine.Run(0.5f);
        Show(soldier);
        // noOfHeadshots is static, so it counts every head shot of the run. played lists the clips
        // in the order PlayOneShot received them.
        Console.WriteLine("  head shots: " + SessionManager.noOfHeadshots + ", sounds: " + string.Join(", ", audio.played.ConvertAll(c => c.name)));

        Console.WriteLine("The player shoots the villain:");
        // With head false, Shoot sets isBody, so this is a body shot.
        Shoot(villain, false, new Vector3(0, 2, 0));
        Engine.Run(2);
        Show(villain);
        Show(hostage);
        Engine.Run(4);
        // soldier converts to bool through Object's operator, which gives false once the object is
        // destroyed even though the reference is still set.
        Console.WriteLine("5 s later the soldier is " + (soldier ? "still there" : "gone") + ", the guard walks on:");
        Show(guard);
    }
}
