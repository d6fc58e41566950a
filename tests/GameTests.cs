/*
 * Tests the game scripts in xUnit against the stubbed engine, one small scene per test: each test
 * builds objects, steps frames with Engine.Step or Run, and checks fields, texts, active flags,
 * positions and the quest outcome. The constructor subscribes to GTAQuestSystem's completion event
 * so that result holds the last outcome, and Dispose unsubscribes and calls Engine.Clear. The
 * engine's lists and clock are static and shared, so the tests run one at a time. Helpers assemble
 * the repeated setups: a gunner with a HUD and tagged prefabs, a target sphere, a spy walking
 * toward x = 20, and a quest timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
    /// <summary>
    /// Null until a quest reports; after that it holds the most recent outcome.
    /// </summary>
    bool? result;

    /// <summary>
    /// xUnit makes a new instance for each test, so each test has its own subscription and its own
    /// result.
    /// </summary>
    public GameTests() { GTAQuestSystem.OnQuestCompleted += Completed; }

    public void Dispose()
    {
        GTAQuestSystem.OnQuestCompleted -= Completed;
        // Clear kills every object and resets the clock, but static script state such as
        // CharParameters.inst, PatronsText.patronsCount or ControllerGpdrData.IsAccept carries
        // over to the next test.
        Engine.Clear();
    }

    void Completed(bool state) { result = state; }

    static T Add<T>(string name = "object") where T : Component { return new GameObject(name).AddComponent<T>(); }

    /// <summary>
    /// Quarter-second steps, seconds * 4 of them, rounded up: Run(9.75f) makes 39 steps, and
    /// Run(0.3f) makes 2, which is 0.5 s.
    /// </summary>
    static void Run(float seconds)
    {
        for (int i = 0; i < seconds * 4; i++)
            Engine.Step(0.25f);
    }

    // What the scene sets in a script's private serialized field.
    static void Set(object script, string field, object value)
    {
        // The name must be a non-public instance field declared on the script's own type;
        // otherwise GetField gives null and SetValue throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    static GameObject Player(float x)
    {
        // Tagged so that FindGameObjectWithTag("Player") finds it.
        GameObject player = new GameObject("player") { tag = "Player" };
        player.transform.position = new Vector3(x, 0, 0);
        return player;
    }

    /// <summary>
    /// CharParameters wakes when it is added, so inst is set before the first step, which runs
    /// Start and Update; after the type is switched to an unknown one and the count lowered to 2,
    /// the text must stay 3.
    /// </summary>
    [Fact]
    public void CurKnifeCountShowsItsTypeAndLeavesAnUnknownOne()
    {
        Add<CharParameters>().InventarGrenades = 3;
        Text text = Add<Text>();
        CurKnifeCount count = text.gameObject.AddComponent<CurKnifeCount>();
        count.type = "grenades";
        Engine.Step(0.25f);
        Assert.Equal("3", text.text);
        count.type = "bazooka";
        CharParameters.inst.InventarGrenades = 2;
        Engine.Step(0.25f);
        Assert.Equal("3", text.text);
    }

    // A button carrying the script, started, then clicked.
    static void Click<T>() where T : Component
    {
        Button button = Add<Button>();
        button.gameObject.AddComponent<T>();
        // The step runs Start before the click, so a listener added there is already in place.
        Engine.Step(0.25f);
        button.onClick.Invoke();
    }

    [Fact]
    public void GdprOpenWithdrawOpensTheWithdrawPanel()
    {
        ControllerPrivacyPolicyPanels panels = Add<ControllerPrivacyPolicyPanels>();
        panels.withdrawPanel = new GameObject("withdraw");
        panels.withdrawPanel.SetActive(false);
        Click<GdprOpenWithdraw>();
        Assert.True(panels.withdrawPanel.activeSelf);
    }

    [Fact]
    public void GdprAddWithdrawYesClearsConsentAndShowsLoading()
    {
        // Set to true first so that the assertion shows the click cleared it; the static stays
        // false afterwards.
        ControllerGpdrData.IsAccept = true;
        ControllerPrivacyPolicyPanels panels = Add<ControllerPrivacyPolicyPanels>();
        panels.withdrawPanel = new GameObject("withdraw");
        panels.loadingPanel = new GameObject("loading");
        panels.loadingPanel.SetActive(false);
        Click<GdprAddWithdrawYes>();
        Assert.False(ControllerGpdrData.IsAccept);
        Assert.False(panels.withdrawPanel.activeSelf);
        Assert.True(panels.loadingPanel.activeSelf);
    }

    [Fact]
    public void GdprAddBackListenerBringsBackTheMenu()
    {
        MainMenu menu = Add<MainMenu>();
        menu.menuPanel = new GameObject("menu");
        menu.menuPanel.SetActive(false);
        menu.openPanel = new GameObject("privacy");
        Click<GdprAddBackListener>();
        Assert.True(menu.menuPanel.activeSelf);
        Assert.False(menu.openPanel.activeSelf);
    }

    [Fact]
    public void NpcFarFromTheCameraIsDestroyedAfterItsQuestIfItWaitsForOne()
    {
        // The camera sits at the origin and is found through Camera.main by its MainCamera tag.
        Add<Camera>("camera").gameObject.tag = "MainCamera";
        GameObject far = Add<IsCameraFarAwayThenDestroyNPC>().gameObject, near = Add<IsCameraFarAwayThenDestroyNPC>().gameObject;
        far.transform.position = new Vector3(40, 0, 0);
        near.transform.position = new Vector3(39, 0, 0);
        GameObject waiting = new GameObject("waiting");
        // Built inactive so that afterQuestComplete is set before SetActive(true) runs Awake and
        // OnEnable; AddComponent on an active object would run them at once.
        waiting.SetActive(false);
        waiting.AddComponent<IsCameraFarAwayThenDestroyNPC>().afterQuestComplete = true;
        waiting.SetActive(true);
        waiting.transform.position = far.transform.position;
        // After 39 steps, at t = 9.75, far at 40 units must remain; the next step, at t = 10, must
        // remove it, while near at 39 units and the waiting object stay.
        Run(9.75f);
        Assert.True(far);
        Run(0.25f);
        Assert.False(far);
        Assert.True(near);
        Assert.True(waiting);
        // Completed on any BaseQuest raises the static event, and within ten more seconds the
        // waiting object must be gone.
        Add<BaseQuest>().Completed(true);
        Run(10);
        Assert.False(waiting);
    }

    [Fact]
    public void CompletedQuestDestroysTheObjectAfterItsDelay()
    {
        IsQuestCompleteThenDestroyGO script = Add<IsQuestCompleteThenDestroyGO>();
        // With a 1 s delay after a completion at t = 0, the object survives three steps and is
        // gone after the fourth.
        Set(script, "_delay", 1f);
        Add<BaseQuest>().Completed(false);
        Run(0.75f);
        Assert.True(script.gameObject);
        Run(0.25f);
        Assert.False(script.gameObject);
    }

    // The player with the gun, the spine and the HUD, aiming at -x along the gun's -right.
    static Animator Gunner(int rounds)
    {
        Animator player = Add<Animator>("player");
        player.gameObject.AddComponent<CharParameters>().InventarPatronsVintovka = rounds;
        Add<SpineRotate>("spine").transform.SetParent(player.transform);
        GameObject gun = new GameObject("gun");
        gun.transform.SetParent(player.transform);
        gun.AddComponent<AudioSource>();
        MachineGunController controller = gun.AddComponent<MachineGunController>();
        Transform prefabs = new GameObject("prefabs").transform;
        // The holder is inactive, so FindGameObjectWithTag never returns the prefabs themselves;
        // Instantiate copies activeSelf and gives the copy no parent, so the copies are active and
        // can be found.
        prefabs.gameObject.SetActive(false);
        controller.fire = Prefab(prefabs, "Fire");
        controller.sparks = Prefab(prefabs, "Sparks");
        controller.blood = Prefab(prefabs, "Blood");
        Add<Text>("hud").gameObject.AddComponent<PatronsText>();
        return player;
    }

    static Transform Prefab(Transform prefabs, string tag)
    {
        Transform prefab = new GameObject(tag) { tag = tag }.transform;
        prefab.SetParent(prefabs);
        return prefab;
    }

    static Rigidbody Target()
    {
        Rigidbody target = Add<Rigidbody>("target");
        target.gameObject.AddComponent<SphereCollider>();
        // The sphere keeps the default radius of 0.5, so a ray along -x from the origin enters it
        // at t = 10 - 0.5 = 9.5, which is x = -9.5.
        target.transform.position = new Vector3(-10, 0, 0);
        return target;
    }

    [Fact]
    public void MachineGunSpendsARoundAShotWhileKickHandIsSet()
    {
        Animator player = Gunner(2);
        CharLife life = Target().gameObject.AddComponent<CharLife>();
        SpineRotate spine = Object.FindObjectOfType<SpineRotate>();
        // Disabled first, so that the later assertion shows firing enabled it again.
        spine.enabled = false;
        player.SetBool("KickHand", true);
        // One step with KickHand set: one round is spent, 2 to 1, and 50 health is taken.
        Run(0.25f);
        Assert.True(spine.enabled);
        Assert.Equal(1, CharParameters.inst.InventarPatronsVintovka);
        Assert.Equal(50, life.health);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Blood"));
        // Two more steps with one round left allow only one more shot, so 0 rounds, 100 - 2 × 50 =
        // 0 health, and the HUD, the only Text, shows 0.
        Run(0.5f);
        Assert.Equal(0, CharParameters.inst.InventarPatronsVintovka);
        Assert.Equal(0, life.health);
        Assert.Equal("0", Object.FindObjectOfType<Text>().text);
        player.SetBool("KickHand", false);
        Run(0.25f);
        // With KickHand cleared, the spine must be disabled again one step later.
        Assert.False(spine.enabled);
    }

    [Fact]
    public void MachineGunHitWithoutCharLifeMakesSparksAndPushes()
    {
        Gunner(1).SetBool("KickHand", true);
        Rigidbody target = Target();
        Run(0.25f);
        // The hit object has a Rigidbody but no CharLife: it must be pushed to -200 along x, with
        // sparks at the entry point x = -9.5 and no blood copy.
        Assert.Equal(-200, target.velocity.x, 3);
        Assert.Equal(-9.5f, GameObject.FindGameObjectWithTag("Sparks").transform.position.x, 3);
        Assert.Null(GameObject.FindGameObjectWithTag("Blood"));
    }

    // The spy at the origin, walking at speed toward x = 20, the player at playerX.
    static Animator Spy(float playerX, float speed)
    {
        Player(playerX);
        Add<BaseQuest>();
        Transform end = new GameObject("end").transform;
        end.position = new Vector3(20, 0, 0);
        RunningToPath path = Add<RunningToPath>("spy");
        path.points = new[] { end };
        path.speed = speed;
        path.gameObject.AddComponent<AICharacter>();
        path.gameObject.AddComponent<QuestSpyToNPC>();
        return path.gameObject.AddComponent<Animator>();
    }

    [Fact]
    public void SpyQuestSucceedsWhenThePlayerKeepsBetweenTheRadii()
    {
        // At speed 10 and 0.25 s steps the spy moves 2.5 units a step; on the eighth step, at t =
        // 2, it is exactly 2.5 from x = 20, snaps on and ends its path, and the outcome must be
        // success by t = 2.25.
        Spy(-15, 10);
        Run(1.75f);
        Assert.Null(result);
        Run(0.5f);
        Assert.True(result);
    }

    [Theory]
    [InlineData(-5, "You are too close")]
    [InlineData(-35, "You are too far")]
    public void SpyQuestWarnsThenFailsAfterTimeZoneInTheWrongZone(float playerX, string warning)
    {
        // Speed 0 keeps the spy at the origin, so the player's x gives its distance from the spy.
        Spy(-15, 0);
        Run(0.25f);
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(playerX, 0, 0);
        // The player is moved at t = 0.25; the warning must show by t = 5.25, the outcome must
        // still be open at t = 10, and it must be a failure by t = 10.25, ten seconds in the wrong
        // zone.
        Run(5);
        Assert.Equal(warning, Object.FindObjectOfType<Text>().text);
        Run(4.75f);
        Assert.Null(result);
        Run(0.25f);
        Assert.False(result);
    }

    [Fact]
    public void SpySeesAVeryClosePlayerAttacksAndFailsLater()
    {
        // The player is one unit away: after one step the spy must show that it has seen the
        // player and set its own KickHand, and the failure must come between t = 3 and t = 3.5.
        Animator spy = Spy(-1, 0);
        Run(0.25f);
        Assert.Equal("You were seen", Object.FindObjectOfType<Text>().text);
        Assert.True(spy.GetBool("KickHand"));
        Run(2.75f);
        Assert.Null(result);
        Run(0.5f);
        Assert.False(result);
    }

    [Fact]
    public void SetPositionToPlayersStandsAtThePlayerPlusItsOffset()
    {
        Player(5);
        GameObject go = new GameObject("marker");
        // Inactive while the private _offset is set, so the offset is in place before Awake and
        // OnEnable run.
        go.SetActive(false);
        Set(go.AddComponent<SetPositionToPlayers>(), "_offset", new Vector3(0, 2, 0));
        go.SetActive(true);
        Engine.Step(0.25f);
        // The player at x = 5 plus the offset gives (5, 2, 0); Vector3 compares exactly here.
        Assert.Equal(new Vector3(5, 2, 0), go.transform.position);
    }

    static TimerCloseQuest Timer(float seconds)
    {
        Add<BaseQuest>();
        GameObject go = new GameObject("timer");
        // Built inactive so that timeInSeconds is set before Awake and OnEnable; the test reads
        // 01:15 before any step, and Start runs only inside a step, so the text comes from one of
        // those two.
        go.SetActive(false);
        go.AddComponent<Text>();
        TimerCloseQuest timer = go.AddComponent<TimerCloseQuest>();
        timer.timeInSeconds = seconds;
        go.SetActive(true);
        return timer;
    }

    [Fact]
    public void TimerCloseQuestCountsDownAndFailsTheQuestAtZero()
    {
        TimerCloseQuest timer = Timer(75);
        Text text = timer.GetComponent<Text>();
        Assert.Equal("01:15", text.text);
        Run(1);
        Assert.Equal("01:14", text.text);
        // After 74.75 s the quest is still open; the step that reaches t = 75 shows 00:00 and
        // reports failure.
        Run(73.75f);
        Assert.Null(result);
        Run(0.25f);
        Assert.Equal("00:00", text.text);
        Assert.False(result);
        // Re-enabled, the count must start over, so a second later it reads 01:14 again.
        timer.enabled = true;
        Run(1);
        Assert.Equal("01:14", text.text);
    }

    [Fact]
    public void TimerPenaltyTakesItsSecondsInRedWhileTheTickWaits()
    {
        TimerCloseQuest timer = Timer(10);
        Text text = timer.GetComponent<Text>();
        Run(0.25f);
        // Red is checked before any step, so DecreaseTime sets it before its first yield; after
        // 1.25 s in all, 10 - 5 = 5 shows that no ordinary second was taken meanwhile.
        timer.StartCoroutine(timer.DecreaseTime(5));
        Assert.Equal(Color.red, text.color);
        Run(1);
        Assert.Equal(5, timer.timeInSeconds);
        Assert.NotEqual(Color.red, text.color);
        timer.ResetTime();
        // ResetTime restores the starting 10 s.
        Assert.Equal(10, timer.timeInSeconds);
    }

    [Fact]
    public void TimerForFirst20MinutesReportsEachSecondThenEachTenSeconds()
    {
        StringWriter log = new StringWriter();
        // Debug.Log in these stubs writes to the console, and the analytics stub logs each event
        // through it, so this writer collects the reports.
        Console.SetOut(log);
        Add<TimerForFirst20Minutes>();
        Run(61);
        // 61 s give 60 reports, and ten more seconds must add just one, for 70, right after the
        // one for 60.
        Assert.Equal(60, log.ToString().Split('\n').Count(line => line.StartsWith("TimerFirstMinutes")));
        Run(10);
        // The "[seconds, 60]" form is KeyValuePair's ToString, joined into the line by the
        // analytics stub.
        Assert.EndsWith("TimerFirstMinutes [seconds, 60]\nTimerFirstMinutes [seconds, 70]\n", log.ToString());
    }

    [Fact]
    public void SortChildrensUnitesNumberedCopiesAndOrdersByName()
    {
        Transform union = new GameObject("union").transform, byName = new GameObject("byName").transform;
        foreach (string name in new[] { "Box (1)", "Ball", "Box (2)" })
            new GameObject(name).transform.SetParent(union);
        foreach (string name in new[] { "C", "A", "B" })
            new GameObject(name).transform.SetParent(byName);
        // The two numbered boxes must end up as the two children of one Box placed before Ball,
        // and the lettered names must end up in the order A B C.
        union.SortChildrens(SortingType.Union);
        byName.SortChildrens(SortingType.ByName);
        // Enumerating a Transform walks its direct children in sibling order.
        Assert.Equal("Box Ball", string.Join(" ", union.Cast<Transform>().Select(t => t.name)));
        Assert.Equal(2, union.GetChild(0).childCount);
        Assert.Equal("A B C", string.Join(" ", byName.Cast<Transform>().Select(t => t.name)));
    }

    [Fact]
    public void HipsTurnWithTheVelocityInFlyModeAndResetOutOfIt()
    {
        Animator body = Add<Animator>("body");
        Rigidbody rigidbody = body.gameObject.AddComponent<Rigidbody>();
        // The stubbed character reads its velocity straight from the Rigidbody, which no physics
        // changes, so the test sets the velocity by hand.
        body.gameObject.AddComponent<ThirdPersonCharacter>();
        Transform hips = Add<TurnHipsInFlyMode>("hips").transform;
        hips.SetParent(body.transform);
        body.SetBool("FlyMode", true);
        rigidbody.velocity = new Vector3(0, 0, 5);
        Run(0.5f);
        Quaternion forward = hips.rotation;
        rigidbody.velocity = new Vector3(5, 0, 0);
        Run(0.25f);
        // Turning the velocity from z to x must change the hips' rotation within one step.
        Assert.NotEqual(forward, hips.rotation);
        body.SetBool("FlyMode", false);
        Run(0.25f);
        // Out of fly mode the hips must be back at exactly identity, because Quaternion compares
        // field by field here.
        Assert.Equal(Quaternion.identity, hips.rotation);
    }

    class State : AbstractState
    {
        /// <summary>
        /// The test relies on AbstractState accepting null for this argument.
        /// </summary>
        public State() : base(null) { }
    }

    [Fact]
    public void AbstractStateRaisesItsEventsAndNeedsNoSubscriber()
    {
        State state = new State();
        // Raised with no subscriber, neither call may throw.
        state.OnStartState();
        state.OnEndState();
        int started = 0, ended = 0;
        state.OnStartStateEvent += () => started++;
        state.OnEndStateEvent += () => ended++;
        state.OnStartState();
        state.OnEndState();
        // Only the second pair of raises counts, because the handlers were added after the first
        // pair.
        Assert.Equal(1, started);
        Assert.Equal(1, ended);
    }
}
