/*
 * Drives one market tile, either an upgrade or a chest. Awake fills in the labels from the Item
 * data. Start syncs the item's level from save data by type and index, then prices it from
 * PriceList. Update checks the balance every frame and switches the tile between buyable and
 * greyed out. wasClicked spends coins or keys, raises the saved level or grants a chest reward,
 * and saves. ColorChange tints the purchase slider and its caption.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MarketItem : MonoBehaviour
{
    // for market scene, not in-game
    public Item itemInfo;
    public Image ItemImage;
    public Text ItemName;
    public Text ItemLevel;
    public Text ItemPrice;
    public Image ItemCoinImage;
    public Image Background;

    public Sprite CanBuyBackground;
    public Sprite CanNotBuyBackground;

    // progress bar
    public Image sliderBackground;
    public Text BuyText;
    public Slider slider;
    public TextAnimator textAnim;

    private SaveDataController _SC;
    /// <summary>
    /// Counts scenes treated as purchasable levels: the build scene count minus 3, so 8 scenes give
    /// 5.
    /// </summary>
    private int LevelsAvailable;

    void Awake()
    {
        _SC = FindObjectOfType<SaveDataController>();
        ItemImage.sprite = itemInfo.ItemImage;

        // Chests get a fixed two-line name and no level. Upgrades get their name plus a Duration
        // or Cooldown suffix, and the '\n' char concatenates as a line break.
        if (itemInfo.isChest)
        {
            switch (itemInfo.itemType)
            {
                case Item.ItemType.Chest:
                    ItemName.text = "Mystery" + '\n' + "Chest";
                    ItemLevel.text = string.Empty;
                    ItemPrice.text = itemInfo.ItemPrice.ToString() + "x";
                    break;
                case Item.ItemType.Level:
                    ItemName.text = "Level" + '\n' + "Chest";
                    ItemLevel.text = string.Empty;
                    ItemPrice.text = itemInfo.ItemPrice.ToString() + "x";
                    break;
            }
        }
        else
        {
            if (itemInfo.isDuration)
            {
                ItemName.text = itemInfo.ItemName  + '\n' + "Duration";
            }
            else
            {
                ItemName.text = itemInfo.ItemName + '\n' + "Cooldown";
            }
            ItemLevel.text = "Lv." + itemInfo.ItemLevel.ToString();
            ItemPrice.text = itemInfo.ItemPrice.ToString() + "x";
        }
    }
    
    void Start()
    {
        // Start runs after every Awake, including the market Awake that loads the save, so the
        // save values read here are current.
        LevelsAvailable = SceneManager.sceneCountInBuildSettings - 3;
        // ItemLevel starts at 1
        switch (itemInfo.itemType)
        {
            case Item.ItemType.Speed:
                if (itemInfo.isDuration)
                {
                    itemInfo.ItemLevel = _SC.MySaveDataInUnity.itemDurationLevelStatus[2] + 1;
                }
                else
                {
                    itemInfo.ItemLevel = _SC.MySaveDataInUnity.itemCooldownLevelStatus[2] + 1;
                }
                break;

            case Item.ItemType.Flashbang:
                if (itemInfo.isDuration)
                {
                    itemInfo.ItemLevel = _SC.MySaveDataInUnity.itemDurationLevelStatus[0] + 1;
                }
                else
                {
                    itemInfo.ItemLevel = _SC.MySaveDataInUnity.itemCooldownLevelStatus[0] + 1;
                }
                break;
            case Item.ItemType.NightVision:
                if (itemInfo.isDuration)
                {
                    itemInfo.ItemLevel = _SC.MySaveDataInUnity.itemDurationLevelStatus[1] + 1;
                }
                else
                {
                    itemInfo.ItemLevel = _SC.MySaveDataInUnity.itemCooldownLevelStatus[1] + 1;
                }
                break;

            case Item.ItemType.Ghost:
                if (itemInfo.isDuration)
                {
                    itemInfo.ItemLevel = _SC.MySaveDataInUnity.itemDurationLevelStatus[3] + 1;
                }
                else
                {
                    itemInfo.ItemLevel = _SC.MySaveDataInUnity.itemCooldownLevelStatus[3] + 1;
                }
                break;
                
            case Item.ItemType.Rampage:
                if (itemInfo.isDuration)
                {
                    itemInfo.ItemLevel = _SC.MySaveDataInUnity.itemDurationLevelStatus[4] + 1;
                }
                else
                {
                    itemInfo.ItemLevel = _SC.MySaveDataInUnity.itemCooldownLevelStatus[4] + 1;
                }
                break;

            case Item.ItemType.Chest:
                break;
        }

        // Chests return early from UpdateUI and keep the price set in Awake.
        UpdateUI();
    }

    void ItemAvailable()
    {
        // Update calls this or ItemNotAvailable every frame, reassigning the sprites, the slider
        // fill colour and slider interactivity.
        Background.sprite = CanBuyBackground;
        ItemImage.sprite = itemInfo.ItemImage;
        // The fill colour is given as 0–255 components divided by 255.
        GetComponentInChildren<SliderScript>().fill.color = new Color(68.0f / 255.0f, 221.0f /255.0f, 221.0f/ 255.0f, 1);
        slider.interactable = true;
    }

    void ItemNotAvailable()
    {
        Background.sprite = CanNotBuyBackground;
        ItemImage.sprite = itemInfo.DisabledItemImage;
        GetComponentInChildren<SliderScript>().fill.color = new Color(157.0f / 255.0f, 157.0f / 255.0f, 157.0f / 255.0f, 1);
        slider.interactable = false;
    }

    void Update()
    {
        // Key-priced items depend only on the key count. Level chests are the exception: they also
        // grey out and show Max once the level cap is reached.
        if (itemInfo.priceIsKeys)
        {
            // has enough keys -> show ui
            if (itemInfo.ItemPrice > _SC.MySaveDataInUnity.currentKeys)
            {
                ItemNotAvailable();
            }
            else
            {
                ItemAvailable();
                switch (itemInfo.itemType)
                {
                    case Item.ItemType.Level:
                        // With LevelsAvailable at 5, purchases are allowed while LevelsUnlocked is
                        // 0 to 3.
                        if (_SC.MySaveDataInUnity.LevelsUnlocked < LevelsAvailable - 1)
                        {
                            ItemAvailable();
                        }
                        else
                        {
                            ItemNotAvailable();
                            ItemPrice.text = "Max";
                        }
                        break;
                }
            }
        }
        else
        {
            // An upgrade is buyable only with enough coins and a level below the PriceList length.
            // With a four-entry list, Lv.4 is the last level and shows Max.
            if (itemInfo.ItemPrice <= _SC.MySaveDataInUnity.currentCoins && itemInfo.ItemLevel < itemInfo.PriceList.Length)
            {
                ItemAvailable();
            }
            else
            {
                ItemNotAvailable();
            }
            
            if (itemInfo.ItemLevel == itemInfo.PriceList.Length)
            {
                ItemPrice.text = "Max";
            }
        }
    }

    // DURATION CALCULATIONS
    // starts at 5
    private int levelToDurationConverter(int level)
    {
        return 5 + level;
    }

    // COOLDOWN CALCULATIONS
    // starts at 35
    private int levelToCooldownConverter(int level)
    {
        return 35 - level;
    }

    private void UpdateUI()
    {
        if (itemInfo.isChest) { return; }

        // Because ItemLevel is one-based, Lv.1 costs PriceList[0]. The price is written back onto
        // itemInfo, where Update and wasClicked compare it to the balance.
        itemInfo.ItemPrice = itemInfo.PriceList[itemInfo.ItemLevel - 1];
        ItemLevel.text = "Lv." + itemInfo.ItemLevel;
        ItemPrice.text = itemInfo.ItemPrice.ToString() + "x";
    }

    // very easy to change rng (1 to 100)
    private void ChestReward(int value)
    {
        // value is 1 to 100. Values 90–100 (11 of them) load build scene 5 or 6, since the int
        // Random.Range excludes its upper bound. Values 50–89 add 50 coins and 1–49 add 25.
        if (value > 89)
        {
            SceneManager.LoadScene(Random.Range(5, 7));
        }
        else if (value > 49)
        {
            _SC.MySaveDataInUnity.currentCoins += 50;
            _SC.Save();
        }
        else
        {
            _SC.MySaveDataInUnity.currentCoins += 25;
            _SC.Save();
        }
    }

    public void wasClicked()
    {
        if (itemInfo.priceIsKeys)
        {
            if (itemInfo.ItemPrice <= _SC.MySaveDataInUnity.currentKeys)
            {
                // Keys are taken and saved before the reward, so a chest that loads a scene has
                // already paid.
                _SC.MySaveDataInUnity.currentKeys -= itemInfo.ItemPrice;
                _SC.Save();
                switch (itemInfo.itemType)
                {
                    case Item.ItemType.Chest:
                        ChestReward(Random.Range(1, 101));
                        break;
                    case Item.ItemType.Level:
                        if (_SC.MySaveDataInUnity.LevelsUnlocked < LevelsAvailable - 1)
                        {
                            // A successful purchase marks the slider green and resets isDone on
                            // the SliderScript.
                            _SC.MySaveDataInUnity.LevelsUnlocked++;
                            slider.GetComponent<SliderScript>().VisionImage.color = Color.green;
                            slider.GetComponent<SliderScript>().isDone = false;
                        }
                        else
                        {
                            // At the level cap, the keys just taken are returned and the slider is
                            // marked red.
                            _SC.MySaveDataInUnity.currentKeys += itemInfo.ItemPrice;
                            slider.GetComponent<SliderScript>().VisionImage.color = Color.red;
                            slider.GetComponent<SliderScript>().isDone = false;
                        }
                        _SC.Save();
                        break;
                }
            }
        }
        else
        {
            if (itemInfo.ItemPrice <= _SC.MySaveDataInUnity.currentCoins)
            {
                // Each type increments the same save index that Start reads, so the tile shows the
                // new level the next time it starts.
                _SC.MySaveDataInUnity.currentCoins -= itemInfo.ItemPrice;
                slider.GetComponent<SliderScript>().VisionImage.color = Color.green;
                slider.GetComponent<SliderScript>().isDone = false;

            switch (itemInfo.itemType)
            {
                case Item.ItemType.Speed:
                    if (itemInfo.isDuration)
                    {
                        _SC.MySaveDataInUnity.itemDurationLevelStatus[2]++;
                    }
                    else
                    {
                        _SC.MySaveDataInUnity.itemCooldownLevelStatus[2]++;
                    }
                    break;

                case Item.ItemType.Flashbang:
                    if (itemInfo.isDuration)
                    {
                        _SC.MySaveDataInUnity.itemDurationLevelStatus[0]++;
                    }
                    else
                    {
                        _SC.MySaveDataInUnity.itemCooldownLevelStatus[0]++;
                    }
                    break;
                case Item.ItemType.NightVision:
                    if (itemInfo.isDuration)
                    {
                        _SC.MySaveDataInUnity.itemDurationLevelStatus[1]++;
                    }
                    else
                    {
                        _SC.MySaveDataInUnity.itemCooldownLevelStatus[1]++;
                    }
                    break;

                case Item.ItemType.Ghost:
                    if (itemInfo.isDuration)
                    {
                        _SC.MySaveDataInUnity.itemDurationLevelStatus[3]++;
                    }
                    else
                    {
                        _SC.MySaveDataInUnity.itemCooldownLevelStatus[3]++;
                    }
                    break;

                case Item.ItemType.Rampage:
                    if (itemInfo.isDuration)
                    {
                        _SC.MySaveDataInUnity.itemDurationLevelStatus[4]++;
                    }
                    else
                    {
                        _SC.MySaveDataInUnity.itemCooldownLevelStatus[4]++;
                    }
                    break;
            }
                // ItemLevel rises by one and UpdateUI reprices it from the next PriceList entry.
                // Saving happens afterwards, so the coin deduction and the level are stored
                // together.
                itemInfo.ItemLevel++;
                UpdateUI();
                _SC.Save();
            }
            else 
            {
                slider.GetComponent<SliderScript>().VisionImage.color = Color.red;
            }
            // Runs after both outcomes.
            UpdateUI();
        }
    }

    // change color of the progress bar background according to progress
    // green at the end and red at the beginning
    // change the text as well
    public void ColorChange()
    {
        BuyText.gameObject.SetActive(true);

        // Red falls and green rises with the slider value: 0 is pure red, 0.5 gives (0.5, 0.5, 0)
        // and 1 is pure green.
        sliderBackground.color = new Color(-slider.value + 1f, slider.value, 0f, 1f);
        // Shows CANCEL strictly between 0.25 and 0.9, and BUY in black above 0.9. At exactly 0.9,
        // or at 0.25 and below, the caption is cleared.
        if (slider.value > 0.25f && slider.value < 0.9f)
        {
            BuyText.text = "CANCEL";
            BuyText.gameObject.GetComponent<Animator>().SetBool("isActive", true);
        }
        else if (slider.value > 0.9f)
        {
            BuyText.gameObject.GetComponent<Animator>().SetBool("isActive", false);
            BuyText.color = new Color(0f, 0f, 0f, 1f);
            BuyText.text = "BUY";
        }
        else
        {
            BuyText.text = string.Empty;
        }
    }
}
