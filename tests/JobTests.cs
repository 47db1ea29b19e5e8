/*
 * Plays the demo scene through Program.Command and checks what each script has done after a set
 * number of 0.02 s frames. The constructor clears PlayerPrefs, rebuilds the scene and runs one
 * frame, so every test starts with all scripts awoken and started. The scene, clock and
 * PlayerPrefs are static, so parallel runs are turned off. Play sends its commands in order and
 * gathers everything printed, both status lines and engine messages such as loaded levels and
 * played clips, into one string for Contains checks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the start's demo scene from its first frame, with fresh PlayerPrefs.
public class JobTests
{
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Build();
        Engine.Frame();
    }

    static string Play(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        foreach (string command in commands)
        {
            output.WriteLine(Command(command));
        }
        return output.ToString();
    }

    static int Health() => Get<PlayerHealth>("Player").currentHealth;
    static bool Exists(string name) => GameObject.Find(name) != null;

    [Fact]
    public void AClickSpawnsABrickForOnePointFourSeconds()
    {
        // Pixel (460, 330) maps through the camera at (0, 0) to world (1, 0.5) at 60 pixels a
        // unit, which is where the brick is expected.
        Play("click 460 330");
        Transform brick = Get<Transform>("Brick(Clone)");
        Assert.Equal((1f, 0.5f, 0f, 0.24f), (brick.position.x, brick.position.y, brick.position.z, (float)Math.Round(brick.localScale.y, 4)));
        Assert.InRange(brick.localScale.x, 0.4f, 0.8f);
        Assert.Equal(brick.localScale.x * brick.localScale.y * 5, brick.GetComponent<Rigidbody2D>().mass);
        // 1.3 s and 0.14 s are 65 and 7 frames, so the two checks fall on either side of the
        // brick's expected 1.4 s life.
        Play("wait 1.3");
        Assert.True(Exists("Brick(Clone)"));
        Play("wait 0.14");
        Assert.False(Exists("Brick(Clone)"));
    }

    [Fact]
    public void HoldingQScratchesTheMummyEveryHalfSecondDownToZero()
    {
        EnemyHealth mummy = Get<EnemyHealth>("Mummy");
        Play("hold Q 1.1");
        Assert.Equal(60, mummy.currentHealth);
        Play("hold Q 3");
        Assert.Equal((0, false), (mummy.currentHealth, Exists("Mummy")));
    }

    [Theory]
    [InlineData(0, 80, 4.5f)]
    [InlineData(3, 100, 100f)]
    public void HoldingTShootsTheMummyOrDrawsTheLineToFullRange(float y, int mummyHealth, float lineEnd)
    {
        LineRenderer line = Get<LineRenderer>("Gun");
        // Turned 90 degrees, the gun points right. At y 0 the ray meets the mummy's box, which
        // spans x 4.5 to 5.5, at its left face, x 4.5. At y 3 it passes over the box, which spans
        // y -0.5 to 0.5.
        Play("move 0 " + y, "hold T 0.52");
        Assert.Equal((mummyHealth, true), (Get<EnemyHealth>("Mummy").currentHealth, line.enabled));
        Assert.Equal(lineEnd, line.GetPosition(1).x, 3);
        Assert.Equal(y, line.GetPosition(1).y, 3);
        Play("wait 0.1");
        Assert.False(line.enabled);
    }

    [Fact]
    public void AProjectileFliesAtThePlayerAndHurtsItOnce()
    {
        Get<ShootProjectileToPlayer>("Launcher").projectile.Rotate(0, 0, 90);
        Play("move 3 18", "wait 5.2");
        Vector2 velocity = Get<Rigidbody2D>("Projectile(Clone)").velocity;
        Assert.Equal((9, -12), ((int)Math.Round(velocity.x), (int)Math.Round(velocity.y)));
        Play("wait 0.86");
        Assert.Equal((80, true), (Health(), Exists("Projectile(Clone)")));
        Play("wait 0.2");
        Assert.Equal((80, false), (Health(), Exists("Projectile(Clone)")));
    }

    [Fact]
    public void AProjectileThatMeetsAnythingElseExplodes()
    {
        Play("wait 5.6");
        Transform projectile = Get<Transform>("Projectile(Clone)");
        Assert.True(projectile.GetComponent<Animator>().GetBool("Explode"));
        Assert.False(projectile.FindChild("FirePoint4").gameObject.activeSelf);
        Play("wait 1.1");
        Assert.Equal((100, false), (Health(), Exists("Projectile(Clone)")));
    }

    [Fact]
    public void TheLauncherSpawnsAProjectileTwoAboveItEveryFiveSeconds()
    {
        // With the constructor's frame, the clock reads 4.92 after the first wait and 5.12 after
        // the second, so the checks fall on either side of the fifth second.
        Play("wait 4.9");
        Assert.False(Exists("Projectile(Clone)"));
        Play("wait 0.2");
        Assert.InRange(Get<Transform>("Projectile(Clone)").position.y, 20.5f, 22f);
    }

    [Fact]
    public void TheEnemyGunShootsThePlayerInItsLineOfFire()
    {
        // At (5, -10) the player is level with the enemy gun and below the floor that shields the
        // rest of the scene.
        Play("move 5 -10", "wait 2");
        Assert.Equal((80, true), (Health(), Get<LineRenderer>("EnemyGun").enabled));
        Play("wait 0.4");
        Assert.False(Get<LineRenderer>("EnemyGun").enabled);
    }

    [Fact]
    public void TheFloorTakesTheEnemyGunsShotAndBurnsForAWhile()
    {
        // With the player at the origin, the ray rising from y -10 first meets the floor's box,
        // which spans y -5.5 to -4.5, at its lower face; hence the flame at -5.5.
        Play("wait 2.1");
        Assert.Equal((-5.5f, 100), (Get<Transform>("Flame(Clone)").position.y, Health()));
        Play("wait 1.84");
        Assert.False(Exists("Flame(Clone)"));
    }

    [Fact]
    public void SpikesHurtOnceASecondWhileTouched()
    {
        Play("move 0 5", "wait 2.5");
        Assert.Equal(80, Health());
        Play("move 0 0", "wait 2");
        Assert.Equal(80, Health());
    }

    [Fact]
    public void AKillZoneRestartsTheLevelOrReturnsThePlayerToTheCheckpointWithFullHealth()
    {
        // With no checkpoint yet, PlayerHealth.Death reloads the current level, which the stub
        // prints as Loaded level Demo.
        Assert.Contains("Loaded level Demo", Play("move -10 0"));
        // The spikes are touched first so the player reaches the checkpoint with 90 health, and
        // the later reset to 100 shows.
        Assert.Contains("Playing clip checkpoint", Play("move 0 5", "wait 1", "move -5 0"));
        Assert.Equal("Checkpoint", PlayerHealth.currentCheckpoint.gameObject.name);
        Assert.True(Get<Animator>("Checkpoint").GetBool("enterCheckpoint"));
        Play("wait 1.02");
        Assert.Equal((false, 90), (Get<Animator>("Checkpoint").GetBool("enterCheckpoint"), Health()));
        Play("move -10 0");
        // Now that a checkpoint is set, Death puts the player on the checkpoint at (-5, 0) and
        // restores startingHealth.
        Assert.Equal((-5f, 0f, 100), (Get<Transform>("Player").position.x, Get<Transform>("Player").position.y, Health()));
    }

    [Fact]
    public void AFallIntoTheWaterMakesAWaveThatSpreadsAndSettles()
    {
        float[] heights = Get<Water>("Water").heights;
        // The first move puts the player above the surface at (15, 0.6) falling at speed 10; the
        // second puts it inside the detector boxes, which reach from y -4 to 0.
        Play("move 15 0.6 0 -10", "move 15 -2");
        Assert.Equal((-0.24f, 0f), ((float)Math.Round(heights.Min(), 4), heights[0]));
        Play("wait 1");
        Assert.NotEqual(0, heights[0]);
        Play("wait 15");
        Assert.All(heights, h => Assert.Equal(0, h, 2));
        // x 30 lies outside the water's span from 10 to 20, so Splash ignores it and the surface
        // stays flat.
        Get<Water>("Water").Splash(30, -1);
        Play("wait 1");
        Assert.All(heights, h => Assert.Equal(0, h, 2));
    }

    [Fact]
    public void TheWaterTopEdgeRoofsAStillPlayerAtTheTop()
    {
        EdgeCollider2D edge = Get<EdgeCollider2D>("WaterTop");
        Assert.Equal(("WaterTop", 10f, 20f, -5f, true), (edge.tag, edge.points[0].x, edge.points[1].x, edge.offset.y, edge.isTrigger));
        // The three cases are: under water at y -2; still at y 0.2, at or above spawnTop; and at y
        // 0.2 rising at speed 1, which PlatformerCharacter2D reports as accelerating in water.
        foreach (var (move, trigger) in new[] { ("15 -2", true), ("15 0.2", false), ("15 0.2 0 1", true) })
        {
            Play("move " + move);
            Assert.Equal((2f, trigger), (edge.offset.y, edge.isTrigger));
        }
        Play("move 0 0");
        Assert.Equal((-5f, true), (edge.offset.y, edge.isTrigger));
    }

    [Fact]
    public void CharacterSelectStoresTheCat()
    {
        Play("call Menu sansaSelected");
        Assert.Equal(1, PlayerPrefs.GetInt("cat", -1));
        Play("call Menu landoSelected");
        Assert.Equal(0, PlayerPrefs.GetInt("cat", -1));
    }

    [Fact]
    public void LevelButtonsAreInteractableOnlyWithTheirKeys()
    {
        Assert.Equal((false, false), (Get<Button>("Level2Button").interactable, Get<Button>("Level3Button").interactable));
        // The scene is rebuilt and a first frame run again, so the menu reads PlayerPrefs afresh
        // with the key now present.
        PlayerPrefs.SetInt("Level2Unlocked", 0);
        Build();
        Engine.Frame();
        Assert.Equal((true, false), (Get<Button>("Level2Button").interactable, Get<Button>("Level3Button").interactable));
    }

    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        Play("type Kitty");
        foreach (var (call, level) in new[] { ("startGame", "Level1"), ("startCharacterSelection", "CharacterSelectionScreen"),
            ("startLevel2", "Level2"), ("startLevel3", "Level3"), ("cancelExit", "Level3"), ("returnToMain", "SplashScreen") })
        {
            // timeScale is set to 0 before each call, so the check after it shows whether the call
            // set it back to 1.
            Time.timeScale = 0;
            Assert.Contains("Loaded level " + level, Play("call Menu " + call));
            Assert.Equal(call == "returnToMain" ? 0 : 1, Time.timeScale);
        }
        Assert.Equal("Kitty", PlayerPrefs.GetString("name"));
    }

    [Fact]
    public void ConfirmExitShowsThePopupAndExitGameQuits()
    {
        CanvasGroup popup = Get<CanvasGroup>("ExitPanel");
        Play("call Menu confirmExit", "call Menu ExitGame");
        Assert.Equal((1f, true, true, true), (popup.alpha, popup.interactable, popup.blocksRaycasts, Application.quit));
    }

    [Fact]
    public void ThePowerupIconChangesOnlyOnceAPowerupIsGained()
    {
        foreach (var (call, sprite) in new[] { ("changePowerState enabled", "none"), ("gainPowerup", "enabled"), ("changePowerState disabled", "disabled") })
        {
            Play("call PowerupIcon " + call);
            Assert.Equal(sprite, Get<Image>("PowerupIcon").sprite.name);
        }
        Build();
        // The flag is set before the first frame, so the check sees the sprite the icon takes on
        // at start-up.
        Get<spriteSwapPowerups>("PowerupIcon").isPowerupAvailable = true;
        Engine.Frame();
        Assert.Equal("disabled", Get<Image>("PowerupIcon").sprite.name);
    }
}
