using System.Collections.Generic;
using SWS;
using UnityEngine;
using Xunit;

public class EnemyTests : Scene
{
    [Fact]
    public void MoveStatesDriveTheSplineAndTheClips()
    {
        EnemyAI ai = Enemy("Walker", EnemyAI.State.idle, Path(new Vector3(0, 0, 10)));
        Engine.Run(Engine.frame);
        Assert.True(ai.animation_.IsPlaying("idle"));

        ai.ChangeState(EnemyAI.State.walk);
        Engine.Run(1);
        Assert.True(ai.animation_.IsPlaying("walk"));
        Assert.Equal("walk", ai.GetCurrentAnimationName());
        // One second is 50 frames; walking from the origin toward z 10 reaches z 1, so the walk
        // covers 1 unit per second.
        Assert.Equal(1, ai.transform.position.z, 2);

        ai.ChangeState(EnemyAI.State.run);
        Engine.Run(1);
        Assert.True(ai.animation_.IsPlaying("run"));
        Assert.Equal("run", ai.GetCurrentAnimationName());
        Assert.Equal(3, ai.GetComponent<splineMove>().speed);
        // Running at speed 3 for another second takes z from 1 to 4.
        Assert.Equal(4, ai.transform.position.z, 2);

        ai.ChangeState(EnemyAI.State.idle);
        // No frame runs here, so ChangeState must start the clip at once.
        Assert.True(ai.animation_.IsPlaying("idle"));
        Assert.Equal("idle", ai.GetCurrentAnimationName());
    }

