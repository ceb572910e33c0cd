using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class TransitionTests : GameTest
{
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

    [Fact]
    public void RunOnceEndsAtTheTargetRunsCompleteActionOnceAndRemovesItself()
    {
        TransitionScale t = Badge(TweenType.Once, true);
        Transform badge = t.transform;
        int done = 0;
        t.completeAction.AddListener(() => done++);
        Commands.Wait(0.5f);
        Assert.Equal(0, done);
        Assert.InRange(badge.localScale.x, 1.4f, 1.6f);
        Commands.Wait(0.6f);
        Assert.Equal(Big, badge.localScale);
        Assert.Equal(1, done);
        Assert.True(t == null);
        Commands.Wait(1);
        Assert.Equal(1, done);
    }

    [Fact]
    public void PingPongGoesToTheTargetAndComesBack()
    {
        TransitionScale t = Badge(TweenType.PingPong, false);
        Commands.Wait(1.02f);
        Assert.Equal(Big, t.transform.localScale);
        Commands.Wait(1);
        Assert.InRange(t.transform.localScale.x, 1f, 1.05f);
    }
}
