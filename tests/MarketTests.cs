/*
 * Checks the market scene, reached from the death screen with a chosen save, by sliding and
 * releasing tiles through text commands and then reading the screen text and the save file. A
 * purchase happens only when the slider is released past nine tenths with enough coins or keys and
 * the item below its top level. Purchases take coins or keys and raise upgrade levels or levels
 * unlocked. Chests can give coins or load a bonus level scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MarketTests : GameTest
{
    // Reaches the market from the death screen, with the save set first.
    string Market(Action<SaveData> save)
    {
        Launch(save: save);
        // Standing still for ten seconds lets the enemies end the run, so the death screen's
        // market button is available.
        Run("key", "axis 0 0", "wait 10");
        return Run("press market");
    }

    static MarketItem Tile(int number)
    {
        // Tiles are numbered from 1 in scene order, the same numbers the screen text puts in front
        // of each tile's fields.
        return PlayerLoop.sceneObjects.Select(o => o.GetComponent<MarketItem>()).Where(m => m != null).ElementAt(number - 1);
    }

    [Fact]
    public void TheBalancesComeFromTheSaveAndTheDeveloperButtons()
    {
        string screen = Market(s =>
        {
            s.currentCoins = 12;
            s.currentKeys = 3;
        });
        Assert.Contains("coinAmount: x12", screen);
        Assert.Contains("keyAmount: 3x", screen);
        // The coin and key buttons set both balances to 99999 and save them.
        Assert.Contains("coinAmount: x99999", Run("press coins"));
        Assert.Contains("keyAmount: 99999x", Run("press keys"));
        Assert.Equal((99999, 99999), (Saved().currentCoins, Saved().currentKeys));
    }

    [Fact]
    public void TilesShowTheirItemLevelAndPrice()
    {
        string screen = Market(s =>
        {
            s.currentCoins = 30;
            s.itemDurationLevelStatus[0] = 1;
            s.itemCooldownLevelStatus[4] = 4;
        });
        Assert.Contains("1 ItemName: Flashbang / Duration", screen);
        // The displayed level is the saved level plus one, so saved level 1 shows Lv.2 with a next
        // price of 25.
        Assert.Contains("1 ItemLevel: Lv.2", screen);
        Assert.Contains("1 ItemPrice: 25x", screen);
        Assert.Contains("1 Background: CanBuyBackground", screen);
        Assert.Contains("3 ItemPrice: 10x", screen);
        Assert.Contains("10 ItemName: Rampage / Cooldown", screen);
        // Rampage cooldown at saved level 4 is at its top level, so the tile shows Max, greys out
        // its image and locks its slider.
        Assert.Contains("10 ItemPrice: Max", screen);
        Assert.Contains("10 ItemImage: Rampage (disabled)", screen);
        Assert.Contains("11 ItemName: Mystery / Chest", screen);
        Assert.Contains("11 ItemPrice: 1x", screen);
        Assert.Contains("12 ItemName: Level / Chest", screen);
        // With no keys the level chest tile cannot be bought.
        Assert.Contains("12 Background: CanNotBuyBackground", screen);
        Assert.True(Tile(1).slider.interactable);
        Assert.False(Tile(10).slider.interactable);
        Assert.False(Tile(12).slider.interactable);
        // Each of the 12 tiles adds 296 to the content height.
        Assert.Equal(296 * 12, Find<ContentSizer>().GetComponent<RectTransform>().sizeDelta.y);
    }

    [Fact]
    public void ASliderReleasedPastNineTenthsBuysTheUpgrade()
    {
        Market(s => s.currentCoins = 60);
        Assert.Contains("1 BuyText: CANCEL", Run("slide 1 0.5"));
        // At half travel the background is (0.5, 0.5, 0), the midpoint of red and green.
        Assert.Equal(new Color(0.5f, 0.5f, 0, 1), Tile(1).sliderBackground.color);
        Assert.Contains("1 BuyText: BUY", Run("slide 1 0.95"));
        string screen = Run("release 1");
        Assert.Contains("1 ItemLevel: Lv.2", screen);
        Assert.Contains("1 ItemPrice: 25x", screen);
        // The first upgrade costs 10: 60 coins become 50 and duration level 0 becomes 1.
        Assert.Equal((50, 1), (Saved().currentCoins, Saved().itemDurationLevelStatus[0]));
        Assert.Equal(Color.green, Tile(1).slider.GetComponent<SliderScript>().VisionImage.color);
    }

    [Fact]
    public void NothingIsBoughtOnCancelWithTooFewCoinsOrAtTheTopLevel()
    {
        Market(s =>
        {
            s.currentCoins = 10;
            s.itemCooldownLevelStatus[0] = 4;
        });
        // Releasing at 0.8 cancels: the slider snaps back to 0 and no coins are spent.
        Run("slide 1 0.8", "release 1");
        Assert.Equal(0, Tile(1).slider.value);
        Assert.Equal(10, Saved().currentCoins);

        // Tile 2 is at its top level, so its slider stays at 0.
        Run("slide 2 0.95");
        Assert.Equal(0, Tile(2).slider.value);

        // Tile 1 takes all 10 coins, so tile 3 released next finds none left and flags red.
        Run("slide 1 0.95", "slide 3 0.95", "release 1", "release 3");
        Assert.Equal((0, 1, 0), (Saved().currentCoins, Saved().itemDurationLevelStatus[0], Saved().itemDurationLevelStatus[1]));
        Assert.Equal(Color.red, Tile(3).slider.GetComponent<SliderScript>().VisionImage.color);
    }

    [Fact]
    public void TheMysteryChestGivesCoinsOrABonusLevel()
    {
        Market(s => s.currentKeys = 40);
        var gains = new HashSet<int>();
        // Each opening costs one key. The loop stops when a bonus level scene replaces the market
        // or when the keys run out, and the fixed seed makes the outcome repeat.
        for (int keys = 40; keys > 0 && SceneManager.GetActiveScene().buildIndex == 4; keys--)
        {
            int coins = Saved().currentCoins;
            Run("slide 11 0.95", "release 11");
            Assert.Equal(keys - 1, Saved().currentKeys);
            gains.Add(Saved().currentCoins - coins);
        }
        // Across the openings the coin gains were exactly 0, 25 and 50.
        Assert.Equal(new[] { 0, 25, 50 }, gains.Order());
        Assert.InRange(SceneManager.GetActiveScene().buildIndex, 5, 6);
        Assert.NotNull(Find<GameManager>());
    }

    [Fact]
    public void TheLevelChestUnlocksUpToTheLastLevelThenGivesTheKeysBack()
    {
        Market(s => s.currentKeys = 11);
        Run("slide 12 0.95", "release 12", "slide 12 0.95", "release 12");
        // Two openings cost 3 keys each: 11 becomes 5, and levels unlocked goes from 0 to 2.
        Assert.Equal((2, 5), (Saved().LevelsUnlocked, Saved().currentKeys));
        Run("slide 12 0.95");
        // Raising levels unlocked to 3 while the slider is held makes the release find no level
        // left, so the keys are not spent and the tile locks at Max.
        Find<SaveDataController>().MySaveDataInUnity.LevelsUnlocked = 3;
        string screen = Run("release 12");
        Assert.Equal((3, 5), (Saved().LevelsUnlocked, Saved().currentKeys));
        Assert.Contains("12 ItemPrice: Max", screen);
        Assert.False(Tile(12).slider.interactable);
    }

    [Fact]
    public void PlayLoadsAnUnlockedLevel()
    {
        Market(s => s.LevelsUnlocked = 2);
        // With two levels unlocked, play loads one of scenes 0 to 2.
        Assert.Matches("^scene [0-2]\n", Run("press play"));
    }

    [Fact]
    public void LabelsAnimateAndSpritesStayUpright()
    {
        string screen = Market(s => { });
        Assert.Contains("PLAY: PLAY\n", screen);
        Assert.Contains("Version: 1.0", screen);
        // Half a second later an underscore follows the label, and the tile text animates after
        // another 0.1 s.
        Assert.Contains("PLAY: PLAY_", Run("wait 0.5"));
        Assert.Contains("1 textAnim: SWIPE TO BUY>", Run("wait 0.1"));

        Launch();
        Run("key", "axis 1 1", "wait 3");
        var sprite = Find<Agentscript>().MoleSprite.transform;
        // The enemy's parent turns as it chases, while its sprite keeps a world rotation of zero
        // about y.
        Assert.NotEqual(0, sprite.parent.rotation.y);
        Assert.Equal(0, sprite.rotation.y, 5);
    }
}
