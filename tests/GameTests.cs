/*
 * Drives the game end to end through the host's scene and checks what the player sees and what
 * gets saved. Each test clears PlayerPrefs, can seed a save, rebuilds the scene, then moves the
 * player with the joystick or walk helper. Until advances the world in fixed steps until a
 * condition holds, and Reload rereads the stored save. Tests run one at a time because they share
 * the static scene, MainManager and PlayerPrefs.
 */
using System;
using System.Linq;
using GALMEFEN;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the host's scene: MainMono starts it, the joystick and the frame loop drive it.</summary>
public class GameTests
{
    static GameData Start(GameData saved = null)
    {
        // Clearing every preference keeps a save left by an earlier test out of this one; the seed
        // goes under the same key that Reload reads.
        PlayerPrefs.DeleteAll();
        if (saved != null) PlayerPrefs.SetString("GameData", JsonUtility.ToJson(saved));
        return Restart();
    }

    static GameData Restart()
    {
        // Prefs are not cleared here, so the rebuilt scene starts from whatever the previous run
        // persisted; the 0.3 s wait lets startup finish before the data is read.
        Scene.Build();
        Scene.Wait(0.3f);
        return MainManager.Instance.GetGameData();
    }

    static GameData Saved(int yard = 0, int crane = 0, int canteen = 0, int dorm = 0, bool isNewPlayer = false)
    {
        // Only index 0 of each level list is set; omitted arguments leave that building at level
        // 0.
        var data = new GameData { isNewPlayer = isNewPlayer };
        data.YJCLvList[0] = yard;
        data.DiaoBiLvList[0] = crane;
        data.CanTingLvList[0] = canteen;
        data.DormLvList[0] = dorm;
        return data;
    }

    /// <summary>
    /// Parses the stored JSON rather than the live object, so it shows what the game actually
    /// persisted.
    /// </summary>
    static GameData Reload() => JsonUtility.FromJson<GameData>(PlayerPrefs.GetString("GameData"));

    static bool Until(Func<bool> done, float seconds)
    {
        // Runs at most seconds divided by Scene.Step steps, rounded up, and checks done again
        // afterwards so a condition met on the final step still counts.
        for (var t = 0f; t < seconds && !done(); t += Scene.Step) World.Step(Scene.Step);
        return done();
    }

    /// <summary>
    /// Only x and z are passed, so the target's height plays no part.
    /// </summary>
    static void WalkTo(Component c) => Scene.Walk(c.transform.position.x, c.transform.position.z);

