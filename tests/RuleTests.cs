/*
 * Checks single game rules by calling script members directly, then reads back HP, animator state,
 * stat labels and the log. Slots collects the DiceSlot components of DiceMenu's direct children
 * that have a given name, in child order, and Text reads the TextMesh on a stat object's first
 * child. The frame counts between calls decide which side of a cooldown or reload each check lands
 * on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that play rests on.
public class RuleTests : GameTest
{
    private static DiceSlot[] Slots(string name)
        => Find("DiceMenu").transform.Cast<Transform>().Where(t => t.name == name).Select(t => t.GetComponent<DiceSlot>()).ToArray();

    private static string Text(string stat) => Find(stat).transform.GetChild(0).GetComponent<TextMesh>().text;

    [Fact]
    public void DamageLessDefenceIsTakenOnceInHalfASecond()
    {
        Explore();
        Player.SetDefence(3);
        Player.GetDamage(10, Vector2.right, 0);
        Player.GetDamage(10, Vector2.right, 0);
        // Defence 3 against 10 takes 7, so 100 − 7 = 93, and the repeat in the same frame takes
        // nothing; 25 frames later another 7 gives 86, and 2 against defence 3 takes nothing.
        Assert.Equal(93, Player.HP);
        Host.Frames(25);
        Player.GetDamage(10, Vector2.right, 0);
        Assert.Equal(86, Player.HP);
        Host.Frames(25);
        Player.GetDamage(2, Vector2.right, 0);
        Assert.Equal(86, Player.HP);
    }

    [Theory]
    [InlineData(0, 3, 0)]
    [InlineData(3, 0, 1)]
    [InlineData(0, -3, 2)]
    public void FacingFollowsTheMouseInFourCones(float x, float y, int state)
    {
        Explore();
        Host.MoveMouse(new Vector2(x, y));
        Host.Frame();
        // A mouse at (0, 3), (3, 0) or (0, −3), with the player still at the start, gives states
        // 0, 1 and 2 for up, right and down.
        Assert.Equal(state, Player.GetComponent<Animator>().GetInteger("state"));
    }

    [Fact]
    public void StatsSumTheSlotsOfEachStat()
    {
        Explore();
        DiceSlot[] strength = Slots("STR-Slot");
        DiceSlot armor = Slots("ARM-Slot")[0];
        strength[0].currentValue = 3;
        strength[1].currentValue = 4;
        armor.currentValue = 2;
        // One CallUpdate on the armor slot is expected to refresh every stat: strength 3 + 4 = 7
        // and armor 2, so a 10-point hit costs 10 − 2 = 8, leaving 92.
        armor.CallUpdate();
        Assert.Equal(7, Player.attack);
        Assert.Equal("STR:7", Text("STR"));
        Assert.Equal("ARM:2", Text("ARM"));
        Player.GetDamage(10, Vector2.right, 0);
        Assert.Equal(92, Player.HP);
    }

    [Fact]
    public void ChangeClassBeforeTheMenuStartsLaysOutThatClassesSlots()
    {
        // Host.Click skips GameTest's two frames, so ChangeClass runs one frame after the click;
        // Mage then lays out 1, 2, 2 and 4 slots.
        Host.Click("Explore");
        Host.Frame();
        Get<DiceMenu>("DiceMenu").ChangeClass("Mage");
        Host.Frame();
        Assert.Equal(new[] { 1, 2, 2, 4 }, new[] { "STR-Slot", "ARM-Slot", "LUK-Slot", "RU-Slot" }.Select(name => Slots(name).Length));
    }

    [Fact]
    public void RollButtonSpendsTheRollThenClearsNoneDiceAndDisablesWithNoDiceLeft()
    {
        Explore();
        Transform button = Find("RollBTN").transform;
        // Which child sprite of the roll button shows: 0 before any roll, 1 once the roll is
        // spent, 2 when no dice are left.
        bool Shows(int child) => button.GetChild(child).GetComponent<SpriteRenderer>().enabled;
        void Press()
        {
            Host.MoveMouse(button.position);
            Host.MouseDown();
            Host.Frame();
            Host.MouseUp();
            Host.Frame();
        }
        Assert.True(Shows(0));
        Hold(KeyCode.W, 12);
        Hold(KeyCode.E, 1);
        Press();
        Assert.Equal(0, GameManager.instance.rollCount);
        Assert.True(Shows(1));
        Assert.NotNull(Find("Dice-NONE"));
        Press();
        Assert.Null(Find("Dice-NONE"));
        Assert.True(Shows(2));
        Assert.False(button.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void AnEmptyMagazineReloadsAndBlocksAttacksUntilFull()
    {
        Explore();
        WeaponManager claw = Get<WeaponManager>("Claw");
        claw.Reload();
        // Reload on a full magazine starts nothing; three attacks 16 frames apart empty it,
        // reloading then blocks attacks, and 40 frames refill it to 3.
        Assert.False(claw.reloading);
        for (int shot = 0; shot < 3; shot++)
        {
            Assert.True(claw.Attack(Vector3.right));
            Host.Frames(16);
        }
        Assert.True(claw.reloading);
        Assert.False(claw.Attack(Vector3.right));
        Host.Frames(40);
        Assert.Equal(3, claw.ammoCount);
        Assert.False(claw.reloading);
    }

    [Fact]
    public void MusicFollowsTheFirstManagerInExploreTestBuildOrder()
    {
        Explore();
        new GameObject("Editor").AddComponent<EditorManager>();
        new GameObject("Test").AddComponent<TestManager>();
        // Alongside the explore manager, the added managers don't take the music; after Build, a
        // test manager does.
        SoundManager.instance.PlayBGM();
        Assert.Equal("play BGMExplore", Host.log.Last());

        Scenes.Start();
        Host.Frame();
        Click("Build");
        new GameObject("Test").AddComponent<TestManager>();
        SoundManager.instance.PlayBGM();
        Assert.Equal("play BGMTest", Host.log.Last());
    }

    [Fact]
    public void DiceCountsSeparateNoneDiceFromTheOthers()
    {
        Explore();
        GameObject die = Get<WeaponManager>("Sword").dice;
        GameManager.instance.AddDice("NONE", die);
        GameManager.instance.AddDice("NONE", die);
        GameManager.instance.AddDice("ARM", die);
        // Two NONE dice and one ARM die count as (2, 1); RemoveDice("NONE") removes both NONE dice
        // by the next frame.
        Assert.Equal((2, 1), (GameManager.instance.CountDice(), GameManager.instance.CountSpecDice()));
        GameManager.instance.RemoveDice("NONE");
        Host.Frame();
        Assert.Equal((0, 1), (GameManager.instance.CountDice(), GameManager.instance.CountSpecDice()));
    }

    [Fact]
    public void RoomsComeRoundAgainAfterTheLast()
    {
        Explore();
        GameManager.instance.NextRoom();
        GameManager.instance.NextRoom();
        Host.Frame();
        // Two NextRoom calls from Room0 come round to Room0 again.
        Assert.Equal("Room0(Clone)", Find("Board").transform.GetChild(0).name);
    }

    [Fact]
    public void SpikeTrapArmsOnceAndResetsUnderAStandingPlayer()
    {
        Explore();
        Player.transform.position = Find("SpikeTrap").transform.position;
        Host.Frames(135);
        // Standing on the trap for 135 frames is expected to cost 40 HP.
        Assert.Equal(60, Player.HP);
    }
}
