using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The start plays the player's part: moves fed through a pad, the HUD's pause buttons, and the
/// arguments it refuses.
/// </summary>
public class StartTests
{
	[Fact]
	public void MovesHopThePlayerOnAndAPauseHoldsThemUntilTheCountdownEnds() {
		string file = Path.Combine(Path.GetTempPath(), "hopper-start-test-" + Guid.NewGuid() + ".txt");
		string output;
		// Two hops, a pause whose hop is lost, the unpause's countdown of three seconds, a hop.
		Assert.Equal(0, Harness.RunStart(file, out output, "0.1", "1", "uupup..........u"));
		File.Delete(file);
		Assert.Equal("3", Regex.Match(output, @"^ *(-?\d+) \w+ +[^ ]*P", RegexOptions.Multiline).Groups[1].Value);
		Assert.Matches(@"HUD: score 3 .* hearts 4/4 .* running  alive", output);
	}
	
	[Fact]
	public void ABadMoveLetterOrNoTimeGivesTheUsage() {
		Harness.Reset();
		Assert.Equal(2, Program.Main(new[] { "1", "1", "uxu" }));
		Assert.Equal(2, Program.Main(new[] { "0" }));
		Assert.Equal(2, Program.Main(new[] { "NaN" }));
		Assert.True(MainPlayer.Instance == null);
	}
}
