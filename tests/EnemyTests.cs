/*
 * Checks the Level1 enemies by moving the player to set distances and stepping the host one frame
 * at a time, then asserting on animation clips, positions and how many bullet clones exist. The
 * constructor builds a fresh level after Play's constructor has reset the world and every enemy's
 * static flag, so a flag a test sets stays within that test. Bullets are counted by the name
 * "<script type> Bullet(Clone)", which tells each enemy type's shots apart.
 */
using System.Linq;
using UnityEngine;
using static Program;
using Xunit;

public class EnemyTests : Play
{
    readonly Scenes.Level level;

    public EnemyTests() => level = Scenes.Level1();

    /// <summary>
    /// Puts the player straight behind the enemy along -z at exactly that distance: an enemy at (2,
    /// 0, 30) with distance 25 puts the player at (2, 0, 5), so each call lands squarely in one
    /// band.
    /// </summary>
    void Place(Component enemy, float distance) => level.player.transform.position = enemy.transform.position - new Vector3(0, 0, distance);

    [Fact]
    public void EnemyRifalPatrolsBeyondRangeChasesWithinItAndFiresWithinStop()
    {
        EnemyRifal rifal = level.rifal;
        Host.Frame(Step);
        Vector3 before = rifal.transform.position;
        Host.Frame(Step);
        Assert.True(rifal.animation.IsPlaying("Walking"));
        Assert.Equal(0.5f, rifal.animation["Walking"].speed);
        // This == is the stub's approximate comparison (squared gap under 1e-10), whereas
        // Assert.Equal would use the struct's exact field-by-field Equals; the patrol frame must
        // move Step toward waypoint 0, or land on it if closer.
        Assert.True(rifal.transform.position == Vector3.MoveTowards(before, rifal.waypoints[0].position, Step));

        Place(rifal, 25);
        before = rifal.transform.position;
        Host.Frame(Step);
        Assert.True(rifal.animation.IsPlaying("Run"));
        // At 25, inside the running band, one frame must cover moveSpeed times Step, within 0.001.
        Assert.Equal(rifal.moveSpeed * Step, Vector3.Distance(before, rifal.transform.position), 0.001);

        Place(rifal, 5);
        Host.Frame(Step);
        Assert.True(rifal.animation.IsPlaying("Fire_standing"));
        // At 5 the first bullet appears on that same frame and must travel at speed 1.
        Assert.Equal(1, Count("EnemyRifal Bullet(Clone)"));
        Assert.Equal(1, GameObject.Find("EnemyRifal Bullet(Clone)").rigidbody.velocity.magnitude, 0.001);
        // No second bullet after Frames(0.4f), but one by the end of the next Frames(0.2f), so the
        // gap between shots falls in that window.
        Frames(0.4f);
        Assert.Equal(1, Count("EnemyRifal Bullet(Clone)"));
        Frames(0.2f);
        Assert.Equal(2, Count("EnemyRifal Bullet(Clone)"));
    }

    [Fact]
    public void EnemyRifalMovesOnWithinWaypointRadiusWrapsAndWithoutLoopStops()
    {
        EnemyRifal rifal = level.rifal;
        // With loop off, the frame that passes the last waypoint must still turn back toward
        // waypoint 0 and then leave the script disabled, so no later frame moves it.
        rifal.loop = false;
        // Half a unit from waypoint 0 already counts as reached, so this frame heads for waypoint
        // 1.
        Vector3 near = rifal.waypoints[0].position + new Vector3(0.5f, 0, 0);
        rifal.transform.position = near;
        Host.Frame(Step);
        Assert.True(rifal.transform.position == Vector3.MoveTowards(near, rifal.waypoints[1].position, Step));

        near = rifal.waypoints[1].position + new Vector3(0, 0, 0.5f);
        rifal.transform.position = near;
        Host.Frame(Step);
        Assert.True(rifal.transform.position == Vector3.MoveTowards(near, rifal.waypoints[0].position, Step));
        Assert.False(rifal.enabled);
        Vector3 stopped = rifal.transform.position;
        Host.Frame(Step);
        Assert.True(rifal.transform.position == stopped);
    }

