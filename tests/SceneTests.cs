/*
 * Drives real engine frames through EngineLoop.Run to check two scene objects that change over
 * time: the frame-rate label and the scroll guide's delayed arrow. Run advances the loop by the
 * given seconds, and when it is given a condition, its result is asserted true, so each check
 * waits for the state rather than reading it at once.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One engine loop a process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    [Fact]
    public void FpsLabelShowsTheFramesTheLoopRanPerSecond()
    {
        var label = Scene.BuildFpsLabel();
        Assert.True(EngineLoop.Run(2f, () => label.text != null));
        string first = label.text;
        float shownAt = Time.time;
        // Waits until the text changes or 0.6 s pass before parsing it; the count must lie between
        // 80% and 110% of the target rate.
        Assert.True(EngineLoop.Run(2f, () => label.text != first || Time.time > shownAt + 0.6f));

        var match = Regex.Match(label.text, @"^(\d+) fps$");
        Assert.True(match.Success, label.text);
        Assert.InRange(int.Parse(match.Groups[1].Value), EngineLoop.targetFrameRate * 0.8, EngineLoop.targetFrameRate * 1.1);
    }

    [Fact]
    public void ScrollGuideShowsTheArrowAfterFiveSecondsAndHidesWhenTheTargetMoves()
    {
        var guide = Scene.BuildScrollGuide();
        Assert.False(guide.gameObject.activeSelf);
        Assert.False(guide.goArrow.activeSelf);

        guide.Play();
        Assert.True(guide.gameObject.activeSelf);
        // At 4.5 s the arrow is still hidden, and it must appear within the next 2.5 s, bracketing
        // the five-second delay.
        EngineLoop.Run(4.5f);
        Assert.False(guide.goArrow.activeSelf);
        Assert.True(EngineLoop.Run(2.5f, () => guide.goArrow.activeSelf));
        Assert.True(guide.mAnimation.isPlaying);

        // Moving the target away from the origin makes the guide hide itself and set mGuideEnd,
        // after which Play no longer shows it.
        guide.tnTarget.position = new Vector3(0, 1, 0);
        Assert.True(EngineLoop.Run(0.5f, () => !guide.gameObject.activeSelf));
        Assert.True(guide.mGuideEnd);

        guide.Play();
        Assert.False(guide.gameObject.activeSelf);
    }
}
