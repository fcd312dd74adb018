/*
 * Covers the key shop and the gift panels in the picker. EasySDK.paid decides whether a purchase
 * goes through: unpaid, a tap prints a "not paid" line and grants nothing, while paid, keys are
 * added and saved. Tests tap Pay or a panel and then a case underneath it, to check that the panel
 * keeps the picker from opening a level.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void KeyShopGrantsNothingUnpaidAndAPaidBundleItsKeys()
    {
        Play.New(("PresentNum", 2));
        Player.Do("tap Continue");
        Player.Do("tap Pay");
        // An unpaid Buy 1 prints its pay code with "not paid", and the keys stay at 0.
        Assert.Contains("YOUR_PAYCODE_03 not paid", Play.Output("tap Buy 1"));
        Assert.Equal("0", Play.Text("Keys"));
        EasySDK.paid = true;
        // A paid Buy 3 takes the keys from 0 to 20 and saves them.
        Player.Do("tap Buy 3");
        Assert.Equal("20", Play.Text("Keys"));
        Assert.Equal(20, PlayerPrefs.GetInt("KeyNum"));
        Player.Do("tap Shop Close");
        Assert.False(Play.Active("Buy Keys"));
        Player.Do("tap Pay");
        // With the shop open, tapping a case leaves the scene at Select Level.
        Player.Do("tap Case 1");
        Assert.Equal("Select Level", Engine.loadedLevel);
    }

    [Fact]
    public void NewPlayerGiftThenFirstGiftOnTheNextVisit()
    {
        // Without PresentNum, the new-player gift shows first and gives 1 key.
        Play.New();
        Player.Do("tap Continue");
        Player.Do("tap New Get");
        Assert.Equal(1, PlayerPrefs.GetInt("KeyNum"));
        Assert.False(Play.Active("New Present"));
        Player.Do("tap Back");
        Player.Do("tap Continue");
        // The first gift grants nothing while unpaid. Once paid it adds 10 to the 1 key already
        // held and sets PresentNum to 2.
        Player.Do("tap First Get");
        Assert.Equal(1, PlayerPrefs.GetInt("KeyNum"));
        EasySDK.paid = true;
        Player.Do("tap First Get");
        Assert.Equal("11", Play.Text("Keys"));
        Assert.Equal(2, PlayerPrefs.GetInt("PresentNum"));
        Assert.False(Play.Active("First Present"));
    }

    [Fact]
    public void PassGiftWaitsForEachOpenedWorldAndThePresentButtonReopensIt()
    {
        // UnLockPNum 2 shows the pass gift. A paid Get gives 10 keys and lowers UnLockPNum to 1.
        Play.New(("PresentNum", 2), ("UnLockPNum", 2));
        EasySDK.paid = true;
        Player.Do("tap Continue");
        Player.Do("tap Pass Get");
        Assert.Equal(10, PlayerPrefs.GetInt("KeyNum"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnLockPNum"));
        Assert.False(Play.Active("Pass Present"));
        Player.Do("tap Present");
        Assert.True(Play.Active("Pass Present"));
        Player.Do("tap Pass Close");
        Player.Do("tap Right");
        Player.Do("tap Lock");
        // The 10 keys cover world 2's five, and opening it shows the pass gift again.
        Player.Do("tap World Yes");
        Assert.True(Play.Active("Pass Present"));
        Player.Do("tap Pass Close");
        Player.Do("tap Pay");
        Player.Do("tap Case 1");
        Assert.Equal("Select Level", Engine.loadedLevel);
    }
}