    [Fact]
    public void EnemyRifalStandIdlesBeyondStopAndTurnsAndFiresWithinIt()
    {
        EnemyRifalStand stand = level.stand;
        Place(stand, 15);
        Host.Frame(Step);
        Assert.True(stand.animation.IsPlaying("MR_IDLE"));
        Assert.Equal(0, Count("EnemyRifalStand Bullet(Clone)"));

        // Moving the player to +5 on x, off the -z line, checks that the stand turns to face it:
        // its forward must point toward +x.
        level.player.transform.position = stand.transform.position + new Vector3(5, 0, 0);
        Host.Frame(Step);
        Assert.True(stand.animation.IsPlaying("MR_Fire_standing"));
        Assert.True(stand.transform.forward.x > 0);
        Assert.Equal(1, Count("EnemyRifalStand Bullet(Clone)"));
        Frames(0.4f);
        Assert.Equal(1, Count("EnemyRifalStand Bullet(Clone)"));
        Frames(0.2f);
        Assert.Equal(2, Count("EnemyRifalStand Bullet(Clone)"));
    }

    [Fact]
    public void TheTowerFiresWithinStopAndFreezesOnItsOwnFlagOnly()
    {
        EnemyRifalStandTower tower = level.tower;
        Place(tower, 5);
        Host.Frame(Step);
        Assert.True(tower.animation.IsPlaying("Fire_standing"));
        Assert.Equal(1, Count("EnemyRifalStandTower Bullet(Clone)"));
        // A frame right after the first shot must not fire again.
        Host.Frame(Step);
        Assert.Equal(1, Count("EnemyRifalStandTower Bullet(Clone)"));

        // The stand's flag must not freeze the tower; only the tower's own flag stops its shots.
        EnemyRifalStand.enemydead = true;
        Frames(1.1f);
        int fired = Count("EnemyRifalStandTower Bullet(Clone)");
        Assert.True(fired > 1);
        EnemyRifalStandTower.enemydead = true;
        Frames(1.1f);
        Assert.Equal(fired, Count("EnemyRifalStandTower Bullet(Clone)"));
    }

    void Bands(MonoBehaviour enemy, params string[] clips)
    {
        // Over 30 patrols, 20 to 30 runs, over 10 up to 20 walks firing, 10 or less stands and shoots.
        foreach ((float distance, string clip) in new[] { 35f, 25f, 15f, 5f }.Zip(clips))
        {
            Place(enemy, distance);
            Host.Frame(Step);
            Assert.True(enemy.animation.IsPlaying(clip), clip);
        }
        // Standing within stop, it fires once and waits fireRate for the next shot.
        Host.Frame(Step);
        Assert.Equal(1, Count(enemy.GetType().Name + " Bullet(Clone)"));
    }

    [Fact]
    public void SimpleALKeepsItsBandsAndItsBulletsAreDestroyedAfterTwoSeconds()
    {
        Bands(level.simple, "MG_Casual_walk", "MG_run", "MG_Fire_walk", "MG_TwoHhands_shooting_staying");
        // The first bullet is taken now; the checks below rely on the stub's == making a destroyed
        // object equal null.
        GameObject bullet = GameObject.Find("SimpleAL Bullet(Clone)");
        Frames(1.8f);
        Assert.True(bullet != null);
        Frames(0.2f);
        Assert.True(bullet == null);
    }

    [Fact]
    public void ACollisionFreezesEverySimpleALOneSecondForABulletAndFiveForAnythingElse()
    {
        SimpleAL simple = level.simple;
        Host.Frame(Step);
        // The freeze flag is static, so one hit on this soldier sets it for every SimpleAL; the
        // object hit is a new one tagged Bullet.
        simple.gameObject.SendMessage("OnCollisionEnter", new Collision(new GameObject("Bullet") { tag = "Bullet" }));
        Vector3 frozen = simple.transform.position;
        Frames(0.9f);
        Assert.True(SimpleAL.enemydeadsmall);
        Assert.True(simple.transform.position == frozen);
        Frames(0.2f);
        Assert.False(SimpleAL.enemydeadsmall);
        Assert.False(simple.transform.position == frozen);

        // The second hit comes from the player, which is not tagged Bullet, so the five-second
        // freeze applies.
        Frames(5);
        simple.gameObject.SendMessage("OnCollisionEnter", new Collision(level.player));
        Frames(4.9f);
        Assert.True(SimpleAL.enemydeadsmall);
        Frames(0.2f);
        Assert.False(SimpleAL.enemydeadsmall);
    }

