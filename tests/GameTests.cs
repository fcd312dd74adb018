/*
 * Plays levels through the same text commands a player would send. Levels.Open starts a fresh
 * player with new saved progress and taps through the picker into one level. Player.Do then sends
 * swipes, taps and waits. Each test checks the thief's position, the move count, the diamonds
 * still on the board, the saved ints and the scene that ends up loaded. Saved ints are read back
 * through PlayerPrefs, which Play.New pointed at a new temporary file.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Six swipes that clear level 1. The win tests expect them to earn a score of three diamonds.
    /// </summary>
    static readonly string[] Level1 = { "up", "right", "down", "left", "up", "down" };

    /// <summary>
    /// Each word is sent as "swipe &lt;word&gt;", one at a time and in the given order, so a later
    /// swipe starts where the earlier one stopped.
    /// </summary>
    static void Swipes(params string[] ways)
    {
        foreach (string way in ways) Player.Do("swipe " + way);
    }

    /// <summary>
    /// Counts objects still tagged Diamond. Level 1 starts with 3, as the restart check further
    /// down shows.
    /// </summary>
    static int Diamonds { get { return GameObject.FindGameObjectsWithTag("Diamond").Length; } }

    [Fact]
    public void ASwipeSlidesToABlockCountingOneMoveAndTakesDiamonds()
    {
        Levels.Open(1);
        Assert.Equal("游戏宝石-赤", Play.Get<tk2dSprite>("Diamond").CurrentSprite.name);
        Swipes("right");
        // Moves still reads 0 right after this first swipe. After the later swipes left and up it
        // reads 2.
        Assert.Equal(0, Levels.Moves);
        Assert.Equal((1f, -3f), Levels.Thief);
        Swipes("left");
        Assert.Equal((-2f, -3f), Levels.Thief);
        // Of level 1's three diamonds, one is gone after the swipes right and left.
        Assert.Equal(2, Diamonds);
        Swipes("up");
        Assert.Equal((-2f, 2f), Levels.Thief);
        Assert.Equal(2, Levels.Moves);
    }

    [Fact]
    public void RockRaisesDustBoostSendsOnHoleSendsBack()
    {
        // Level 6: a swipe up stops at y 1 instead of running on, and the rock's audio source is
        // left playing.
        Levels.Open(6);
        GameObject rock = Play.Find("Rock");
        Swipes("up");
        Assert.Equal((-2f, 1f), Levels.Thief);
        Assert.True(rock.GetComponent<AudioSource>().isPlaying);

        // Level 20 is world 3, case 2. Two swipes take the thief to (-1, 2) and count 2 moves.
        Levels.Open(20);
        Swipes("right", "up");
        Assert.Equal((-1f, 2f), Levels.Thief);
        Assert.Equal(2, Levels.Moves);

        // Level 12: one swipe down ends at (-1, -1) and counts one move.
        Levels.Open(12);
        Swipes("down");
        Assert.Equal((-1f, -1f), Levels.Thief);
        Assert.Equal(1, Levels.Moves);
    }

    [Fact]
    public void TakingTheLastDiamondWinsSavesTheScoreAndOpensWhatFollows()
    {
        // Level 0 starts with a saved score of 1 and the diamond total at 15, so that the win's
        // changes can be traced.
        Levels.Open(1, ("DNum", 15), ("Level0", 1));
        Swipes(Level1);
        // Lets time pass after the last diamond, so that the win screen has filled in its texts.
        Player.Do("wait 1");
        Assert.Equal("1", Play.Text("Win Level"));
        Assert.Matches(@"^0:[4-9]:\d+$", Play.Text("Win Time"));
        Assert.True(Play.Shown("Win Diamond 3"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level0"));
        // The total grows from 15 to 17, which is the score's rise from 1 to 3. The other test,
        // whose score does not rise, leaves the total unchanged.
        Assert.Equal(17, PlayerPrefs.GetInt("DNum"));
        // Level1 goes from unset (-1 here) to 0, the next case opens, and BigLevel1 and UnLockPNum
        // become 1.
        Assert.Equal(0, PlayerPrefs.GetInt("Level1", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("BigLevel1"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnLockPNum"));
        Player.Do("tap Next");
        Assert.Equal("Diamond Thief", Engine.loadedLevel);
        Assert.Equal(2, LevelSelect.levelCaseNum);
        Assert.Equal((2f, 3f), Levels.Thief);
    }

    [Fact]
    public void MoreMovesGiveFewerDiamondsAndNeverLowerASavedScore()
    {
        Levels.Open(1, ("DNum", 3), ("Level0", 3));
        // Two extra swipes before the usual six make eight swipes, and the score drops from three
        // diamonds to two.
        Swipes("up", "down");
        Swipes(Level1);
        Player.Do("wait 1");
        Assert.True(Play.Shown("Win Diamond 2"));
        Assert.False(Play.Shown("Win Diamond 3"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level0"));
        // The saved score 3 beats the new 2, so both the score and the total of 3 stay as they
        // were.
        Assert.Equal(3, PlayerPrefs.GetInt("DNum"));
    }

    [Fact]
    public void GameButtonsRestartLeaveMuteAndShare()
    {
        Levels.Open(1);
        Swipes(Level1);
        Assert.Contains("我已经玩到了1关了", Play.Output("tap Share"));
        Player.Do("tap Restart");
        Assert.Equal(0, Levels.Moves);
        Assert.Equal(3, Diamonds);
        Player.Do("tap Mute");
        // Mute saves 0 under the volume key (read with a default of 1) and turns off the Voice
        // renderer.
        Assert.Equal(0, PlayerPrefs.GetInt("13755_volumeNum", 1));
        Assert.False(Play.Shown("Voice"));
        Player.Do("tap Levels");
        Assert.Equal("Select Level", Engine.loadedLevel);
    }
}
