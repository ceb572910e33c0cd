/*
 * Checks the tween components by what they visibly do to fresh GameObjects as game time passes.
 * Badge builds a Scale tween from 1 to 2, which the tests expect to start without a call. Tweens
 * builds one unstarted tween of each kind in Kinds. Progress turns each kind's effect into a
 * 0-to-1 reading, so a single loop can assert all six at once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class TransitionTests : GameTest
{
    /// <summary>
    /// With from at 1 and Big at 2, scale progress is localScale.x - 1.
    /// </summary>
    static readonly Vector3 Big = new Vector3(2, 2, 2);

    static TransitionScale Badge(TweenType type, bool oneTime)
    {
        TransitionScale t = new GameObject("Badge", typeof(RectTransform)).AddComponent<TransitionScale>();
        t.from = Vector3.one;
        t.to = Big;
        t.type = type;
        t.oneTime = oneTime;
        t.completeAction = new UnityEvent();
        return t;
    }

    /// <summary>
    /// The order is relied on: Tweens sets from and to by index, and the unscaled test picks
    /// indexes 4 and 5 as the two move kinds.
    /// </summary>
    static readonly System.Type[] Kinds = { typeof(TransitionAlpha), typeof(TransitionColor), typeof(TransitionRotate),
                                            typeof(TransitionScale), typeof(TransitionMove), typeof(TransitionMove2) };

    /// <summary>One tween of each kind, not started, each going from 0 to 1 as Progress reads it.</summary>
    static dynamic[] Tweens(TweenType type, params TransitionParams[] entries)
    {
        // dynamic lets the same member names be set on six types at run time, so a misspelled
        // member only fails when the test runs.
        var tweens = new dynamic[Kinds.Length];
        for (int i = 0; i < Kinds.Length; i++)
        {
            GameObject go = new GameObject(Kinds[i].Name, typeof(RectTransform), typeof(Image));
            // A clear colour starts alpha and red at 0, matching what Progress reads for the alpha
            // and colour kinds.
            go.GetComponent<Image>().color = Color.clear;
            dynamic t = tweens[i] = go.AddComponent(Kinds[i]);
            // With both flags off, no tween starts by itself or removes itself when done, so each
            // test starts them and can read them afterwards.
            t.runOnStart = t.oneTime = false;
            t.type = type;
            // All six tweens share the same entries array.
            t.transitionParams = entries;
            t.completeAction = new UnityEvent();
        }
        tweens[0].from = 0f;
        tweens[0].to = 1f;
        tweens[1].from = Color.clear;
        tweens[2].to = 90f;
        tweens[3].from = Vector3.one;
        tweens[3].to = Big;
        tweens[4].to = tweens[5].to = new Vector2(100, 0);
        return tweens;
    }

    static float Progress(Component t)
    {
        if (t is TransitionAlpha) return t.GetComponent<Image>().color.a;
        if (t is TransitionColor) return t.GetComponent<Image>().color.r;
        // For example, a rotation of 45 degrees reads 0.5, as do a scale of 1.5 and an anchored x
        // of 50.
        if (t is TransitionRotate) return t.transform.eulerAngles.z / 90;
        if (t is TransitionScale) return t.transform.localScale.x - 1;
        return ((RectTransform)t.transform).anchoredPosition.x / 100;
    }

    [Fact]
    public void RunOnceEndsAtTheTargetRunsCompleteActionOnceAndRemovesItself()
    {
        TransitionScale t = Badge(TweenType.Once, true);
        Transform badge = t.transform;
        int done = 0;
        t.completeAction.AddListener(() => done++);
        Commands.Wait(0.5f);
        Assert.Equal(0, done);
        // Halfway through, at 0.5 s, the scale is near 1.5.
        Assert.InRange(badge.localScale.x, 1.4f, 1.6f);
        Commands.Wait(0.6f);
        Assert.Equal(Big, badge.localScale);
        Assert.Equal(1, done);
        // Unity's == treats the destroyed component as null, which shows that a one-time tween
        // removes itself.
        Assert.True(t == null);
        Commands.Wait(1);
        // Another second passes without a second completion call.
        Assert.Equal(1, done);
    }

    [Fact]
    public void PingPongGoesToTheTargetAndComesBack()
    {
        TransitionScale t = Badge(TweenType.PingPong, false);
        Commands.Wait(1.02f);
        Assert.Equal(Big, t.transform.localScale);
        Commands.Wait(1);
        // One second after reaching the target, the scale is back within 5 % of its start.
        Assert.InRange(t.transform.localScale.x, 1f, 1.05f);
    }

    [Fact]
    public void EachKindWaitsTheDelayOfTheEntryItIsStartedWith()
    {
        // With a delay of 0.5 and a duration of 1, nothing has moved at 0.4 s. At 1.0 s each tween
        // is 0.5 s into its run, so about halfway.
        dynamic[] tweens = Tweens(TweenType.Once, new TransitionParams { duration = 1, delay = 0.5f });
        foreach (dynamic t in tweens) t.start(true, 0);
        Commands.Wait(0.4f);
        foreach (Component t in tweens) Assert.Equal(0, Progress(t));
        Commands.Wait(0.6f);
        foreach (Component t in tweens) Assert.InRange(Progress(t), 0.4f, 0.6f);
    }

    [Fact]
    public void PingPongWithAnEntryTurnsBackAtTheEndOfThatEntrysDuration()
    {
        dynamic[] tweens = Tweens(TweenType.PingPong, new TransitionParams { duration = 0.5f });
        foreach (dynamic t in tweens) t.start(true, 0);
        // A 0.5 s entry reaches the end at 0.5 s. At 0.75 s it is 0.25 s into the way back, which
        // is again about halfway.
        Commands.Wait(0.75f);
        foreach (Component t in tweens) Assert.InRange(Progress(t), 0.4f, 0.6f);
    }

    [Fact]
    public void LoopPlayedInReverseRunsAgainFromTheEnd()
    {
        dynamic[] tweens = Tweens(TweenType.Loop);
        int done = 0;
        foreach (dynamic t in tweens)
        {
            ((UnityEvent)t.completeAction).AddListener(() => done++);
            t.start(false);
        }
        // Played in reverse, each tween ends once after 1 s, giving six completions in all, and
        // then restarts from the end. So 0.25 s later each reads about 0.75.
        Commands.Wait(1.25f);
        Assert.Equal(6, done);
        foreach (Component t in tweens) Assert.InRange(Progress(t), 0.65f, 0.85f);
    }

    [Fact]
    public void AnUnscaledMoveCountsNeitherTheIdleTimeNorItsDelay()
    {
        dynamic[] idle = Tweens(TweenType.Once), delayed = Tweens(TweenType.Once);
        for (int i = 4; i < 6; i++)
        {
            // Only the two move kinds get ignoreTimeScale. The delayed pair also runs on start
            // with a 1 s delay.
            idle[i].ignoreTimeScale = delayed[i].ignoreTimeScale = delayed[i].runOnStart = true;
            delayed[i].delay = 1f;
        }
        Commands.Wait(1);
        idle[4].playForward();
        idle[5].playForward();
        // The idle pair is started at 1 s and the delayed pair ends its delay at 1 s, so at 1.5 s
        // both are about halfway.
        Commands.Wait(0.5f);
        for (int i = 4; i < 6; i++)
        {
            Assert.InRange(Progress(idle[i]), 0.4f, 0.6f);
            Assert.InRange(Progress(delayed[i]), 0.4f, 0.6f);
        }
    }
}
