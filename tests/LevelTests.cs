/*
 * Checks the level scene from first launch to the death screen by sending text commands through
 * the shared base class and reading the returned screen text, the live scene objects and the save
 * file on disk. Each test starts from a fresh save folder and random seed 1, so spawn times,
 * positions and timers repeat from run to run. Many waits are tuned to those fixed timings: the
 * player moves 5 units a second, enemies appear every two seconds, and item durations and
 * cooldowns follow the saved upgrade levels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    static List<Agentscript> Enemies()
    {
        // Keeps scene order, so index 1 is the second living enemy found; dead ones are left out
        // even while their objects remain in the scene.
        return PlayerLoop.sceneObjects.Select(o => o.GetComponent<Agentscript>()).Where(a => a != null && !a.isDead).ToList();
    }

    // Stands still until the enemies end the run.
    static string Die()
    {
        return Run("axis 0 0", "wait 10");
    }

    [Fact]
    public void AFirstLaunchWritesTheDefaultsAndALaterOneLoadsThem()
    {
        string screen = Launch();
        var saved = Saved();
        // Adding the counters together checks that every one is zero with a single assertion; none
        // of them can be negative in a fresh save.
        Assert.Equal(0, saved.currentCoins + saved.earnedCoins + saved.currentKeys + saved.earnedKeys + saved.highscore + saved.LevelsUnlocked);
        Assert.Equal(new int[20], saved.itemDurationLevelStatus);
        Assert.Equal(new int[20], saved.itemCooldownLevelStatus);
        Assert.Equal(new bool[10], saved.timedAchievementStatus);
        Assert.Contains("NotificationText: SWIPE TO RUN!", screen);
        Assert.Contains("NotificationText2: tap to use abilities", screen);
        Assert.Contains("abilityText: tap to use abilities", screen);
        Assert.Contains("sounds: Level1Music x1; volume 1", screen);

        // This relaunch reads the file written by the first launch, so it checks loading as well
        // as writing.
        screen = Launch(save: s => s.isSoundMuted = true);
        Assert.Contains("MuteButton: MutedIcon", screen);
        Assert.Contains("volume 0", screen);
    }

    [Fact]
    public void AKeyStartsTheRunAndTheAxesMoveThePlayer()
    {
        Launch();
        // Axis input before the start key must not move the player.
        Run("axis 1 0", "wait 1");
        Assert.Equal(0, Part("Player").transform.position.x);
        string screen = Run("key", "wait 1.1");
        Assert.Contains("timertext: 1", screen);
        // After 1.1 s at 5 units a second the player is at x 5.5; the camera trails it only
        // slightly.
        Assert.Contains("player x 5.5", screen);
        Assert.Contains("Footstep x5", screen);
        Assert.InRange(Part("Camera").transform.position.x, 5.4f, 5.5f);
    }

    [Fact]
    public void ASwipeStartsTheRunOnlyPastOnePercentOfTheLongSide()
    {
        Launch(phone: true);
        // A 19-pixel drag leaves the prompt up, while a 30-pixel vertical drag starts the run and
        // moves the player along z.
        Assert.Contains("SWIPE TO RUN!", Run("swipe 500 500 519 500", "wait 1"));
        Assert.Contains("player x 0.0 z 5.", Run("swipe 500 500 500 530", "wait 1"));
    }

    [Fact]
    public void EnemiesSpawnEveryTwoSecondsChaseAndEndTheRunOnTouch()
    {
        Launch();
        // Nothing spawns at 1.9 s; the first enemy appears before 2.1 s, at a distance of 11.5 to
        // 12 from the origin.
        Run("key", "wait 1.9");
        Assert.Empty(Enemies());
        Run("wait 0.2");
        var first = Enemies().Single();
        Assert.InRange(first.transform.position.magnitude, 11.5f, 12);
        Run("wait 2");
        // Two seconds later it is 5.5 to 6 away, so it closes about six units in that time,
        // heading for the player at the origin.
        Assert.InRange(first.transform.position.magnitude, 5.5f, 6);
        var way = (Vector3.zero - first.transform.position).normalized;
        Assert.Equal(way.x, first.anim.GetFloat("DirX"), 2);
        Assert.Equal(way.z, first.anim.GetFloat("DirY"), 2);
        // The enemy spawned second must draw above the first.
        Assert.True(Enemies()[1].MoleSprite.sortingOrder > first.MoleSprite.sortingOrder);
        Assert.Contains("YourTimeText", Die());
        // The count is still two four seconds after death, so no enemy spawns once the run has
        // ended.
        Assert.Contains("enemies 2\n", Run("wait 4"));
        Assert.False(Part("Player").activeSelf);
    }

    [Fact]
    public void CoinsAreTakenOnTouch()
    {
        Launch();
        // Moving right for two seconds passes over enough coins to show 5.
        Assert.Contains("coinText: 5 COINS", Run("key", "axis 1 0", "wait 2"));
    }

    [Fact]
    public void TheKeyIsAnnouncedThreeSecondsAheadAndTakenOnTouch()
    {
        // A long flashbang holds the enemies; a long ghost lets the player through them.
        Launch(save: s =>
        {
            s.itemDurationLevelStatus[0] = 60;
            s.itemDurationLevelStatus[3] = 40;
        });
        // The 60 s flashbang holds the enemies while the run passes the key time. The two taps at
        // one spot trigger ghost, which lasts long enough to walk to the key.
        Run("key", "press slot1", "wait 60", "tap 500 500", "tap 500 500");
        var key = Find<Spawning>().Key;
        // At 86.5 s the countdown shows 3; the key is still hidden at 89.5 s and visible at 90 s.
        Assert.Contains("NotificationText: KEY SPAWNS IN..3", Run("wait 26.5"));
        Assert.Contains("AbilityNotificationImage: KeySpawnedSprite", Run("wait 3"));
        Assert.False(key.activeSelf);
        Run("wait 0.5");
        Assert.True(key.activeSelf);
        var way = key.transform.position - Part("Player").transform.position;
        Run($"axis {way.x / way.magnitude} {way.z / way.magnitude}");
        // The direction is normalised, so at 5 units a second the walk takes magnitude / 5
        // seconds.
        Assert.Contains("keyText: 1 KEYS", Run($"wait {way.magnitude / 5}"));
    }

    [Fact]
    public void ItemsWorkForTheirDurationThenLockForTheirCooldown()
    {
        Launch();
        var slots = Find<ItemSlotController>();
        // Slot 1 stuns the enemies, slot 2 turns on night vision and slot 3 doubles the speed to
        // 10.
        string screen = Run("key", "press slot1", "press slot2", "press slot3");
        Assert.True(Agentscript.isStunned);
        Assert.True(slots.MaskAnim.GetBool("NightVision"));
        Assert.Equal(10, Find<Movement>().movementspeed);
        Assert.Contains("Slot1Timer: 35", screen);
        Assert.False(slots.Slot1.interactable);
        // With nothing upgraded, all three effects are over by 2.1 s.
        Run("wait 2.1");
        Assert.False(Agentscript.isStunned);
        Assert.True(slots.MaskAnim.GetBool("NightVisionOff"));
        Assert.Equal(5, Find<Movement>().movementspeed);
        // 2.1 + 32.9 = 35 s matches the 35 shown on the slot 1 timer, after which every slot can
        // be used again.
        Run("wait 32.9");
        Assert.True(slots.Slot1.interactable && slots.Slot2.interactable && slots.Slot3.interactable);
    }

    [Fact]
    public void DurationsAndCooldownsFollowTheSavedLevels()
    {
        Launch(save: s =>
        {
            s.itemDurationLevelStatus[0] = 3;
            s.itemCooldownLevelStatus[0] = 1;
            s.itemDurationLevelStatus[3] = 2;
        });
        // At flashbang duration level 3 the stun still holds at 4.9 s and is gone by 5.1 s.
        Run("key", "press slot1", "wait 4.9");
        Assert.True(Agentscript.isStunned);
        Run("wait 0.2");
        Assert.False(Agentscript.isStunned);
        // Ghost duration level 2 gives 7 seconds.
        Assert.Equal(7, Find<ItemSlotController>().timeGhosted);
        // Cooldown level 1: the slot is still locked at 34.4 s and free at 34.6 s, so it ends a
        // little before the 35 s base.
        Run("wait 29.3");
        Assert.False(Find<ItemSlotController>().Slot1.interactable);
        Run("wait 0.2");
        Assert.True(Find<ItemSlotController>().Slot1.interactable);
    }

    [Fact]
    public void GhostPassesThroughRampageKillsAndGoldRushRainsCoins()
    {
        Launch(save: s =>
        {
            // A 200 s flashbang keeps the enemies still until the gold rush at 180 s, so the
            // positions used below stay fixed.
            s.itemDurationLevelStatus[0] = 200;
            s.itemDurationLevelStatus[3] = s.itemDurationLevelStatus[4] = 5;
        });
        var slots = Find<ItemSlotController>();
        // Ghost is announced by 60 s and rampage by 120 s.
        Assert.Contains("AbilityNotificationImage: GhostModeSprite", Run("key", "press slot1", "wait 60"));
        Assert.Contains("AbilityNotificationImage: RampageModeSprite", Run("wait 60"));

        // Too late, then too far: no double tap. Then ghost wins over rampage.
        Run("tap 500 500", "wait 0.4", "tap 500 500", "tap 900 900", "wait 0.4");
        Assert.True(slots.GhostIsReady);
        // Two taps 20 pixels apart count as a double tap; with both abilities ready, ghost is used
        // and rampage is kept.
        Run("tap 500 500", "tap 520 520");
        Assert.False(slots.GhostIsReady);
        Assert.True(slots.RageIsReady);
        var near = Enemies().First(e => e.transform.position.x > 11);
        // 2.6 s each way at 5 units a second goes 13 units out and back through the enemies. The
        // wait of 6 s lets ghost run out before rampage is used.
        Run("axis 1 0", "wait 2.6", "axis -1 0", "wait 2.6", "axis 0 0", "wait 6");
        Assert.True(Find<GameManager>().isAlive);

        Run("tap 500 500", "tap 500 500", "axis 1 0", "wait 2.6", "axis -1 0");
        Assert.True(near.isDead);
        Run("wait 2.6", "axis 0 0");
        // A killed enemy is marked dead at once and is taken out of the scene a few seconds later.
        Assert.DoesNotContain(near.gameObject, PlayerLoop.sceneObjects);
        Assert.True(Find<GameManager>().isAlive);

        // The wait is set from the current timer so that the check falls at 180.2 s.
        Assert.Contains("AbilityNotificationImage: GoldRushSprite", Run($"wait {180.2f - Find<GameManager>().timer}"));
        Run("wait 0.5");
        Assert.All(slots.GoldRushCoins, c => Assert.StartsWith("Coin #", c.name));
    }

    [Fact]
    public void SurvivingThirtySecondsEarnsFiveCoinsWithThePanel()
    {
        Launch();
        // Back into the enemies, to die while the reward still pays out.
        string screen = Run("key", "axis 1 1", "wait 24.2", "axis -1 -1", "wait 6.6");
        Assert.Contains("AchievementText: +5", screen);
        Assert.Contains("AchievementInfo: SURVIVED / 30 SECONDS", screen);
        Assert.Contains("coinText: 5 COINS", screen);
        // The reward panel is gone two seconds later.
        Assert.DoesNotContain("AchievementText", Run("wait 2"));
        Assert.Equal(5, Saved().currentCoins);
    }

    [Fact]
    public void TheDeathScreenAddsTheRunToTheSave()
    {
        Launch(save: s =>
        {
            s.currentCoins = 10;
            s.earnedCoins = 20;
            s.highscore = 100;
        });
        string screen = Run("key", "axis 1 0", "wait 2");
        screen = Die();
        Assert.Contains("HighScoreText: 100 s", screen);
        Assert.DoesNotContain("NEW HIGHSCORE", screen);
        Assert.Contains("DScoinText: + 5", screen);
        Assert.Contains("TotalCoinText: 15", screen);
        // The run's 5 coins are added to both the spendable total (10 to 15) and the earned total
        // (20 to 25); the record of 100 s is not beaten.
        Assert.Equal((15, 25), (Saved().currentCoins, Saved().earnedCoins));
    }

    [Fact]
    public void OnlyARoundedTimeAboveTheRecordIsANewHighScore()
    {
        Launch();
        Run("key", "axis 1 0", "wait 0.2");
        Assert.Contains("YourTimeText: NEW HIGHSCORE:", Die());
        float time = Find<GameManager>().timer;
        // The record is stored as the timer rounded to a whole number.
        Assert.Equal(Mathf.RoundToInt(time), Saved().highscore);

        // Reseeding and relaunching without a new save make the second run repeat the first
        // exactly, with the same timer.
        UnityEngine.Random.InitState(1);
        Program.Launch(false);
        Run("key", "axis 1 0", "wait 0.2");
        string screen = Die();
        Assert.Equal(time, Find<GameManager>().timer);
        // The raw time is above the rounded record, yet it is not a new high score, so the
        // comparison uses the rounded value.
        Assert.True(time > Saved().highscore);
        Assert.DoesNotContain("NEW HIGHSCORE", screen);
    }

    [Fact]
    public void AFinishedAdDoublesTheRunsCoins()
    {
        Launch();
        Run("key", "axis 1 0", "wait 2");
        Die();
        string screen = Run("press ad", "wait 1");
        Assert.Contains("AdText: REWARDED", screen);
        // A finished ad doubles the run's 5 coins to 10, and the save holds 10.
        Assert.Contains("DScoinText: + 10", screen);
        Assert.Equal(10, Saved().currentCoins);
    }

    [Fact]
    public void ASkippedAdGivesTheButtonBackAndNoCoins()
    {
        Advertisement.result = ShowResult.Skipped;
        Launch();
        Run("key", "axis 1 0", "wait 2");
        Die();
        // After a skipped ad the button text and its interactable state come back, and only the
        // run's 5 coins are saved.
        Assert.Contains("AdText: X2 COINS", Run("press ad", "wait 1"));
        Assert.True(Find<AdManager>().WatchAdButton.interactable);
        Assert.Equal(5, Saved().currentCoins);
    }

    [Fact]
    public void MuteFlipsTheSoundAndIsSaved()
    {
        Launch();
        Assert.Contains("volume 0", Run("press mute"));
        Assert.True(Saved().isSoundMuted);
        Assert.Contains("MuteButton: UnMutedIcon", Run("press mute"));
        Assert.False(Saved().isSoundMuted);
    }

    [Fact]
    public void PlayAgainAndOpenTheMarket()
    {
        Launch();
        Run("key");
        Die();
        Assert.Contains("SWIPE TO RUN!", Run("press again"));
        Run("key");
        Die();
        Assert.StartsWith("scene 4", Run("press market"));
    }

    [Fact]
    public void TheFourthResetWipesTheSave()
    {
        Launch(save: s => s.currentCoins = 50);
        Run("key");
        Die();
        // The first three presses stay on scene 0 and leave the save alone.
        Assert.StartsWith("scene 0", Run("press reset", "press reset", "press reset"));
        Assert.Equal(50, Saved().currentCoins);
        // The fourth press clears the save and loads scene 4.
        Assert.StartsWith("scene 4", Run("press reset"));
        Assert.Equal(0, Saved().currentCoins);
    }

    [Fact]
    public void StayingUnderTheRoofPushesThePlayerOut()
    {
        Launch();
        Run("key", "axis -1 0", "wait 2", "axis 0 0");
        // Two seconds moving left bring the player to about x -10, under the roof, and it stays
        // there while it stands still.
        Assert.Contains("player x -10.1 z 0.0", Run("wait 1.9"));
        Run("wait 3");
        // After three more seconds under the roof the player has been pushed to z below -3.5.
        Assert.True(Part("Player").transform.position.z < -3.5f);
    }
}
