/*
 * Runs one play session. Awake loads the save through SaveDataController, or writes a zeroed one
 * when none exists, and then applies the stored mute setting. The Timer coroutine waits for
 * isAlive to become true and counts survival time with periodic key-spawn notices. When isAlive
 * turns false, it saves the high score, coins and keys and opens the death screen with counting
 * animations. SaveDataController, ItemSlotController and SoundController must sit on the same
 * GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public Text timertext, finaltimetext, HighScoreText, TotalCoinText,TotalKeyText;
    /// <summary>
    /// False before the run starts and after death; the timer here, the agents and the achievements
    /// all poll it.
    /// </summary>
    public bool isAlive = false;

    public GameObject DeathScreen;
    public Text coinText;
    public Text keyText;
    public int coinValue, keyValue;

    public Animator coinAnim;

    public Text DScoinText;
    public Text DSkeyText;
    public Text AdText;

    public Text NotificationText;
    public Text NotificationText2;

    SaveDataController _SC;
    ItemSlotController _ISC;
    SoundController _Audio;

    Color NotisDefColor;

    public AudioSource ac;

    public Sprite MutedIcon;
    public Sprite UnMutedIcon;
    public Image MuteButton;

    Coroutine finalCoinCounterRoutine;

    private void Awake()
    {
        NotisDefColor = NotificationText.color;
        NotificationText.color = Color.clear;
        _Audio = GetComponent<SoundController>();
        _SC = GetComponent<SaveDataController>();
        _ISC = GetComponent<ItemSlotController>();

        // A missing save gets every field reset and written at once, so the rest of the scene
        // reads initialized values; otherwise the stored data is loaded.
        if (_SC.DoesASaveFileExist() == false)
        {
            _SC.Delete();
            _SC.MySaveDataInUnity.isSoundMuted = false;
            _SC.MySaveDataInUnity.currentCoins = 0;
            _SC.MySaveDataInUnity.earnedCoins = 0;
            _SC.MySaveDataInUnity.currentKeys = 0;
            _SC.MySaveDataInUnity.earnedKeys = 0;
            _SC.MySaveDataInUnity.highscore = 0;
            _SC.MySaveDataInUnity.LevelsUnlocked = 0;
            // The upgrade arrays are sized by itemUpgradesAvailable, which is 20.
            _SC.MySaveDataInUnity.itemDurationLevelStatus= new int[itemUpgradesAvailable];
            _SC.MySaveDataInUnity.itemCooldownLevelStatus = new int[itemUpgradesAvailable];
            for (int i = 0; i < _SC.MySaveDataInUnity.itemDurationLevelStatus.Length; i++)
            {
                _SC.MySaveDataInUnity.itemDurationLevelStatus[i] = 0;

            }
            for (int j = 0; j < _SC.MySaveDataInUnity.itemCooldownLevelStatus.Length; j++)
            {
                _SC.MySaveDataInUnity.itemCooldownLevelStatus[j] = 0;

            }
            _SC.MySaveDataInUnity.timedAchievementStatus = new bool[10];
            for(int k = 0; k < _SC.MySaveDataInUnity.timedAchievementStatus.Length; k++)
            {
                _SC.MySaveDataInUnity.timedAchievementStatus[k] = false;
            }
            _SC.Save();
        }
        else
        {
            _SC.Load();
        }
        AdText.text = "X2 COINS";

        DeathScreen.SetActive(false);

        // Runs after the load, so the volume and the button icon match the saved setting.
        CheckIfSoundIsMuted();
    }

    void Start()
    {
        StartCoroutine(Timer());
    }

    public void MuteSound()
    {
        _SC.MySaveDataInUnity.isSoundMuted = !_SC.MySaveDataInUnity.isSoundMuted;
        _SC.Save();
        CheckIfSoundIsMuted();
    }
    void CheckIfSoundIsMuted()
    {
        if (_SC.MySaveDataInUnity.isSoundMuted == true)
        {
            ac.volume = 0;
            MuteButton.sprite = MutedIcon;
        }
        else
        {
            ac.volume = 1;
            MuteButton.sprite = UnMutedIcon;

        }
    }

    public SaveDataController GetSaveDataController()
    {
        return _SC;
    }
    public void Reload()
    {
        // Random.Range with ints excludes the upper bound, so this picks a scene index from 0 to
        // LevelsUnlocked inclusive; with LevelsUnlocked at 0 it always loads scene 0.
        SceneManager.LoadScene(Random.Range(0,_SC.MySaveDataInUnity.LevelsUnlocked + 1));
    }

    public void OpenMarket()
    {
        SceneManager.LoadScene(4);
    }

    public ItemSlotController GetItemSlotController()
    {
        return _ISC;
    }

    /// <summary>
    /// Counts down three seconds in the notice text, showing rounded values 3, 2, 1 and 0, then
    /// shows the key-spawned image for three more seconds before making it transparent.
    /// </summary>
    IEnumerator NotificationTimer()
    {
        NotificationText.color = new Color(1f, 1f, 1f, .75f);
        float timer = 3;
        while(timer > 0)
        {
            timer -= Time.deltaTime;
            NotificationText.text = "KEY SPAWNS IN.." + Mathf.RoundToInt(timer).ToString();

            yield return null;
        }
        NotificationText.text = string.Empty;
        _ISC.AbilityNotificationImage.sprite = _ISC.KeySpawnedSprite;
        _ISC.AbilityNotificationImage.color = new Color(1f, 1f, 1f, 1);
        timer = 3;
        while (timer > 0)
        {
            timer -= Time.deltaTime;

            yield return null;
        }
        _ISC.AbilityNotificationImage.color = new Color(1f, 1f, 1f, 0);


    }

    public void KeyIsSpawningSoon()
    {
        StartCoroutine(NotificationTimer());
    }

    /// <summary>
    /// Chooses the next notice time and grows by 2 after each notice.
    /// </summary>
    int multiplier2 = 1;

    public float timer = 0;

    public Text YourTimeText;

    IEnumerator Timer()
    {
        _Audio.PlayAudio(_Audio.GetLevel1Music());
        NotificationText.text = "SWIPE TO RUN!";
        NotificationText.color = new Color(1f, 1f, 1f, .75f);
        NotificationText2.text = "tap to use abilities";
        NotificationText2.color = new Color(1f, 1f, 1f, 1f);
        while(isAlive == false)
        {
            yield return null;
        }
        NotificationText.text = string.Empty;
        NotificationText.color = Color.clear;
        NotificationText2.text = string.Empty;

        while (isAlive == true){
            timer += Time.deltaTime;
            timertext.text = Mathf.RoundToInt(timer).ToString();
            // Fires when the rounded time equals 27 + 60 × multiplier2, so at 87 s, 207 s and 327
            // s, three seconds before each countdown ends at 90, 210 and 330 s. Raising
            // multiplier2 on the first matching frame stops the notice repeating while the rounded
            // value stays the same.
            if(Mathf.RoundToInt(timer) == (30 + (60*multiplier2) - 3))
            {
                multiplier2 += 2;
                KeyIsSpawningSoon();
            }
            yield return null;
        }
        // Reached once isAlive is false; from here on the run's totals are banked.
        ac.Stop();
        _Audio.PlayAudio(_Audio.GetDeathSound());
        NotificationText2.text = string.Empty;

        NotificationText.color = Color.clear;

        finaltimetext.text = Mathf.RoundToInt(timer).ToString() + " s";

        // The record is stored rounded, so the rounded time is compared with it.
        if(Mathf.RoundToInt(timer) > _SC.MySaveDataInUnity.highscore)
        {
            YourTimeText.text = "NEW HIGHSCORE:";
            _SC.MySaveDataInUnity.highscore = Mathf.RoundToInt(timer);
            YourTimeText.color = new Color(223 / 255f, 208/255f, 0 / 255f, 1f);
            HighScoreText.text = _SC.MySaveDataInUnity.highscore.ToString() + " s";

        }
        else
        {
            HighScoreText.text = _SC.MySaveDataInUnity.highscore.ToString() + " s";

        }

        // Run coins and keys go into both the spendable and the lifetime totals before saving.
        _SC.MySaveDataInUnity.currentCoins += coinValue;
        _SC.MySaveDataInUnity.earnedCoins += coinValue;

        _SC.MySaveDataInUnity.currentKeys += keyValue;
        _SC.MySaveDataInUnity.earnedKeys += keyValue;

        _SC.Save();

        TotalCoinText.text = _SC.MySaveDataInUnity.currentCoins.ToString();
        TotalKeyText.text = _SC.MySaveDataInUnity.currentKeys.ToString();

        DeathScreen.SetActive(true);
        // The handle is kept so AdReward can stop this counter before running its own.
        finalCoinCounterRoutine = StartCoroutine(FinalCoinCounter());
        StartCoroutine(FinalKeyCounter());
    }

    public void AddCoin()
    {
        _Audio.PlayAudio(_Audio.GetCoinPickUp());
        coinAnim.SetTrigger("AddCoin");
        coinValue += 1;
        coinText.text = coinValue.ToString() + " COINS";
        // A reward still paying out after the run's coins were saved goes into the save itself.
        if (DeathScreen.activeSelf == true)
        {
            _SC.MySaveDataInUnity.currentCoins += 1;
            _SC.MySaveDataInUnity.earnedCoins += 1;
            _SC.Save();
            TotalCoinText.text = _SC.MySaveDataInUnity.currentCoins.ToString();
        }
    }

    /// <summary>
    /// Keys are only counted here; they reach the save when the run ends.
    /// </summary>
    public void AddKey()
    {
        _Audio.PlayAudio(_Audio.GetKeyPickUp());
        keyValue += 1;
        keyText.text = keyValue.ToString() + " KEYS";
    }

    int ResetCounter = 0;

    /// <summary>
    /// Only the fourth call, and every fourth one after it, wipes the save to the fresh-install
    /// defaults and then calls OpenMarket.
    /// </summary>
    public void ResetGame()
    {
        ResetCounter++;
        if(ResetCounter > 3)
        {
            ResetCounter = 0;
            _SC.MySaveDataInUnity.isSoundMuted = false;
            _SC.MySaveDataInUnity.currentCoins = 0;
            _SC.MySaveDataInUnity.earnedCoins = 0;
            _SC.MySaveDataInUnity.currentKeys = 0;
            _SC.MySaveDataInUnity.earnedKeys = 0;
            _SC.MySaveDataInUnity.highscore = 0;
            _SC.MySaveDataInUnity.LevelsUnlocked = 0;
            _SC.MySaveDataInUnity.itemDurationLevelStatus = new int[itemUpgradesAvailable];
            _SC.MySaveDataInUnity.itemCooldownLevelStatus = new int[itemUpgradesAvailable];
            for (int i = 0; i < _SC.MySaveDataInUnity.itemDurationLevelStatus.Length; i++)
            {
                _SC.MySaveDataInUnity.itemDurationLevelStatus[i] = 0;

            }
            for (int j = 0; j < _SC.MySaveDataInUnity.itemCooldownLevelStatus.Length; j++)
            {
                _SC.MySaveDataInUnity.itemCooldownLevelStatus[j] = 0;

            }
            _SC.MySaveDataInUnity.timedAchievementStatus = new bool[10];
            for (int k = 0; k < _SC.MySaveDataInUnity.timedAchievementStatus.Length; k++)
            {
                _SC.MySaveDataInUnity.timedAchievementStatus[k] = false;
            }
            _SC.Save();
            OpenMarket();
        }
    }


    int itemUpgradesAvailable = 20;

    /// <summary>
    /// Counts the shown total from 0 up to coinValue inclusive, one step per 0.1 s, so 20 coins
    /// take about two seconds.
    /// </summary>
    IEnumerator FinalCoinCounter()
    {
        
        for (int i = 0; i <= coinValue; i++)
        {
            DScoinText.text = "+ " + i.ToString();
            yield return new WaitForSeconds(.1f);
        }

        
    }
    /// <summary>
    /// Same as the coin counter, at twice the speed.
    /// </summary>
    IEnumerator FinalKeyCounter()
    {

        for (int i = 0; i <= keyValue; i++)
        {
            DSkeyText.text = "+ " + i.ToString();
            yield return new WaitForSeconds(.05f);
        }


    }

    /// <summary>
    /// The saved total already holds coinValue from the end of the run, so adding it once more
    /// banks the doubled amount. The display then counts on from coinValue to twice that value;
    /// with 7 coins, 7 more are saved and the text steps from 8 to 14 at 0.05 s each.
    /// </summary>
    public IEnumerator AdReward()
    {
        if (finalCoinCounterRoutine != null)
        {
            StopCoroutine(finalCoinCounterRoutine);
        }
        _SC.MySaveDataInUnity.currentCoins += coinValue;
        _SC.Save();
        TotalCoinText.text = _SC.MySaveDataInUnity.currentCoins.ToString();
        DScoinText.color = new Color(223 / 255f, 208 / 255f, 0f, 1f);
        int reward = coinValue * 2;

        while (coinValue++ < reward)
        {
            DScoinText.text = "+ " + coinValue.ToString();
            yield return new WaitForSeconds(.05f);
        }
    }

    public SoundController GetSoundController()
    {
        return _Audio;
    }



}
