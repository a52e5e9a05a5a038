/*
 * Checks the rules one by one. It covers HighScore ordering and name cutting, loading a malformed
 * scores file, Number's digit-in-column test, and the targets and numbers that NewTask and
 * AddNumber produce, run inside a live game through Player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlaceValueChallenge;
using Xunit;

/// <summary>The rules that the game rests on: the score table, the column check and the targets.</summary>
public class RuleTests
{
    [Fact]
    public void HighScore_SortsByScoreCutsNamesToThirteenAndComparesOnlyWithHighScores()
    {
        List<HighScore> scores = new List<HighScore> { new HighScore("Low", 5), new HighScore("Abcdefghijklmnop", 50), new HighScore("Mid", 20) };
        scores.Sort();
        // Sort is ascending, so Reverse puts the highest score first.
        scores.Reverse();

        Assert.Equal(new[] { 50, 20, 5 }, scores.Select(s => s.Score()));
        // Sixteen letters are cut to the first thirteen.
        Assert.Equal("Abcdefghijklm", scores[0].Name());
        // CompareTo accepts only another HighScore, so a string throws, even one in the file's
        // name~score form.
        Assert.Throws<ArgumentException>(() => scores[0].CompareTo("Abc~60"));
    }

    [Fact]
    public void LoadScores_SkipsLinesWithoutExactlyOneTildeAndStopsAtABadNumber()
    {
        Player.Play(player =>
        {
            List<HighScore> scores = player.Get<List<HighScore>>("highScores");
            Assert.Equal(9, scores.Count);
            // Ann~50 loads, then "no tilde" and "A~b~c" are skipped. Bob~70 loads, and Cid~x
            // throws and ends loading, so Dan~90 is never read. Sorted, Bob leads Ann, and the
            // padding up to nine starts with AAA~0.
            Assert.Equal(new[] { "Bob~70", "Ann~50", "AAA~0" }, scores.Take(3).Select(s => s.Name() + "~" + s.Score()));
            Assert.Contains("Exception loading HighScore", player.Output.ToString());
        }, "Ann~50\nno tilde\nA~b~c\nBob~70\nCid~x\nDan~90\n");
    }

    [Fact]
    public void Number_IsCorrectOnlyWhenTheTargetColumnHoldsTheTargetDigit()
    {
        Player.Play(player =>
        {
            Number number = new Number(player.Game) { value = 1578 };
            // 1578 holds 7 in tens, 8 in units and 1 in thousands. Target 50 wants 5 in tens, and
            // 10000 wants a 1 in a column 1578 lacks.
            Assert.True(number.isCorrect(70));
            Assert.True(number.isCorrect(8));
            Assert.True(number.isCorrect(1000));
            Assert.False(number.isCorrect(50));
            Assert.False(number.isCorrect(10000));
        });
    }

    [Fact]
    public void Targets_NameTheirColumnAndNumbersBuiltToMatchThemDoAtEveryDifficulty()
    {
        string[] columns = { "units", "tens", "hundreds", "thousands", "ten-thousands", "hundred-thousands" };
        Player.Play(player =>
        {
            for (int places = 2; places <= 5; places++)
            {
                player.Set("maxPlaces", places);
                HashSet<int> validPlaces = new HashSet<int>();
                for (int i = 0; i < 400; i++)
                {
                    Player.Call(player.Game, "NewTask");
                    int target = player.Get<int>("currentTargetPlaceValue");
                    // Digits minus one give the column: 300 gives place 2, hundreds, with digit 3.
                    int place = target.ToString().Length - 1;
                    Assert.Equal("Find numbers with a " + target.ToString()[0] + " in the " + columns[place] + " column",
                        player.Get<string>("currentTargetText"));

                    // Output is cleared so the only line left is the one AddNumber logs for this
                    // number.
                    player.Output.GetStringBuilder().Clear();
                    Player.Call(player.Game, "AddNumber");
                    Number number = player.Get<List<Number>>("numbers").Last();
                    int value = number.value;
                    if (player.Output.ToString().Trim() == "Generated: " + value + " VALID")
                    {
                        Assert.True(number.isCorrect(target), value + " for " + target);
                        validPlaces.Add(place);
                    }
                    else
                        Assert.InRange(value, 10, (int)Math.Pow(10, places + 1) - 1);
                }
                // Across 400 rounds, targets must hit every column from units up to index places,
                // for example three columns at two places.
                Assert.Equal(places + 1, validPlaces.Count);
            }
        });
    }
}