    /// <summary>
    /// The cases are a head hit and a body hit through DamageManager, and a hit through
    /// BreakableWithPerson with neither flag set. The last column is the expected death event,
    /// which differs between the soldier and the other two names.
    /// </summary>
    [Theory]
    [InlineData(true, false, "SoldierBadNPC", "enemy")]
    [InlineData(false, true, "Guard", "public")]
    [InlineData(false, false, "Driver", "public")]
    public void AShotKillsTheEnemyWithItsFeedback(bool head, bool body, string name, string death)
    {
        EnemyAI ai = Enemy(name, EnemyAI.State.walk, Path(new Vector3(0, 0, 10)));
        // The added Animator stands in for a weapon, so the test can see TurnOffShooting disable
        // it.
        Behaviour gun = ai.gameObject.AddComponent<Animator>();
        ai.GetComponent<TurnOffComponents>().shootingComponents = new[] { gun };
        // noOfHeadshots is static and shared with other tests, so only its change is checked.
        int headShots = SessionManager.noOfHeadshots;
        List<string> heard = new List<string>();
        EnemyManager.HeadShot onHead = () => heard.Add("head");
        EnemyManager.BodyShot onBody = () => heard.Add("body");
        EnemyManager.EnemyDeath onEnemy = () => heard.Add("enemy");
        EnemyManager.PublicDeath onPublic = () => heard.Add("public");
        EnemyManager.ShowHeadShot += onHead;
        EnemyManager.ShowBodyShot += onBody;
        EnemyManager.OnEnemyDeath += onEnemy;
        EnemyManager.OnPublicDeath += onPublic;
        // Half a second of walking comes first, so an unchanged z after death proves that movement
        // stopped.
        Engine.Run(0.5f);
        float z = ai.transform.position.z;

        if (head || body)
        {
            Shoot(ai, head, body);
        }
        else
        {
            BreakableWithPerson glass = Add<BreakableWithPerson>("Windshield");
            glass.person = ai.transform;
            glass.Hit(new Vector3(0, 0, 1), new Vector3());
        }
        Engine.Run(4.9f);
        EnemyManager.ShowHeadShot -= onHead;
        EnemyManager.ShowBodyShot -= onBody;
        EnemyManager.OnEnemyDeath -= onEnemy;
        EnemyManager.OnPublicDeath -= onPublic;

        Assert.Equal(EnemyAI.State.death, ai.currentState);
        Assert.Equal(z, ai.transform.position.z);
        Assert.False(gun.enabled);
        Assert.True(ai.animation_.IsPlaying("death"));
        Assert.Equal(headShots + (head ? 1 : 0), SessionManager.noOfHeadshots);
        // clips[1] and clips[2] are the head and body shot sounds in SoundManager.FX order; the
        // breakable hit plays none.
        Assert.Equal(head ? new[] { clips[1] } : body ? new[] { clips[2] } : new AudioClip[0], audio.played);
        // The death event must come before the head or body notice.
        Assert.Equal(head ? new[] { death, "head" } : body ? new[] { death, "body" } : new[] { death }, heard);
        Assert.True(ai);
        Engine.Run(0.2f);
        // The enemy exists 4.9 s after the hit and is gone by 5.1 s.
        Assert.False(ai);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ADeadReplacementTakesThePoseAndIsPushed(bool explosion)
    {
        Add<FPSRigidBodyWalker>("Player").capsule = Add<Collider>("Capsule");
        EnemyAI ai = Enemy("Guard", EnemyAI.State.idle, null);
        ai.transform.position = new Vector3(5, 0, 0);
        ai.transform.localEulerAngles = new Vector3(0, 90, 0);
        // The enemy's hips sit 1 unit above it, at world (5, 1, 0), and the replacement's hips
        // must take that position.
        Add<Animation>("mixamorig:Hips", ai.transform).transform.localPosition = new Vector3(0, 1, 0);
        Transform corpse = new GameObject("Corpse").transform;
        Add<Rigidbody>("mixamorig:Hips", corpse).gameObject.AddComponent<Collider>();
        Add<Rigidbody>("Arm", corpse);
        // The corpse template is inactive, so FindObjectOfType skips it and finds the active copy.
        corpse.gameObject.SetActive(false);
        ai.deadReplacement = corpse;
        ai.explosionCheck = explosion;
        ai.direction = -1;
        ai.thurst = 100;
        Engine.Run(Engine.frame);

        Shoot(ai, false, true, new Vector3(5, 2.5f, -10));
        Engine.Run(Engine.frame);

        Assert.False(ai);
        Rigidbody hips = Object.FindObjectOfType<Rigidbody>();
        Assert.Equal(new Vector3(5, 1, 0), hips.transform.position);
        Rigidbody arm = hips.transform.parent.Find("Arm").GetComponent<Rigidbody>();
        foreach (Rigidbody body in explosion ? new[] { hips, arm } : new Rigidbody[0])
        {
            Assert.InRange(body.velocity.z, 4.5f, 7.5f);
            Assert.Equal(0, body.velocity.x + body.velocity.y, 3);
        }
        if (!explosion)
        {
            Assert.Equal(-2, hips.velocity.x, 3);
            Assert.Equal(0, arm.velocity.magnitude);
        }
        Engine.Run(4.9f);
        Assert.True(hips);
        Engine.Run(0.2f);
        Assert.False(hips);
    }

    [Fact]
    public void DeathOnAVehicleDropsTheVehicle()
    {
        EnemyAI ai = Enemy("Rider", EnemyAI.State.idle, null);
        Animation truck = Add<Animation>("Truck");
        // The enemy's root is hung under the truck, so the test can see the death detach it.
        ai.transform.parent.parent = truck.transform;
        ai.isOnVehicle = true;
        ai.vehicleAnimationModel = truck;
        ai.laserObject = new GameObject("Laser");
        Engine.Run(Engine.frame);

        Shoot(ai, true, false);

        Assert.Null(ai.transform.parent.parent);
        Assert.True(truck.isPlaying);
        Assert.True(ai.animation_.IsPlaying("death"));
        Assert.False(ai.laserObject.activeSelf);
        Engine.Run(4.9f);
        Assert.True(truck);
        Engine.Run(0.2f);
        Assert.False(truck);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void KillingOneSideOfAHostagePairAlertsTheOther(bool killHostage)
    {
        EnemyAI hostage = Enemy("Hostage", EnemyAI.State.hostage, Path(new Vector3(0, 0, 10)));
        EnemyAI villain = Enemy("Villain", EnemyAI.State.hostageVillan, Path(new Vector3(0, 0, 10)));
        LevelController level = Add<LevelController>("Level");
        level.hostage = hostage.transform;
        level.hostageVillan = villain.transform;
        Engine.Run(Engine.frame);

        Shoot(killHostage ? hostage : villain, true, false);
        Engine.Run(1);

        EnemyAI alerted = killHostage ? villain : hostage;
        Assert.Equal(EnemyAI.State.alert, alerted.currentState);
        Assert.True(alerted.animation_.IsPlaying(killHostage ? "alert" : "run"));
        // Killing the hostage leaves the villain alerting in place at z 0. Killing the villain
        // makes the hostage run for 1 s at speed 3, reaching z 3.
        Assert.Equal(killHostage ? 0 : 3, alerted.transform.position.z, 2);
    }

    [Fact]
    public void DeathByEnemyStopsAndDiesOnce()
    {
        EnemyAI ai = Enemy("Guard", EnemyAI.State.walk, Path(new Vector3(0, 0, 10)));
        int deaths = 0;
        EnemyManager.EnemyDeathByEnemy onDeath = () => deaths++;
        EnemyManager.OnEnemyDeathByEnemy += onDeath;
        Engine.Run(0.5f);
        float z = ai.transform.position.z;

        ai.DeathByEnemy();
        // The second call must not raise the event again.
        ai.DeathByEnemy();
        Engine.Run(1);
        EnemyManager.OnEnemyDeathByEnemy -= onDeath;

        Assert.Equal(1, deaths);
        Assert.Equal(z, ai.transform.position.z);
        Assert.True(ai.animation_.IsPlaying("death"));
        Engine.Run(4.1f);
        // 1 + 4.1 = 5.1 s after the death, the enemy is gone.
        Assert.False(ai);
    }

    [Fact]
    public void APhoneCallMakesTheWalkerIdle()
    {
        EnemyAI ai = Enemy("Walker", EnemyAI.State.walk, Path(new Vector3(0, 0, 10)));
        SplineMoveEvents events = ai.gameObject.AddComponent<SplineMoveEvents>();
        int calls = 0;
        EnemyManager.PhoneCall onCall = () => calls++;
        EnemyManager.OnPhoneCall += onCall;
        Engine.Run(Engine.frame);

        // A single PhoneCall must give exactly one EnemyManager.OnPhoneCall and turn the walker
        // idle, without running a frame.
        events.PhoneCall();
        EnemyManager.OnPhoneCall -= onCall;

        Assert.Equal(1, calls);
        Assert.Equal(EnemyAI.State.idle, ai.currentState);
        Assert.True(ai.animation_.IsPlaying("idle"));
    }

    [Fact]
    public void FireFacesTheTargetAndResetsTheLaser()
    {
        EnemyAI ai = Enemy("Sniper", EnemyAI.State.idle, null);
        ai.target = new GameObject("Player").transform;
        ai.target.position = new Vector3(10, 0, 0);
        ai.laserObject = Add<LaserScopeCSharp>("Laser").gameObject;
        ai.laserObject.SetActive(false);
        Engine.Run(Engine.frame);

        ai.ChangeState(EnemyAI.State.fire);
        Engine.Run(Engine.frame);
        Assert.True(ai.animation_.IsPlaying("fire"));
        // Facing (10, 0, 0) from the origin is a yaw of atan2(10, 0) = 90 degrees. The later
        // target at (0, 0, -10) gives atan2(0, -10) = 180, so the enemy must keep turning toward
        // the target while it fires.
        Assert.Equal(90, ai.transform.localEulerAngles.y, 3);
        ai.target.position = new Vector3(0, 0, -10);
        Engine.Run(4.9f);
        Assert.Equal(180, ai.transform.localEulerAngles.y, 3);
        // The laser stays off for 4.9 s after firing begins and is back on by 5.1 s.
        Assert.False(ai.laserObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(ai.laserObject.activeSelf);
    }

    [Fact]
    public void DamageLowersHealthAndIsLogged()
    {
        EnemyHealth health = Add<EnemyHealth>("Guard");
        health.health = 100;
        float left = 0;
        EnemyHealth.EnemyHit onHit = (obj, val) => left = val;
        EnemyHealth.OnEnemyHit += onHit;

        string log = Log(() => health.Damage(30));
        EnemyHealth.OnEnemyHit -= onHit;

        // Damage(30) from 100 leaves 70, and the handler receives that remaining value.
        Assert.Equal(70, health.health);
        Assert.Equal(70, left);
        Assert.Contains("OnEnemyHit ()", log);
    }
}
