using System;
using SWS;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its scene on the stand-ins; the scene is unloaded after it.
/// </summary>
public abstract class Scene : IDisposable
{
    protected readonly AudioClip[] clips = { new AudioClip(), new AudioClip(), new AudioClip() };
    protected readonly AudioSource audio;

    protected Scene()
    {
        Add<EnemyManager>("Manager");
        audio = Add<AudioSource>("Sound");
        audio.gameObject.AddComponent<SoundManager>().clips = clips;
    }

    public void Dispose()
    {
        Engine.Unload();
    }

    protected static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        return g.AddComponent<T>();
    }

    /// <summary>
    /// The player's weapon hitting the enemy's collider.
    /// </summary>
    protected static void Shoot(EnemyAI ai, bool head, bool body, Vector3 attackerPos = default)
    {
        DamageManager hit = Add<DamageManager>("HitCollider", ai.transform);
        hit.enemy = ai.transform;
        hit.isHead = head;
        hit.isBody = body;
        hit.Hit(ai.transform.position - attackerPos, attackerPos);
    }

    protected static string Log(Action act)
    {
        System.IO.TextWriter console = Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        Console.SetOut(log);
        act();
        Console.SetOut(console);
        return log.ToString();
    }

    protected static PathManager Path(params Vector3[] points)
    {
        PathManager path = Add<PathManager>("Path");
        path.waypoints = Array.ConvertAll(points, p => { Transform t = new GameObject("Waypoint").transform; t.position = p; return t; });
        return path;
    }

    /// <summary>
    /// An enemy as a level holds it: a root, and under it the object with EnemyAI, its splineMove
    /// on the path, its Animation and TurnOffComponents.
    /// </summary>
    protected static EnemyAI Enemy(string name, EnemyAI.State state, PathManager path)
    {
        EnemyAI ai = Add<EnemyAI>(name, new GameObject(name + "Root").transform);
        ai.gameObject.AddComponent<splineMove>().pathContainer = path;
        ai.gameObject.AddComponent<TurnOffComponents>().shootingComponents = new Behaviour[0];
        ai.animation_ = ai.gameObject.AddComponent<Animation>();
        ai.currentState = state;
        ai.idlePrefix = "idle";
        ai.walkPrefix = "walk";
        ai.runPrefix = "run";
        ai.alertPrefix = "alert";
        ai.deathPrefix = "death";
        ai.firePrefix = "fire";
        ai.hostagePrefix = "hostage";
        ai.hostageVillanPrefix = "villain";
        ai.walkSpeed = 1;
        ai.runSpeed = 3;
        return ai;
    }
}