    static int Stones => Scene.Player.BackJSList.Count;
    static int Blocks => Scene.Player.BackJKList.Count;
    static Transform Into => Scene.Yard.transform.Find("YJCInto");
    static Transform Out => Scene.Yard.transform.Find("YJCOut");
    /// <summary>
    /// FindObjectsOfType returns only active objects, so hidden tips are left out.
    /// </summary>
    static string[] Tips => UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.name == "Tip").Select(t => t.text).ToArray();
    static BuildingBaseCtrl[] Buildings => new BuildingBaseCtrl[] { Scene.Yard, Scene.Crane, Scene.Canteen, Scene.Dorm };
    /// <summary>
    /// Takes a block straight from the pool, so tests can feed buildings without the player
    /// carrying it.
    /// </summary>
    static GameObject NewJK() => PoolManager.Pools["ObjPool"].Spawn("JK").gameObject;

    /// <summary>Carries the truck's stones into the yard's input zone.</summary>
    static void CarryStones(int count)
    {
        WalkTo(Scene.Unload);
        // Waits up to 30 s because the truck must first arrive and unload before the player can
        // pick up stones.
        Assert.True(Until(() => Stones == count, 30));
        WalkTo(Into);
        Assert.True(Until(() => Stones == 0, 3));
    }

    [Fact]
    public void StartShowsSavedLevels()
    {
        var data = Start();
        Assert.True(data.isNewPlayer);
        // Level 0 shows child 0 and hides child 1; the built state swaps the two, as checked
        // below.
        Assert.All(Buildings, b => Assert.True(b.Lv == 0 && b.transform.GetChild(0).gameObject.activeSelf && !b.transform.GetChild(1).gameObject.activeSelf));
        Assert.Equal(10, Scene.Pile.JKList.Count);
        Assert.True(Scene.Player.gameObject.activeSelf);

        // isNewPlayer defaults to false here, so the tutorial pile is expected to stay hidden.
        Start(Saved(1, 1, 1, 1));
        Assert.All(Buildings, b => Assert.True(b.Lv == 1 && !b.transform.GetChild(0).gameObject.activeSelf && b.transform.GetChild(1).gameObject.activeSelf));
        Assert.False(Scene.Pile.gameObject.activeSelf);
    }

    [Fact]
    public void JoystickMovesThePlayer()
    {
        Start();
        Scene.Joystick.Move(1, 0);
        Scene.Wait(0.5f);
        // Half a second of full right input lands near x = 1, about 2 units per second.
        Assert.InRange(Scene.Player.transform.position.x, 0.9f, 1.1f);
        Assert.Equal(PlayerState.walk, Scene.Player.playerState);
        Assert.Equal("walk", Scene.Player.GetComponent<Animator>().LastState);
        Assert.False(Scene.Panel.NewPlayerUI.activeSelf);
        Scene.Joystick.Move(0, 0);
        Scene.Wait(0.1f);
        Assert.Equal(PlayerState.idle, Scene.Player.playerState);
    }

    [Fact]
    public void TutorialEndsWhenTheYardIsBuilt()
    {
        Start();
        WalkTo(Scene.Pile);
        Assert.True(Until(() => Blocks == 10, 3));
        Assert.Empty(Scene.Pile.JKList);
        WalkTo(Scene.Yard);
        Assert.True(Until(() => Scene.Yard.Lv == 1, 3));
        Scene.Wait(0.2f);
        Assert.False(MainManager.Instance.GetGameData().isNewPlayer);
        Assert.False(Scene.Pile.gameObject.activeSelf);
    }

    [Fact]
    public void DeliveredBlocksBuildAndAreSaved()
    {
        Start();
        WalkTo(Scene.Pile);
        Assert.True(Until(() => Blocks == 10, 3));
        WalkTo(Scene.Crane);
        // The count is read partway through delivery, then must reach zero as the level rises.
        Assert.True(Until(() => Scene.Crane.needJKCount == 3, 3));
        Assert.Equal("3", Scene.Crane.needJKtxt.text);
        Assert.True(Until(() => Scene.Crane.Lv == 1, 3));
        Scene.Wait(1);
        Assert.Equal("0", Scene.Crane.needJKtxt.text);
        // 10 carried minus 5 spent on the crane leaves 5.
        Assert.Equal(5, Blocks);
        Assert.Equal(1, Reload().DiaoBiLvList[0]);

        // Restart rebuilds from the stored save, so the level must come from PlayerPrefs and not
        // from memory.
        Restart();
        Assert.Equal(1, Scene.Crane.Lv);
        Assert.True(Scene.Crane.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void TruckBringsFiveStones()
    {
        Start(Saved(crane: 1));
        Assert.True(Until(() => Scene.Unload.JSKList.Count == 5, 10));
        Assert.Equal("DB", Scene.Car.TaiDiaoAnimator.LastState);
        Scene.Wait(1);
        // A further second adds no stones, so one delivery is exactly 5.
        Assert.Equal(5, Scene.Unload.JSKList.Count);
    }

    [Fact]
    public void PlayerCarriesStonesToTheYard()
    {
        Start(Saved(crane: 1));
        CarryStones(5);
        Assert.Equal(5, Scene.Yard.JSKList.Count);
        Assert.Empty(Scene.Unload.JSKList);
    }

    [Fact]
    public void BuiltYardTurnsStonesIntoBlocks()
    {
        Start(Saved(yard: 1, crane: 1));
        CarryStones(5);
        WalkTo(Out);
        // Standing at the output zone collects one block per stone, 5 in, 5 out, and empties both
        // yard lists.
        Assert.True(Until(() => Blocks == 5, 4));
        Assert.Empty(Scene.Yard.JSKList);
        Assert.Empty(Scene.Yard.JKList);
    }

    [Fact]
    public void HiredWorkerBringsStones()
    {
        Start(Saved(yard: 1, crane: 1));
        Assert.True(Until(() => Scene.Hamal.gameObject.activeInHierarchy, 2));
        // Ten stones means two truck loads, enough blocks to pay for the worker.
        CarryStones(10);
        WalkTo(Out);
        Assert.True(Until(() => Blocks == 10, 8));
        WalkTo(Scene.Hamal);
        Assert.True(Until(() => Scene.Hamal.Lv == 1, 3));
        Assert.Equal(1, Reload().HamalLvList[0]);
        // After hiring, any stone or block showing up in the yard counts as proof that the worker
        // delivered.
        Assert.True(Until(() => Scene.Yard.JSKList.Count + Scene.Yard.JKList.Count > 0, 15));
    }

    [Fact]
    public void ResidentEatsPaysAndGoesHome()
    {
        var data = Start(Saved(canteen: 1, dorm: 1));
        Assert.True(Until(() => Scene.Canteen.EatPeopleList.Count > 0, 10));
        var person = Scene.Canteen.EatPeopleList[0].m_Obj;
        Assert.Contains("3", Tips);
        Assert.True(Until(() => data.Coin > 0, 4));
        Assert.InRange(data.Coin, 10, 99);
        Assert.Contains("+" + data.Coin, Tips);
        Assert.Equal(data.Coin, Reload().Coin);
        // The resident passes if it was deactivated or stands within TerminusRange of the dorm.
        Assert.True(Until(() => !person.activeSelf || Vector3.Distance(person.transform.position, Scene.Dorm.transform.position) <= CommonHandle.TerminusRange, 10));
    }

    [Fact]
    public void LevelTargetsAndTimes()
    {
        // Pure functions, so no scene is needed; levels 12 and 20 both map to 50.
        Assert.Equal(new[] { 2, 10, 22, 50, 50 }, new[] { 1, 2, 5, 12, 20 }.Select(CommonHandle.CountTarget));
        Assert.Equal(new[] { 30, 27, 187 }, new[] { 1, 2, 20 }.Select(CommonHandle.CountTime));
    }

    [Fact]
    public void CarryCapsAndFullMarker()
    {
        Start(Saved(crane: 1, isNewPlayer: true));
        // The cap is lowered after the pile is filled; the 10 picked-up blocks must not show the
        // marker, while stones stop at 5 and show it.
        Scene.Player.MaxBackCount = 5;
        WalkTo(Scene.Pile);
        Assert.True(Until(() => Blocks == 10, 3));
        Assert.False(Scene.Player.maxTra.gameObject.activeSelf);
        WalkTo(Scene.Unload);
        Assert.True(Until(() => Stones == 5 && Scene.Unload.JSKList.Count > 0, 20));
        Scene.Wait(1);
        Assert.Equal(5, Stones);
        Assert.True(Scene.Player.maxTra.gameObject.activeSelf);
    }

    [Fact]
    public void CanteenSeatsAreBookedOnlyWhenBuilt()
    {
        Start();
        Assert.Null(MainManager.Instance.GetCanTing());
        Start(Saved(canteen: 1));
        Assert.Same(Scene.Canteen, MainManager.Instance.GetCanTing());
        // Four bookings are made but only three seats exist, and a full canteen is reported as
        // null.
        for (var i = 0; i < 4; i++) Scene.Canteen.AddYuYuePeople(new SinglePeopleCtrl());
        Assert.Equal(3, Scene.Canteen.YuYuePeopleList.Count);
        Assert.Null(MainManager.Instance.GetCanTing());
    }

    [Fact]
    public void UnlockOnlyWhenTheCountReachesZero()
    {
        Start(Saved(crane: 1));
        // Four blocks leave the yard still in need, and the check after two more covers only the
        // end state, so either one may complete it.
        for (var i = 0; i < 4; i++) Scene.Yard.GetJK(NewJK());
        Assert.True(Scene.Yard.Lv == 0 && Scene.Yard.IsNeedJK());
        Scene.Yard.GetJK(NewJK());
        Scene.Yard.GetJK(NewJK());
        Assert.True(Scene.Yard.Lv == 1 && !Scene.Yard.IsNeedJK());

        Assert.True(Until(() => Scene.Hamal.gameObject.activeInHierarchy, 2));
        // The worker follows the same rule with nine blocks, then two more.
        for (var i = 0; i < 9; i++) Scene.Hamal.GetJK(NewJK());
        Assert.True(Scene.Hamal.Lv == 0 && Scene.Hamal.IsNeedJK());
        Scene.Hamal.GetJK(NewJK());
        Scene.Hamal.GetJK(NewJK());
        Assert.True(Scene.Hamal.Lv == 1 && !Scene.Hamal.IsNeedJK());
    }

    [Fact]
    public void TruckWaitsWhileTheUnloadingSpotIsFull()
    {
        Start(Saved(crane: 1));
        Assert.True(Until(() => Scene.Unload.JSKList.Count == 20, 40));
        // At 20 stones the spot is full; after seven more seconds the count is unchanged while the
        // truck still holds stones.
        Scene.Wait(7);
        Assert.Equal(20, Scene.Unload.JSKList.Count);
        Assert.True(Scene.Car.JSCount > 0);
        Assert.NotNull(Scene.Unload.ReduceJSK());
        // Removing one stone frees a slot, and the waiting truck fills it within a second.
        Assert.True(Until(() => Scene.Unload.JSKList.Count == 20, 1));
    }

    [Fact]
    public void UnknownPersonIsNull()
    {
        Start();
        var people = new AllPeopleHandle();
        people.Init();
        // A GameObject never registered with the handler yields null.
        Assert.Null(people.GetSinglePeopleCtrl(new GameObject("People")));
    }
}
