/*
 * Drives the start screen and the level picker. Each test seeds saved ints with Play.New, taps
 * buttons by object name, and checks the texts, whether renderers are enabled, which objects
 * exist, the saved ints and the loaded scene. Play.Active asks whether an object exists at all,
 * while Play.Shown asks whether its renderer is enabled. A seeded PresentNum of 2 keeps gift
 * panels out of the way in most tests.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads child "Diamond&lt;d&gt;" of the case object "State&lt;level&gt;". Level is the case on
    /// the current page (1 to 6) and d counts from 1. With Level0 saved as 3, CaseDiamond(1, 3) is
    /// expected to be active.
    /// </summary>
    static bool CaseDiamond(int level, int d)
    {
        return Play.Find("State" + level).transform.FindChild("Diamond" + d).gameObject.activeSelf;
    }

    [Fact]
    public void StartScreenPlaysAtSavedVolumeContinuesWithProgressAndQuitsOnEscape()
    {
        // A saved volume of 0 must reach AudioListener.volume before any tap, while the music
        // still reports playing.
        Play.New(("13755_volumeNum", 0), ("DNum", 7), ("PresentNum", 2));
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Play.Get<AudioSource>("BGM").isPlaying);
        Player.Do("tap Continue");
        Assert.Equal("Select Level", Engine.loadedLevel);
        Assert.Equal("7", Play.Text("Diamonds"));
        // Back returns to the start screen, where escape sets Engine.quit.
        Player.Do("tap Back");
        Player.Do("key escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void NewGameWipesProgressButKeepsKeysAndGiftStage()
    {
        Play.New(("KeyNum", 3), ("PresentNum", 2), ("DNum", 20), ("Level0", 3), ("BigLevel1", 1));
        // The picker is left on world 3 (index 2). New Game is expected to show world 1 again and
        // wipe the diamonds and scores, while keys and PresentNum survive.
        SelectControl.levelNum = 2;
        Player.Do("tap New Game");
        Assert.Equal("Select Level", Engine.loadedLevel);
        Assert.Equal("1", Play.Text("World Number"));
        Assert.Equal("3", Play.Text("Keys"));
        Assert.Equal("0", Play.Text("Diamonds"));
        Assert.False(Play.Active("New Present"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Level0", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("BigLevel1"));
    }

    [Fact]
    public void PickerShowsEachWorldAndEachCase()
    {
        Play.New(("PresentNum", 2), ("Level0", 3), ("Level1", 1), ("DNum", 4), ("KeyNum", 2));
        Player.Do("tap Continue");
        Assert.Equal("4", Play.Text("Diamonds"));
        Assert.Equal("2", Play.Text("Keys"));
        // Case 1 (Level0 = 3) and case 2 (Level1 = 1) hide their State renderer. Case 3, whose
        // Level2 is unset, shows it.
        Assert.False(Play.Shown("State1"));
        Assert.True(CaseDiamond(1, 3));
        Assert.False(Play.Shown("State2"));
        // Level1 holds 1, so only the first of case 2's diamonds is active.
        Assert.True(CaseDiamond(2, 1));
        Assert.False(CaseDiamond(2, 2));
        Assert.True(Play.Shown("State3"));
        Assert.False(Play.Active("Big Lock"));

        // Left on the first world keeps the number at 1. Five taps of Right from 1 end at 5, not
        // 6, so the number stops at the last world.
        Player.Do("tap Left");
        Assert.Equal("1", Play.Text("World Number"));
        for (int i = 0; i < 5; i++) Player.Do("tap Right");
        Assert.Equal("5", Play.Text("World Number"));
        Assert.Equal("15", Play.Get<tk2dSprite>("Background").CurrentSprite.name);
        Assert.Equal("图标15", Play.Get<tk2dSlicedSprite>("Case 4").CurrentSprite.name);
        Assert.True(Play.Active("Big Lock"));
        // Need pairs the saved diamond total, 4, with 70 for the locked fifth world.
        Assert.Equal("4/70", Play.Text("Need"));
        Assert.True(Play.Shown("State1"));

        Player.Do("key escape");
        Assert.Equal("Diamond Thief Start", Engine.loadedLevel);
    }

    [Fact]
    public void PickingALevelOpensItOrItsPrompt()
    {
        // Only PresentNum is seeded, so no level score and no world beyond the first is saved.
        Play.New(("PresentNum", 2));
        Player.Do("tap Continue");
        // Case 2 has no Level1 entry, so it asks to be unlocked instead of opening.
        Player.Do("tap Case 2");
        Assert.True(Play.Active("Unlock Level"));
        Player.Do("tap Unlock No");
        Assert.False(Play.Active("Unlock Level"));
        Player.Do("tap Right");
        // World 2 has no BigLevel1, so its first case asks for the world instead.
        Player.Do("tap Case 1");
        Assert.True(Play.Active("Unlock World"));
        Player.Do("tap World No");
        Player.Do("tap Left");
        // Case 1 of world 1 opens even though Level0 was never saved.
        Player.Do("tap Case 1");
        Assert.Equal("Diamond Thief", Engine.loadedLevel);
        Assert.Equal(1, LevelSelect.levelCaseNum);
    }

    [Fact]
    public void ALevelOpensForOneKeyAndWithoutOneTheShop()
    {
        Play.New(("PresentNum", 2), ("KeyNum", 1));
        Player.Do("tap Continue");
        Player.Do("tap Case 2");
        Assert.Equal("使用1把钥匙解锁关卡 ?", Play.Text("Unlock Words"));
        // Yes spends the one key, saves Level1 as 0 and closes the prompt.
        Player.Do("tap Unlock Yes");
        Assert.Equal(0, PlayerPrefs.GetInt("Level1", -1));
        Assert.Equal("0", Play.Text("Keys"));
        Assert.False(Play.Shown("State2"));
        Assert.False(Play.Active("Unlock Level"));

        // With no keys left, Yes closes the prompt, opens the key shop and leaves Level2 unset (-1
        // here).
        Player.Do("tap Case 3");
        Player.Do("tap Unlock Yes");
        Assert.False(Play.Active("Unlock Level"));
        Assert.True(Play.Active("Buy Keys"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Level2", -1));
    }

    [Fact]
    public void AWorldOpensForFiveKeysAndWithFewerTheShop()
    {
        Play.New(("PresentNum", 2), ("KeyNum", 5));
        Player.Do("tap Continue");
        Player.Do("tap Right");
        Player.Do("tap Lock");
        // Five keys open world 2: BigLevel1 becomes 1, the keys drop to 0 and the lock goes away.
        Player.Do("tap World Yes");
        Assert.Equal(1, PlayerPrefs.GetInt("BigLevel1"));
        Assert.Equal("0", Play.Text("Keys"));
        Assert.False(Play.Active("Big Lock"));

        // World 3 with no keys opens the shop and leaves BigLevel2 at 0.
        Player.Do("tap Right");
        Player.Do("tap Lock");
        Player.Do("tap World Yes");
        Assert.True(Play.Active("Buy Keys"));
        Assert.Equal(0, PlayerPrefs.GetInt("BigLevel2"));
        Player.Do("tap Back");
        Player.Do("tap Continue");
        // After Back and Continue rebuild the picker, a single tap of Lock must print "bigLock"
        // exactly once.
        Assert.Single(Regex.Matches(Play.Output("tap Lock"), "bigLock"));
    }
}
