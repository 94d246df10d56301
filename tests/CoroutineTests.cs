// StaticCoroutines and the iterator sequences.
using System.Collections;
using System.Collections.Generic;
using TapBounce;
using static TapBounce.StaticCoroutines;
using UnityEngine;
using Xunit;

namespace GameTests;

/// <summary>
/// An empty MonoBehaviour that exists only to host the coroutines under test.
/// </summary>
public class CoHost : MonoBehaviour { }

public class CoroutineTests : EngineTest
{
    /// <summary>
    /// Records the time from its first Tick and reports itself finished once the time passed in
    /// reaches Length.
    /// </summary>
    class Rec : IIteratorSequence { public float First = -1, Length; public bool Tick(float time) { if (First < 0) First = time; return time >= Length; } }

    MonoBehaviour host;
    /// <summary>
    /// Builds a bare scene holding only the coroutine host.
    /// </summary>
    void Host() { Scene(() => host = Obj("Host").AddComponent<CoHost>()); }
    void Go(IEnumerator routine) { host.StartCoroutine(routine); }
    static Transform T(string name) { return Obj(name).transform; }

    [Fact]
    public void IteratorSequencesRunSideBySideThenCallBack()
    {
        Host();
        Transform parent = Obj("Parent", new Vector3(10, 0)).transform, a = Obj("A", new Vector3(10, 0), parent).transform, b = Obj("B", new Vector3(10, 0), parent).transform;
        // a is scaled and moved in world space. b moves in local space under the parent at x 10,
        // so it should end at world (10, 2).
        var list = new List<IIteratorSequence> { new IterateThroughTime(0.5f), new ChangeScaleIterator(0.25f, Linear(), new Vector3(3, 3, 1), a),
            new MoveToPosition(0.25f, Linear(), Vector3.zero, new Vector3(4, 0), a), new LocalMovementSequence(0.25f, Linear(), Vector3.zero, new Vector3(0, 2), b) };
        bool done = false;
        Go(IterateThroughAllIterators(list, () => done = true));
        // Twenty frames give 0.33s, which ends the three 0.25s sequences but not the 0.5s wait.
        Run(20);
        Assert.Equal(new Vector3(3, 3, 1), a.localScale);
        Assert.Equal(new Vector3(4, 0), a.position);
        Assert.Equal(new Vector3(10, 2), b.position);
        Assert.Single(list);
        Assert.False(done);
        // Fifteen more frames bring the total past 0.5s, so the last sequence ends and the
        // callback fires.
        Run(15);
        Assert.Empty(list);
        Assert.True(done);
    }

    [Fact]
    public void IteratorListsDropFinishedOnesInPlaceOrRunBackToFront()
    {
        Host();
        int calls = 0;
        var list = new List<IIteratorSequence> { new IterateThroughTime(0), new IterateThroughTime(0), new IterateThroughTime(1) };
        Go(IterateThroughAllIterators(list));
        Assert.Single(list); // both finished ones go in the first pass
        Go(IterateThroughAllIterators(new List<IIteratorSequence>(), () => calls++));
        Assert.Equal(1, calls); // an empty list calls back at once
        Rec first = new Rec { Length = 0.5f }, last = new Rec { Length = 0.2f };
        Go(IterateSequentiallyThroughIterators(new List<IIteratorSequence> { first, last }, () => calls++));
        Run(10);
        // The list runs from back to front, so the last entry starts at once, at time 0.
        Assert.Equal(0, last.First);
        Assert.Equal(-1, first.First);
        // By about 0.67s both have finished, and the callback has raised calls to 2.
        Run(30);
        Assert.InRange(first.First, 0.2f, 0.25f); // timed from the routine's start
        Assert.Equal(2, calls);
        Time.timeScale = 0;
        var scaled = new List<IIteratorSequence> { new IterateThroughTime(0.1f) };
        var unscaled = new List<IIteratorSequence> { new IterateThroughTime(0.1f) };
        Go(IterateThroughAllIterators(scaled));
        Go(UIIterateThroughAllIterators(unscaled));
        // With timeScale at 0, only the unscaled runner makes progress.
        Run(10);
        Assert.Single(scaled);
        Assert.Empty(unscaled);
    }

    [Fact]
    public void RoutinesCountTheirOwnClockAfterTheirIdleFrames()
    {
        host = Stage();
        Transform scaled = T("S"), unscaled = T("U"), gameplay = T("G");
        var rect = new GameObject("R", typeof(RectTransform)).transform as RectTransform;
        bool waited = false;
        // Both factors are 0.5, so scaled time advances 1/120 per frame and gameplay time 1/240.
        // The finally block puts the static dilation back for later tests.
        Time.timeScale = 0.5f; JumpingPlayer.GamePlayTimeDilation = 0.5f;
        try
        {
            Run(1);
            var v = new Vector3(3, 3, 3);
            Go(ChangeSize(scaled, v, 1, Linear()));
            Go(ChangeSizeUnscaledDeltatime(unscaled, v, 1, Linear()));
            Go(MoveToWorldPosition(gameplay, v, 1, Linear()));
            Go(MoveToAnchoredPosition(rect, v, 1, Linear()));
            Go(WaitBeforeDoingSomething(0.3f, () => waited = true));
            Run(29);
        }
        finally { JumpingPlayer.GamePlayTimeDilation = 1; }
        Assert.Equal(1.5f, scaled.localScale.x, 3);      // 30 steps of 1/120
        Assert.Equal(2f, unscaled.localScale.x, 3);      // 30 steps of 1/60
        Assert.Equal(29 * 3 / 240f, gameplay.position.x, 3); // one idle frame, 29 steps of 1/240
        Assert.Equal(28 * 3 / 60f, rect.anchoredPosition.x, 3); // two idle frames
        // The 0.3s wait has not finished within the 30 frames.
        Assert.False(waited);
    }

    [Fact]
    public void RoutinesSnapToTheirEndOrBackToTheStart()
    {
        Host();
        Transform size = T("Size"), squish = T("Squish"), squash = T("Squash"), move = T("Move"), turn = T("Turn");
        // The curve ends at 0.5, so an end value of 0.5 can be told apart from a snap to the full
        // target.
        var half = AnimationCurve.Linear(0, 0, 1, 0.5f);
        var halves = new Vector2ChangeCurve { Lenght = 0.25f, XAnimationCurve = half, YAnimationCurve = half };
        var big = new Vector3(3, 3, 3);
        int calls = 0;
        Go(ChangeSize(T("Now"), big, 0, half, () => calls++));
        Assert.Equal(1, calls); // no length: snaps and calls back at once
        Go(ChangeSize(size, big, 0.25f, half, () => calls++));
        Go(SquishSizeUnscaledDeltatime(squish, big, 0.25f, halves));
        Go(SquishSize(squash, Vector3.one, big, 0.25f, halves));
        Go(MoveToAndBackToPosition(move, big, 0.25f, Linear()));
        Go(RotateToRotation(turn, new Vector3(0, 0, 90), 0.25f, half, () => calls++));
        Run(20);
        Assert.Equal(big, size.localScale);
        Assert.Equal(Vector3.one, squish.localScale);
        // The squash is 1 + (3 - 1) × 0.5 = 2 on each axis.
        Assert.Equal(new Vector3(2, 2, 1), squash.localScale); // no snap: the curves' end value stays, z at 1
        Assert.Equal(Vector3.zero, move.position);
        // The rotation snaps to 90° even though its curve ends at half.
        Assert.Equal(90, turn.eulerAngles.z, 3);
        // The snapped ChangeSize, the timed ChangeSize and the rotation each called back once.
        Assert.Equal(3, calls);
    }
}