    [Fact]
    public void SimpleALStandShootKeepsItsBandsAndABulletPlaysItsDeathAndIsDestroyed()
    {
        SimpleALStandShoot soldier = level.standShoot;
        Bands(soldier, "MG_Casual_walk", "MG_run", "MG_Fire_walk", "MR_Fire_standing");
        GameObject rock = new GameObject("Rock");
        soldier.gameObject.SendMessage("OnCollisionEnter", new Collision(rock));
        Assert.False(soldier.animation.IsPlaying("MR_Die_squat"));
        Assert.True(rock != null);

        GameObject bullet = new GameObject("Bullet") { tag = "Bullet" };
        soldier.gameObject.SendMessage("OnCollisionEnter", new Collision(bullet));
        Assert.True(soldier.animation.IsPlaying("MR_Die_squat"));
        Assert.True(bullet == null);
    }

    [Fact]
    public void ThePlayersDeathStopsEnemyRifalEnemyRifalStandAndSimpleAL()
    {
        Host.Frame(Step);
        // One frame runs at full health first; dropping maxHealth to 0 must then disable three
        // enemies and leave the stand idle and not attacking.
        GameController.maxHealth = 0;
        Host.Frame(Step);
        Assert.False(level.rifal.enabled);
        Assert.False(level.stand.enabled);
        Assert.False(level.simple.enabled);
        Assert.True(level.stand.animation.IsPlaying("MR_IDLE"));
        Assert.False(level.stand.IsAttacking);
        int fired = Count("EnemyRifalStand Bullet(Clone)");
        Vector3 rifalAt = level.rifal.transform.position;
        Vector3 simpleAt = level.simple.transform.position;
        Frames(1);
        Assert.Equal(fired, Count("EnemyRifalStand Bullet(Clone)"));
        Assert.True(level.rifal.transform.position == rifalAt);
        Assert.True(level.simple.transform.position == simpleAt);
    }

    [Fact]
    public void EachEnemyTypesFlagFreezesIt()
    {
        Host.Frame(Step);
        // The chained assignment sets four type flags at once; the tower's flag stays false from
        // Play's constructor.
        EnemyRifal.enemyrifal = EnemyRifalStand.enemydead = SimpleAL.enemydeadsmall = SimpleALStandShoot.enemystand = true;
        MonoBehaviour[] walkers = { level.rifal, level.simple, level.standShoot };
        Vector3[] places = walkers.Select(w => w.transform.position).ToArray();
        int fired = Count("EnemyRifalStand Bullet(Clone)");
        Frames(1);
        // Assert.Equal compares these Vector3 values by Equals, so the positions must match
        // exactly, not just within the approximate ==.
        Assert.Equal(places, walkers.Select(w => w.transform.position));
        Assert.Equal(fired, Count("EnemyRifalStand Bullet(Clone)"));
        Assert.False(level.stand.IsAttacking);
    }

    [Fact]
    public void WithoutWaypointsTheWalkersLogAndDisableThemselves()
    {
        // An empty array, not null, is set on all three walkers; each must log its own type name
        // and disable itself within one frame.
        level.rifal.waypoints = level.simple.waypoints = level.standShoot.waypoints = new Transform[0];
        string log = Logged(() => Host.Frame(Step));
        Assert.Contains("No waypoints on EnemyRifal", log);
        Assert.Contains("No waypoints on SimpleAL", log);
        Assert.Contains("No waypoints on SimpleALStandShoot", log);
        Assert.False(level.rifal.enabled || level.simple.enabled || level.standShoot.enabled);
    }
}
