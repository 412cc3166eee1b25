/*
 * Checks small helper libraries inside the shared engine world that EngineTest resets before each
 * test. The helpers covered are an action sequencer driven by frame ticks, hex and integer colour
 * conversion, RectTransform casts and anchor clamping, and console lines tagged for a log viewer.
 * Time passes only through Frames or Engine.Tick, so each expected list or value below traces how
 * much simulated time the helpers have seen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RektTransform;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>P2–P5: ActionSequencer, ColorX, RektTransform, ConsoleProDebug.</summary>
public class LibraryTests : EngineTest
{
    // P2
    [Fact]
    public void Library_ActionSequencerRunsActionsInOrderThenCompletes()
    {
        List<string> ran = new List<string>();
        ActionSequencer sequencer = new ActionSequencer();
        // No intervals are given, so every action is due at once; still nothing runs until a frame
        // is ticked, which the empty list right after creation proves.
        sequencer.CreateSequence(new Action[] { () => ran.Add("a"), () => ran.Add("b"), () => ran.Add("c") }, () => ran.Add("done"));
        Assert.True(sequencer.IsPlaying);
        Assert.Empty(ran);

        Frames(3);
        Assert.Equal(new[] { "a", "b", "c", "done" }, ran);
        Assert.False(sequencer.IsPlaying);
    }

    [Fact]
    public void Library_ActionSequencerIntervalsAddUpAndNonPositiveOnesAddNone()
    {
        List<string> ran = new List<string>();
        // Local builder so each step records its own name and carries its own appendInterval.
        SequenceActionData Step(string name, float interval) { return new SequenceActionData { Action = () => ran.Add(name), appendInterval = interval }; }
        ActionSequencer sequencer = new ActionSequencer();
        // Intervals add up from the start: a at 0s, b at 1s, c adds nothing for its negative
        // interval so it is also due at 1s, d at 1.5s.
        sequencer.CreateSequence(new[] { Step("a", 0f), Step("b", 1f), Step("c", -1f), Step("d", 0.5f) }, () => ran.Add("done"));

        // At 0.5s only a is due.
        Frames(1, 0.5f);
        Assert.Equal(new[] { "a" }, ran);
        // At 1.25s b and c (both due at 1s) have run, but d at 1.5s has not, so the sequence is
        // still playing.
        Frames(1, 0.75f);
        Assert.Equal(new[] { "a", "b", "c" }, ran);
        Assert.True(sequencer.IsPlaying);
        // At 1.75s d is due, and the completion callback runs in the same frame.
        Frames(1, 0.5f);
        Assert.Equal(new[] { "a", "b", "c", "d", "done" }, ran);
        Assert.False(sequencer.IsPlaying);
    }

    [Fact]
    public void Library_ActionSequencerKillStopsItsLatestSequence()
    {
        List<string> ran = new List<string>();
        SequenceActionData[] Steps(string name) { return new[] { new SequenceActionData { Action = () => ran.Add(name), appendInterval = 1f } }; }
        ActionSequencer named = new ActionSequencer();
        named.CreateSequence(Steps("named"), () => ran.Add("named done"), "seq");
        ActionSequencer unnamed = new ActionSequencer();
        // A second CreateSequence on the same sequencer makes the unnamed one its latest; the
        // "old" sequence keeps its own timing.
        unnamed.CreateSequence(Steps("replaced"), () => ran.Add("replaced done"), "old");
        unnamed.CreateSequence(Steps("unnamed"), () => ran.Add("unnamed done"));

        // Half a second is under every one-second interval, so nothing has run when the sequences
        // are killed.
        Frames(1, 0.5f);
        named.Kill();
        unnamed.Kill();
        Assert.False(named.IsPlaying);
        Assert.False(unnamed.IsPlaying);
        Frames(2, 1f);
        // Kill stops the latest sequence, with an id or without; one it replaced plays on.
        Assert.Equal(new[] { "replaced", "replaced done" }, ran);
    }

    // P3
    [Theory]
    [InlineData("#FF8000", 255, 128, 0, 255)]
    [InlineData("#0000FF80", 0, 0, 255, 128)]
    public void Library_ColorXFromHex(string hex, int r, int g, int b, int a)
    {
        Color color = hex.FromHex();
        // Channels are floats in 0..1, so they are scaled to 0..255 and rounded; "#0000FF80" gives
        // alpha 128/255, and the six-digit form gives full alpha.
        Assert.Equal(new[] { r, g, b, a }, Array.ConvertAll(new[] { color.r, color.g, color.b, color.a }, c => (int)Math.Round(c * 255f)));
        Assert.Equal(ColorX.FromInt(r, g, b, a), color);
    }

    [Fact]
    public void Library_ColorXToHexFloorsAndDropsAlphaAndBadHexThrows()
    {
        Color color = new Color(1f, 0.5f, 0.999f, 0.2f);
        // ToHex floors instead of rounding: 0.5×255 = 127.5 becomes 7F and 0.999×255 = 254.7
        // becomes FE; alpha is never written, and true adds the leading '#'.
        Assert.Equal("#FF7FFE", color.ToHex(true));
        Assert.Equal("FF7FFE", color.ToHex());
        // Alpha defaults to 255 when left out, and 51/255 is exactly 0.2.
        Assert.Equal(new Color(1f, 0f, 0.2f, 1f), ColorX.FromInt(255, 0, 51));
        // A three-digit string is too short for the six digits read, and a non-hex pair fails to
        // parse.
        Assert.Throws<IndexOutOfRangeException>(() => "#FFF".FromHex());
        Assert.Throws<FormatException>(() => "GG0000".FromHex());
    }

    // P4
    [Fact]
    public void Library_CastRTForEachOverload()
    {
        GameObject ui = new GameObject("ui", typeof(RectTransform));
        Image image = ui.AddComponent<Image>();
        RectTransform rt = (RectTransform)ui.transform;
        Assert.Same(rt, ui.RT());
        Assert.Same(rt, ui.transform.RT());
        // The Component cast hits the Component overload; the next line resolves the call on the
        // Image type.
        Assert.Same(rt, ((Component)image).RT());
        Assert.Same(rt, image.RT());

        GameObject plain = new GameObject("plain");
        // A plain object has a Transform that is not a RectTransform, so each overload gives null
        // instead of throwing.
        Assert.Null(plain.RT());
        Assert.Null(plain.transform.RT());
        Assert.Null(((Component)plain.AddComponent<AudioSource>()).RT());
        Assert.Null(((GameObject)null).RT());
        // A null GameObject gives null, but a null Component throws, so callers must not pass a
        // null component.
        Assert.Throws<NullReferenceException>(() => ((Component)null).RT());
        UnityEngine.Object.Destroy(image);
        // The tick lets the deferred Destroy finish; after it the destroyed Image compares equal
        // to null and RT returns null.
        Engine.Tick(0f);
        Assert.Null(image.RT());
    }

    [Fact]
    public void Library_MinMaxClampsEachCornerWithoutOrdering()
    {
        MinMax fromFloats = new MinMax(-1f, 2f, 0.5f, 0.25f);
        MinMax fromVectors = new MinMax(new Vector2(-1f, 2f), new Vector2(0.5f, 0.25f));
        foreach (MinMax m in new[] { fromFloats, fromVectors })
        {
            // Each corner is clamped to 0..1 on its own: -1 becomes 0 and 2 becomes 1, and min is
            // left with y 1 above max's y 0.25 because nothing orders them.
            Assert.Equal(new Vector2(0f, 1f), m.min);
            Assert.Equal(new Vector2(0.5f, 0.25f), m.max);
        }
    }

    // P5
    [Fact]
    public void Library_ConsoleProDebugFilterAndWatchLines()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Console is process-wide and EngineTest captures it, so it is swapped for a private
        // writer here and restored in finally even if a call throws.
        Console.SetOut(log);
        try
        {
            ConsoleProDebug.LogToFilter("joined", "net");
            ConsoleProDebug.Watch("gox", "25");
        }
        finally
        {
            Console.SetOut(console);
        }
        // Each call writes the text, a literal "\n", then a CPAPI command line ended by
        // WriteLine's platform newline; Watch writes "name : value" as its text.
        Assert.Equal("joined\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"net\"}" + Environment.NewLine
            + "gox : 25\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"gox\"}" + Environment.NewLine, log.ToString());
    }
}
