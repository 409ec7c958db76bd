using System;
using System.IO;
using Xunit;

namespace ImpromptuRace.Tests;
public class ImpromptuRaceTests
{
    // Feeds the lines to the start, as FiveM, from the resource's root folder, and returns what it prints.
    private static string Run(string input)
    {
        Directory.SetCurrentDirectory(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        var output = new StringWriter();
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        FiveM.Program.Main();
        return output.ToString();
    }

    [Theory]
    [InlineData("join Alice 0 0 0\njoin Bob 5 0 0\ndrive Alice 9\ntick\n", "Alice: ~w~Press ~y~E~w~ to challenge Bob to a race\n")]
    [InlineData("join Alice 0 0 0\njoin Bob 5 0 0\ndrive Alice 8.9\ntick\n", "")]
    [InlineData("join Alice 0 0 0\ndrive Alice 10\ntick\n", "")]
    [InlineData("join Alice 0 0 0\njoin Bob 0 0 20\ndrive Alice 10\ntick\n", "")]
    [InlineData("join Alice 0 0 0\njoin Bob 5 0 0\ndrive Bob 10\nride Alice Bob\ntick\n", "Bob: ~w~Press ~y~E~w~ to challenge Alice to a race\n")]
    public void PromptShowsOnlyToADriverAt20MphWithin20Units(string input, string expected)
    {
        Assert.Equal(expected, Run(input));
    }

    // Carol, driving too, must ignore the request; Bob's next frame after it shows his own prompt again.
    [Fact]
    public void PressingESendsTheChallengeThroughTheServerToTheChallengedPlayerOnly()
    {
        var prompt = "Alice: ~w~Press ~y~E~w~ to challenge Bob to a race\n";
        Assert.Equal(prompt + prompt + "Bob: You have recieved an impromptu race request from: Alice ~w~Press ~y~E~w~ to accept the race\n"
            + prompt + "Bob: ~w~Press ~y~E~w~ to challenge Alice to a race\n",
            Run("join Alice 0 0 0\njoin Bob 5 0 0\njoin Carol 200 0 0\ndrive Alice 9\ndrive Carol 9\npress Alice\ntick\ndrive Bob 9\ntick\ntick\n"));
    }
}
