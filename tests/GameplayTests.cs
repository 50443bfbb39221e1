/*
 * Plays each feature end to end through Host. Every test starts at the main menu that GameTest's
 * constructor loads, then clicks buttons, holds keys and moves or presses the mouse for counted
 * frames, and checks scene objects, component fields, Time settings and the lines Host logs for
 * music, sounds and scene loads. Waits are counted in frames, so each expected position, HP or
 * ammo count holds only for the frame counts written here. The log, scenes and singletons are
 * shared static state, which is why the assembly runs these tests one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each thing the player does in the game, played through its scenes.
public class GameplayTests : GameTest
{
    [Fact]
    public void MainMenuPlaysTitleMusicTogglesCreditsAndQuits()
    {
        Assert.Contains("play BGMTitle", Host.log);
        Click("OpenCredit");
        Assert.True(Find("Credit").activeSelf);
        Click("CloseCredit");
        Assert.False(Find("Credit").activeSelf);
        Click("Exit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void ExploreModeMakesItsManagersPlaysItsMusicAndFollowsThePlayer()
    {
        Explore();
        Assert.True(GameManager.instance && BoardManager.instance && AccountManager.instance);
        // SkipWhile drops the log up to the first title stop, so the explore music must be the
        // very next entry.
        Assert.Equal(new[] { "stop BGMTitle", "play BGMExplore" }, Host.log.SkipWhile(l => l != "stop BGMTitle").Take(2));
        Assert.Equal("Room0(Clone)", Find("Board").transform.GetChild(0).name);
        Near(Find("Entrance").transform.position, Player.transform.position);
        Hold(KeyCode.W, 10);
        // The precision argument rounds both y values to three decimals, so the camera must match
        // the player's height after ten frames of walking up.
        Assert.Equal(Player.transform.position.y, Camera.main.transform.position.y, 3);
    }

    [Fact]
    public void PlayerWalksAtSpeedWithFootstepsAndFacesTheMouse()
    {
        Explore();
        Hold(KeyCode.D, 10);
        // Ten held frames plus the release frame are expected to carry the player one unit right
        // of the start; Near checks x and y only.
        Near(new Vector3(1, 0, 0), Player.transform.position);
        Assert.Equal(new[] { "play footstep", "stop footstep" }, Host.log.TakeLast(2));
        Host.MoveMouse(Player.transform.position + new Vector3(-3, 0, 0));
        Host.Frame();
        // A mouse three units to the left gives state 3; RuleTests pins states 0, 1 and 2 to up,
        // right and down.
        Assert.Equal(3, Player.GetComponent<Animator>().GetInteger("state"));
        Assert.True(Get<WeaponManager>("Claw").LeftSet.activeSelf);
    }

    [Fact]
    public void BladeFliesToTheMouseHurtsAMonsterStopsAtAWallAndReloads()
    {
        Explore();
        MonsterAI monster = Get<MonsterAI>("Monster");
        Host.Frames(150);
        Host.MoveMouse(monster.transform.position);
        Host.MouseDown();
        Host.Frame();
        Host.MouseUp();
        Host.Frames(50);
        Assert.Equal(2, monster.HP);
        Assert.Contains("play claw", Host.log);

        Host.MoveMouse(new Vector3(0, 6, 0));
        Host.MouseDown();
        Host.Frames(10);
        Host.MouseUp();
        Assert.NotNull(Find("Blade(Clone)"));
        Host.Frames(30);
        Assert.Null(Find("Blade(Clone)"));

        WeaponManager claw = Get<WeaponManager>("Claw");
        // Two throws from a magazine of three leave one; R and 50 frames refill it to 3.
        Assert.Equal(1, claw.ammoCount);
        Hold(KeyCode.R, 1);
        Host.Frames(50);
        Assert.Equal(3, claw.ammoCount);
    }

    [Fact]
    public void WeaponIsPickedUpWithItsDieAndDroppedForTheClaw()
    {
        Explore();
        Hold(KeyCode.D, 12);
        Hold(KeyCode.E, 1);
        Assert.Equal("Sword", Player.weaponManager.name);
        Assert.NotNull(Find("Dice-STR"));
        Assert.False(Find("Claw").activeSelf);
        Host.Frames(30);
        // G drops the sword: the claw is equipped and shown again, the STR die goes and the sword
        // is reparented under Board.
        Hold(KeyCode.G, 1);
        Assert.Equal(Player.claw, Player.weaponManager);
        Assert.True(Find("Claw").activeSelf);
        Assert.Null(Find("Dice-STR"));
        Assert.Equal(Find("Board").transform, Find("Sword").transform.parent);
    }

    [Fact]
    public void ArmorAddsAnArmDieAndAPickableDieANoneDie()
    {
        Explore();
        Hold(KeyCode.A, 12);
        Hold(KeyCode.E, 1);
        Assert.Equal("Armor", Player.armor.name);
        Assert.NotNull(Find("Dice-ARM"));
        Hold(KeyCode.D, 12);
        Hold(KeyCode.W, 12);
        Hold(KeyCode.E, 1);
        Assert.NotNull(Find("Dice-NONE"));
        Assert.Null(Find("PickableDice"));
    }

    [Fact]
    public void DieDraggedOntoItsSlotSetsAttack()
    {
        Explore();
        Hold(KeyCode.D, 12);
        Hold(KeyCode.E, 1);
        // Space is pressed without a release and stays down for the rest of the test, unlike Hold.
        Host.Press(KeyCode.Space);
        Host.Frames(3);
        GameObject die = Find("Dice-STR");
        // A roll hides the dice until they come to rest.
        Host.MoveMouse(Find("RollBTN").transform.position);
        Host.MouseDown();
        Host.Frames(2);
        Assert.False(die.GetComponent<MeshRenderer>().enabled);
        Host.MouseUp();
        Host.Frame();
        Assert.True(die.GetComponent<MeshRenderer>().enabled);
        Transform slot = Find("STR-Slot").transform;
        // A drag is a press on the die, two frames, a move to the slot, two frames, a release and
        // one more frame to settle.
        Host.MoveMouse(die.transform.position);
        Host.MouseDown();
        Host.Frames(2);
        Host.MoveMouse(slot.position);
        Host.Frames(2);
        Host.MouseUp();
        Host.Frame();
        int value = slot.GetComponent<DiceSlot>().currentValue;
        Assert.InRange(value, 1, 6);
        Assert.Equal(value, Player.attack);
        Near(slot.position, die.transform.position);
    }

    [Fact]
    public void DamageShowsOnTheHealthBarAndDeathLeadsToRetry()
    {
        Explore();
        Player.HP = 20;
        // With HP set to 20, seventeen frames of walking down and 50 more frames are expected to
        // bring the player to exactly 0.
        Hold(KeyCode.S, 17);
        Host.Frames(50);
        Assert.Equal(0, Player.HP);
        Assert.True(Find("LifeBar").transform.localScale.x < 1);
        Host.Frames(30);
        Assert.Contains("play BGMDeath", Host.log);
        Host.Frames(50);
        Assert.True(Find("GameoverMenu").activeSelf);
        // Counting the log first lets Skip(heard) look only at lines written after Retry.
        int heard = Host.log.Count;
        Click("Retry");
        Assert.Equal(100, Player.HP);
        Assert.False(Player.death);
        Assert.Contains("play BGMExplore", Host.log.Skip(heard));
        Assert.False(SoundManager.instance.BGMDeath.isPlaying);
        Assert.False(Find("GameoverMenu").activeSelf);
    }

    [Fact]
    public void EscapePausesAndTheMenuResumesResetsOrExits()
    {
        Explore();
        Hold(KeyCode.Escape, 1);
        Assert.True(GameManager.instance.isPaused);
        // Pausing sets timeScale to 0 and Resume sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("PauseMenu").activeSelf);
        Hold(KeyCode.D, 10);
        Hold(KeyCode.Escape, 1);
        Click("ResetRoom");
        Near(Vector3.zero, Player.transform.position);
        Hold(KeyCode.Escape, 1);
        Click("Exit");
        Assert.Equal("play BGMTitle", Host.log.Last());
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void ExitLeadsToTheNextRoomAndLevelEndToTheNextLevel()
    {
        Explore();
        BoardManager boardManager = BoardManager.instance;
        GameManager gameManager = GameManager.instance;
        WalkToRoom1();
        Assert.NotNull(Find("Room1(Clone)"));
        Near(Vector3.zero, Player.transform.position, 0.15f);
        Hold(KeyCode.A, 60);
        // Two ExploreMode loads are expected: one from Explore and one from the walk left through
        // room 1.
        Assert.Equal(2, Host.log.Count(l => l == "scene Scenes/ExploreMode"));
        // The stub's SceneManager.LoadScene only records the scene, which loads at the end of the
        // frame, so one more frame passes before the instances are compared.
        Host.Frame();
        Assert.Same(boardManager, BoardManager.instance);
        // The board manager is expected to outlive the reload while the game manager is made anew,
        // and the level starts again at Room0.
        Assert.NotSame(gameManager, GameManager.instance);
        Assert.Equal("Room0(Clone)", Find("Board").transform.GetChild(0).name);
    }

    [Fact]
    public void PitCracksOpensAndKills()
    {
        Explore();
        Hold(KeyCode.A, 40);
        Hold(KeyCode.S, 30);
        Assert.True(Find("Broken").activeSelf);
        Host.Frames(30);
        Assert.True(Find("Pit").activeSelf);
        Assert.True(Player.death);
    }

    [Fact]
    public void TrapdoorTriggerTeleportAndLauncherWork()
    {
        Explore();
        WalkToRoom1();
        Hold(KeyCode.S, 55);
        Host.Frames(30);
        // The door is expected at the Location marker, the trap clone at exactly (2, -4, -4) with
        // z compared too, the used Trigger gone, and the player near Destination and enabled.
        Near(Find("Location").transform.position, Find("Door").transform.position, 0.15f);
        Transform spawned = Find("SpikeTrap(Clone)").transform;
        Assert.Equal(new Vector3(2, -4, -4), spawned.position);
        Assert.Null(Find("Trigger"));
        Near(Find("Destination").transform.position, Player.transform.position, 0.3f);
        Assert.True(Player.enabled);
        Assert.Contains("play arrow", Host.log);
    }

    [Fact]
    public void MonsterChasesShootsAndDies()
    {
        Explore();
        MonsterAI monster = Get<MonsterAI>("Monster");
        Host.Frames(250);
        Assert.InRange(monster.transform.position.x, 3, 5);
        Assert.True(Get<WeaponManager>("Gun").LeftSet.activeSelf);
        Host.Frames(50);
        Assert.Contains("play gunshot", Host.log);
        Assert.True(Player.HP < 100);
        Host.MouseDown();
        // At most 40 rounds of 5 frames, 200 frames in all, re-aiming at the monster each round
        // and stopping early once it is dead.
        for (int i = 0; i < 40 && !monster.dead; i++)
        {
            Host.MoveMouse(monster.transform.position);
            Host.Frames(5);
        }
        Host.MouseUp();
        Assert.True(monster.dead);
        Host.Frames(60);
        Assert.Null(Find("Monster"));
    }

    [Fact]
    public void SpaceTogglesBulletTimeInTestMode()
    {
        Click("Build");
        Click("Test");
        Hold(KeyCode.Space, 1);
        Assert.Equal(0.5f, Time.timeScale);
        // Bullet time halves timeScale and sets the fixed step to 0.01; after the second press
        // only timeScale is checked.
        Assert.Equal(0.01f, Time.fixedDeltaTime);
        Hold(KeyCode.Space, 1);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BuildModeIsInertTogglesFreeDrawAndOpensTestMode()
    {
        Click("Build");
        Assert.Equal("play BGMBuild", Host.log.Last());
        Assert.False(Get<SpikeTrap>("SpikeTrap").enabled);
        Assert.False(Get<WeaponManager>("Sword").enabled);
        Assert.Equal("notfree", Get<Image>("FreeDraw").sprite.name);
        Click("FreeDraw");
        Assert.Equal("free", Get<Image>("FreeDraw").sprite.name);
        Click("Test");
        Assert.Contains("scene Scenes/TestMode", Host.log);
    }

    [Fact]
    public void TestModeClearsAtTheExitSubmitsTheRoomOrExits()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // A fresh temporary folder as the data path keeps any earlier room.txt out of the check.
        Host.SetDataPath(folder);
        Click("Build");
        Click("Test");
        Assert.Equal("play BGMTest", Host.log.Last());
        Hold(KeyCode.D, 40);
        Assert.True(Find("ClearMenu").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Click("Submit");
        // room.txt gets one line per object as name, x and y: a spike trap at (0, -3) and the exit
        // at (4, 0).
        Assert.Equal(new[] { "SpikeTrap 0 -3", "Exit 4 0" }, File.ReadAllLines(Path.Combine(folder, "room.txt")));
        Assert.Equal("scene Scenes/BuildMode", Host.log.Last(l => l.StartsWith("scene")));
        Assert.Equal(1, Time.timeScale);

        Click("Test");
        Hold(KeyCode.D, 40);
        Click("ExitTest");
        Assert.Equal("scene Scenes/BuildMode", Host.log.Last(l => l.StartsWith("scene")));
    }

    [Fact]
    public void UtilsTurnsGridCoordinatesIntoAnIndexAndBack()
    {
        // The index is y times width plus x: with width 5, (2, 3) gives 3 × 5 + 2 = 17.
        Assert.Equal(17, Utils.coordsToIdx(2, 3, 5));
        Utils.idxToCoords(17, 5, out int x, out int y);
        Assert.Equal((2, 3), (x, y));
    }
}
