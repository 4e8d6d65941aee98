/*
 * Drives the game end to end through Program.Run, which takes one line of input (button clicks,
 * slider moves, axis and key names, and a count after * such as *60 for that many frames) and
 * returns a status line whose fields, such as screens, ammo, pitch or scene, the tests search.
 * Most tests begin with Play, which gets from the title scene into a fresh dungeon. Visit, Kill
 * and Printed then set off spawners, finish enemies or capture what a run writes to the console.
 * The engine's state is static, so each test loads its scene first and sets Time.fixedDeltaTime
 * itself rather than relying on an earlier test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Unity.AI.Navigation;
using UnityEngine;
using Xunit;
using static Program;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each feature through the scenes that the start builds, fed lines as the start feeds them.
public class GameTests
{
    /// <summary>
    /// Registered once, before any test, so that Engine.Load(0) and Engine.Load(1) can find the
    /// title and dungeon scenes.
    /// </summary>
    static GameTests() => Scenes.Register();

    /// <summary>
    /// GetComponent gives at most one component per object, so an object holding two matching
    /// components counts once; the array is empty when nothing matches.
    /// </summary>
    private static T[] All<T>() where T : Component => Engine.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

    // A new game from the title, with the player standing.
    private static Player Play()
    {
        // Shot kicks and forces scale with fixedDeltaTime, so a value left over from another test
        // would change them.
        Time.fixedDeltaTime = 0.02f;
        Engine.Load(0);
        Run("click Play");
        // Three frames let the new scene build the dungeon and place the player before Find looks
        // for it.
        Run("*3");
        return Find<Player>();
    }

    // Takes the player to a spawner and home again, and returns the enemies.
    private static Enemy[] Visit(Component spawner)
    {
        Transform player = Find<Player>().transform;
        Vector3 home = player.position;
        // One frame with the player on the spawner sets it off; the second frame runs after the
        // player is back home.
        player.position = spawner.transform.position;
        Run("");
        player.position = home;
        Run("");
        // This is every enemy in the scene, not only those this spawner made.
        return All<Enemy>();
    }

    /// <summary>
    /// First throws if the boss nest made no Shooter.
    /// </summary>
    private static Enemy Shooter() => Visit(Find<EnemySpawner>("BossNest(Clone)")).First(e => e.name == "Shooter(Clone)");

    private static string Kill()
    {
        // Health is set directly, and the frame run afterwards lets the enemies' own code handle
        // their deaths.
        Array.ForEach(All<Enemy>(), e => e.Health = 0);
        return Run("");
    }

    private static string[] Printed(Action run)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        run();
        Console.SetOut(console);
        // Blank lines are dropped, so a run that prints nothing gives an empty array.
        return output.ToString().Split(Environment.NewLine).Where(l => l != "").ToArray();
    }

    [Fact]
    public void TitleShowsSettingsPlaysAndQuits()
    {
        Engine.Load(0);
        Assert.Contains("screens=SettingsPanel", Run("click Settings"));
        // A second click closes the panel; "-" is the field's value when no screen is open.
        Assert.Contains("screens=-", Run("click Settings"));
        Assert.Contains("scene=1", Run("click Play"));
        // Play moved the game to scene 1, so the title is loaded again before Quit is clicked.
        Engine.Load(0);
        Run("click Quit");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void SlidersSetVolumesThatHoldInTheGame()
    {
        Engine.Load(0);
        Run("click Settings");
        Run("slide sfx 0.3");
        Run("slide music 0.6");
        Run("click Play");
        // Both volumes carry over from the title into the game and are printed with two decimals.
        Assert.Contains("sfx=0.30 music=0.60", Run("*3"));
        Assert.Equal(0.3f, Find<Gun>().GetComponent<AudioSource>().volume);
        Assert.Equal(0.6f, Find<AudioController>("BackgroundMusic").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void DungeonKeepsItsRulesAndStandsWhereTheGridSays()
    {
        string[] grid = Printed(() => Play());
        int width = grid[0].Length, height = grid.Length;
        string cells = string.Concat(grid);
        // The first and last character of every row, plus the whole first and last rows, must all
        // be wall cells.
        Assert.Matches("^1+$", string.Concat(grid.Select(row => $"{row[0]}{row[^1]}")) + grid[0] + grid[^1]);
        Assert.Equal(1, cells.Count(c => c == '3'));
        Assert.Equal(1, cells.Count(c => c == '5'));
        Assert.Contains('6', cells);
        var reached = new HashSet<int> { cells.IndexOf('3') };
        var open = new Stack<int>(reached);
        while (open.Count > 0)
        {
            int i = open.Pop();
            // No bounds check is needed: the border is all walls, so an open cell's four
            // neighbours always lie inside the grid.
            foreach (int next in new[] { i - 1, i + 1, i - width, i + width }.Where(n => cells[n] != '1' && reached.Add(n)))
            {
                open.Push(next);
            }
        }
        // Every open cell must be reachable from the single '3' cell.
        Assert.Equal(cells.Count(c => c != '1'), reached.Count);

        // Each cell is 2 units wide and rows run along z, so position (6, 1, 4) reads row 2,
        // column 3.
        char At(Vector3 p) => grid[(int)p.z / 2][(int)p.x / 2];
        var blocks = Engine.Objects.Where(g => g.name == "Wall(Clone)").Select(g => g.transform.position).ToList();
        Assert.Equal(cells.Count(c => c == '1'), blocks.Count);
        Assert.All(blocks, p => Assert.True(At(p) == '1' && p.y == 1 && p.x % 2 == 0 && p.z % 2 == 0));
        Assert.All(All<EnemySpawner>(), s => Assert.Contains(At(s.transform.position), "25"));
        Assert.Equal('3', At(Find<SpawnPlayer>().transform.position));
        Transform floor = Find<Transform>("Floor");
        Assert.Equal(new Vector3(width / 5f, 1, height / 5f), floor.localScale);
        // The grid spans 2·width by 2·height units, so (width, 0, height) is its middle.
        Assert.Equal(new Vector3(width, 0, height), floor.position);
        Assert.Equal(All<EnemySpawner>().Length, Find<Tracker>().Spawners);
        Assert.True(NavMeshSurface.Baked);
        // Loading the dungeon again must print the same grid.
        Assert.Equal(grid, Printed(() => Engine.Load(1)));
    }

    [Fact]
    public void PlayerStandsAtTheSpawnPlusItsOffset()
    {
        Engine.Load(0);
        Run("click Play");
        Run("");
        // One frame after the click, the player stands one unit above the spawn point.
        Assert.Equal(Find<SpawnPlayer>().transform.position + Vector3.up, Find<Player>().transform.position);
    }

    [Fact]
    public void PlayerWalksWhereItFacesStopsAtWallsAndJumpsFromTheGround()
    {
        Transform body = Play().transform;
        Run("Mouse_X=45");
        Run("*30");
        Vector3 start = body.position;
        Run("Vertical=1 *2");
        // After yaw 90 the player faces +x, so two frames move it 0.48 along x and not at all
        // along z.
        Assert.Equal(start.x + 0.48f, body.position.x, 3);
        Assert.Equal(start.z, body.position.z, 3);
        Run("Vertical=1 *100");
        Vector3 stopped = body.position;
        Run("Vertical=1 *5");
        // A hundred frames reach a wall, and walking on into it moves the player no further.
        Assert.Equal(stopped, body.position);
        // Held, Jump lifts only while the ground check touches the floor.
        Run("Jump *10");
        Assert.InRange(body.position.y - stopped.y, 0.5f, 1.3f);
        Run("*80");
        // Eighty frames are enough to land back at the height it jumped from.
        Assert.Equal(stopped.y, body.position.y, 1);
    }

    [Fact]
    public void MouseTurnsTheBodyPitchesTheCameraAndShotsKick()
    {
        Play();
        // A Mouse_X of 45 gives a yaw of 90.
        Assert.Contains("yaw=90.0 pitch=0.0", Run("Mouse_X=45"));
        Run("Fire1");
        Run("");
        // The shot's kick tilts the camera upward, which shows one frame later.
        Assert.True(Find<MouseLook>().transform.forward.y > 0);
        Assert.Contains("pitch=90.0", Run("Mouse_Y=50 *3"));
        // Pitch is held to ±90 however far the mouse moves.
        Assert.Contains("pitch=-90.0", Run("Mouse_Y=-50 *5"));
    }

    [Fact]
    public void GunsHitWhatIsInTheSightsAndCountTheirAmmo()
    {
        Play();
        Enemy enemy = Visit(Find<EnemySpawner>())[0];
        Transform cam = Find<MouseLook>().transform;
        // The enemy is put just ahead of the camera, in line with its sight.
        enemy.transform.position = cam.position + cam.forward * 0.3f;
        // Sixty frames of holding fire spend one round of a ten-round magazine.
        Assert.Contains("ammo=9/500", Run("Fire1 *60"));
        Assert.Equal(5, enemy.Health);
        Run("Alpha2");
        // After the switch to the rifle, 110 frames of holding fire spend three rounds.
        Assert.Contains("ammo=7/", Run("Fire1 *110"));
        Assert.Contains("ammo=0/", Run("Fire1 *400"));
        // An empty magazine stays at 0 while fire is held and does not refill itself.
        Assert.Contains("ammo=0/", Run("Fire1 *60"));
    }

    [Fact]
    public void ReloadFillsTheMagazineFromTheRoundsAfterItsTime()
    {
        Play();
        // Reloading a full magazine takes no rounds from the reserve.
        Assert.Contains("ammo=10/500", Run("R *110"));
        Run("Fire1");
        Assert.Contains("ammo=9/500", Run("R *90"));
        // The reload is still running at 90 frames and done by 110, moving one round from 500 to
        // the magazine.
        Assert.Contains("ammo=10/499", Run("*20"));
        Find<Gun>().Rounds = 1;
        Run("Fire1 *60");
        Run("");
        Run("Fire1 *60");
        // With one round left in reserve, the reload adds only that one: 8 becomes 9 and the
        // reserve 0.
        Assert.Contains("ammo=9/0", Run("R *110"));
        Run("Fire1 *60");
        // With no reserve, the reload leaves the magazine at 8.
        Assert.Contains("ammo=8/0", Run("R *110"));
    }

    [Fact]
    public void NumberKeysSwitchGuns()
    {
        Play();
        Assert.Contains("gun=Rifle", Run("Alpha2 *2"));
        Run("");
        Run("Alpha2");
        // Pressing Alpha2 again keeps the rifle selected.
        Assert.Equal("Rifle", Find<Gun>().name);
    }

    [Fact]
    public void SpawnersSpawnAtThePlayerAndGoAndShowMarkersAtTheThreshold()
    {
        Engine.Load(0);
        Run("click Play");
        Tracker tracker = Find<Tracker>();
        int spawners = tracker.Spawners;
        tracker.Spawners += 10;
        Run("*3");
        // With the count raised by 10, the markers stay hidden.
        Assert.Null(Find<Transform>("Marker"));
        tracker.Spawners = spawners;
        Run("");
        // Once the real count is restored, the markers appear.
        Assert.NotNull(Find<Transform>("Marker"));
        Enemy[] enemies = Visit(Find<EnemySpawner>());
        Assert.NotEmpty(enemies);
        Assert.All(enemies, e => Assert.Equal(1, e.transform.position.y, 0));
        Assert.All(enemies, e => Assert.Same(Find<Player>().transform, e.Target));
        Assert.Equal(spawners - 1, tracker.Spawners);
        // The spawner that fired is removed, and the tracker's count drops with it.
        Assert.Equal(spawners - 1, All<EnemySpawner>().Length);
    }

    [Fact]
    public void EnemiesCloseInLickAndShoot()
    {
        Player player = Play();
        Enemy[] lickers = Visit(Find<EnemySpawner>());
        float far = Vector3.Distance(lickers[0].transform.position, player.transform.position);
        Run("*300");
        // In 300 frames the first licker comes more than 10 units closer.
        Assert.True(Vector3.Distance(lickers[0].transform.position, player.transform.position) < far - 10);
        // Each licker's Damage is taken exactly once in that time.
        Assert.Equal(player.MaxHealth - lickers.Sum(e => e.Damage), player.Health);
        lickers[0].Target = null;
        // An enemy with no target runs five frames without writing to the console.
        Assert.Empty(Printed(() => Run("*5")));

        Shooter().transform.position = player.transform.position + new Vector3(0, 4, 0);
        Run("");
        // The shot falls faster than one frame of gravity could make it, so the shooter fired it
        // downward.
        Assert.True(Find<Rigidbody>().velocity.y < -9.9f);
    }

    [Fact]
    public void ProjectilesHurtThePlayerAndStopAtWalls()
    {
        Player player = Play();
        Shooter().transform.position = player.transform.position + new Vector3(0, 4, 0);
        Run("");
        ProjectileHit shot = Find<ProjectileHit>();
        shot.transform.position = Find<Transform>("Wall(Clone)").transform.position;
        Run("");
        // A projectile put inside a wall is gone after one frame.
        Assert.False(shot);
        shot = Find<ProjectileHit>();
        float health = player.Health;
        Run("*40");
        Assert.False(shot);
        // Another projectile reaches the player within 40 frames, lowers its health and is gone.
        Assert.True(player.Health < health);
    }

    [Fact]
    public void DeadEnemiesLeaveAnEffectAndADropAndAreCounted()
    {
        Play();
        Enemy enemy = Visit(Find<EnemySpawner>())[0];
        int enemies = Find<Tracker>().Enemies;
        enemy.Health = 0;
        Run("");
        Assert.False(enemy);
        Assert.Equal(enemies - 1, Find<Tracker>().Enemies);
        Vector3 splat = Find<Transform>("LickerSplat(Clone)").position;
        // The ammo pickup drops within 2 units of the death effect.
        Assert.InRange(Vector3.Distance(Find<AddAmmo>().transform.position, splat), 0, 2);
    }

    [Fact]
    public void PickupsAddAmmoToTheSelectedGunAndHeal()
    {
        Player player = Play();
        Visit(Find<EnemySpawner>())[0].Health = 0;
        Run("Alpha3 *2");
        AddAmmo ammo = Find<AddAmmo>();
        ammo.transform.position = player.transform.position;
        Run("*2");
        // While the third gun is selected, the pickup stays where it is.
        Assert.True(ammo);
        // Once the first gun is selected, the pickup is taken and adds 20 rounds to it, so 500
        // becomes 520.
        Assert.Contains("ammo=10/520", Run("Alpha1 *2"));
        Assert.False(ammo);

        Shooter().Health = 0;
        Run("");
        player.Health = 30;
        Find<AddHealth>().transform.position = player.transform.position;
        Run("");
        // The health pickup raises health from 30 to 40.
        Assert.Equal(40, player.Health);
        player.Heal(20);
        // Healing never takes health above MaxHealth.
        Assert.Equal(player.MaxHealth, player.Health);
    }

    [Fact]
    public void DeathShowsTheScreenAndStopsThePlayer()
    {
        Player player = Play();
        player.Health = 0;
        Assert.Contains("screens=DeathScreen cursor=None timeScale=0.1 ", Run(""));
        Assert.Equal("dead", Find<Animator>("BackgroundMusic").Trigger);
        // The camera is detached from the player.
        Assert.Null(Find<MouseLook>().transform.parent);
        Vector3 at = player.transform.position;
        // While dead, movement, mouse and fire are all ignored: yaw, pitch and ammo stay put.
        Assert.Contains("yaw=0.0 pitch=0.0 health=0.00 ammo=10/500", Run("Vertical=1 Mouse_X=10 Mouse_Y=10 Fire1 *5"));
        Assert.Equal(at, player.transform.position);
        Run("Escape");
        Run("");
        // Escape after death never swaps the death screen for the pause screen.
        Assert.Contains("screens=DeathScreen cursor=None timeScale=0.1 ", Run("Escape"));
    }

    [Fact]
    public void WinShowsOnceEverySpawnerFiredAndTheLastEnemyDies()
    {
        Play();
        // The pattern re-reads the spawners on each pass, and left[0] is one that has not fired
        // yet.
        while (All<EnemySpawner>() is { Length: > 0 } left)
        {
            Assert.DoesNotContain("WinScreen", Kill());
            Visit(left[0]);
        }
        // Win shows only after the last spawner has fired and its enemies are killed.
        Assert.Contains("screens=WinScreen", Kill());
    }

    [Fact]
    public void EscapePausesAndResumesAndTheMenuRestoresTime()
    {
        Player player = Play();
        Assert.Contains("screens=PauseScreen cursor=None timeScale=0.01 ", Run("Escape"));
        Run("");
        // A second Escape closes the pause screen, locks the cursor and restores timeScale to 1.
        Assert.Contains("screens=- cursor=Locked timeScale=1 ", Run("Escape"));
        Run("");
        Run("Escape");
        Assert.Contains("scene=1", Run("click NewGame"));
        // New Game reloads the dungeon, and the old player is destroyed.
        Assert.False(player);
        // fixedDeltaTime is back to 0.02 even though the pause screen was open when the button was
        // clicked.
        Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
        Run("");
        Run("Escape");
        Assert.Contains("scene=0", Run("click TitleScreen"));
        // The settings manager is still alive back on the title.
        Assert.True(SettingsManager.Instance);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
    }
}
