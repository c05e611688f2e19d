/*
 * Runs the in-game item slots and the timed abilities. Start turns saved upgrade levels into
 * durations. It then launches three coroutines that watch the game timer and ready ghost, ready
 * rampage and trigger gold rush. Each slot button starts a cooldown and an effect, and the
 * effect's own timer coroutine undoes it later. Ghost and rampage are started from outside through
 * Ghost and RageMode, after the caller clears GhostIsReady or RageIsReady. The features share
 * state: static Agentscript flags, the global layer collision matrix, the player sprite's colour
 * and the single AbilityNotificationImage, whose alpha each feature shows and hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemSlotController : MonoBehaviour
{
    // slot 1 - item value
    public Button Slot1;
    /// <summary>
    /// The inspector values of the four durations are overwritten in Start from save data, so they
    /// matter only before Start runs.
    /// </summary>
    public int timeStunned = 2;
    private SoundController _Audio;

    // slot 2 - item value
    public Button Slot2;
    public int timeFullVision = 2;

    // slot 3 - item value
    public Button Slot3;
    public int timeGhosted = 5;

    // slot 4 - item value
    public int timeSpeed = 2;

    public int timeRageMode = 5;

    // Ability Cooldowns
    private float timeItemCooldown = 35f;
    /// <summary>
    /// Base period for ability readiness; the counters compare the game timer against it times
    /// ability1Multiplier or ability2Multiplier.
    /// </summary>
    private int timeAbilityCooldown = 60;

    // reset values
    public Animator Slot1CDAnim;
    public Text Slot1CDTimer;
    public Text Slot2CDTimer;
    public Text Slot3CDTimer;
    public GameObject mask;
    public Image nightVisionMask1;
    public Image nightVisionMask2;
    public Image flashMask;
    public Animator RageModeAnim;

    // ability images
    public Image GhostImage;
    public Image AbilityNotificationImage;
    public Sprite GhostModeSprite;
    public Sprite RampageModeSprite;
    public Sprite KeySpawnedSprite;
    public Sprite GoldRushSprite;

    // Ability Slider Text
    public Text abilityText;

    // Rampage Sprite
    public GameObject RampageSprite;

    // animators and renderer for effects
    public Animator MaskAnim;
    public Animator GhostAnim;
    public SpriteRenderer Player;

    private GameManager _GM;


    // Ghost Ability
    public bool GhostIsReady = false;
    /// <summary>
    /// Lets GhostTimer start BlinkingGhost only once per activation; clearing it ends that blink
    /// loop.
    /// </summary>
    private bool GhostIsBlinking = false;

    // RAMPAGE MODE
    public bool RageIsReady;
    /// <summary>
    /// Plays the same role for RageModeTimer and BlinkingRampage.
    /// </summary>
    private bool RampageIsBlinking = false;

    /// <summary>
    /// Both thresholds grow by 3 each time they fire. Ghost becomes ready when the timer passes 60,
    /// 240 and 420 seconds, and rampage at 120, 300 and 480.
    /// </summary>
    private float ability1Multiplier = 1.0f;
    private float ability2Multiplier = 2.0f;
    public int CoinsToSpawn = 250;

    public GameObject floor;
    public GameObject coin;

    public GameObject goldnotis;
    public GameObject[] GoldRushCoins;

    /// <summary>
    /// Shared by PlayGoldNotification, which holds it true for ten seconds, and BlinkingText, which
    /// loops while it is true.
    /// </summary>
    private bool blinking = false;

    // Start is called before the first frame update
    void Start()
    {
        // GameManager and SoundController are expected on this same GameObject; later code uses
        // both without null checks.
        _GM = GetComponent<GameManager>();
        _Audio = GetComponent<SoundController>();

        // apply item durations
        timeStunned = levelToDurationConverter(_GM.GetSaveDataController().MySaveDataInUnity.itemDurationLevelStatus[0]);
        timeFullVision = levelToDurationConverter(_GM.GetSaveDataController().MySaveDataInUnity.itemDurationLevelStatus[1]);
        timeSpeed = levelToDurationConverter(_GM.GetSaveDataController().MySaveDataInUnity.itemDurationLevelStatus[2]);
        timeGhosted = abilityToDurationConverter(_GM.GetSaveDataController().MySaveDataInUnity.itemDurationLevelStatus[3]);
        timeRageMode = abilityToDurationConverter(_GM.GetSaveDataController().MySaveDataInUnity.itemDurationLevelStatus[4]);

        // start abilities coroutines
        StartCoroutine(Ability1Counter());
        StartCoroutine(Ability2Counter());
        StartCoroutine(Ability3Counter());

        // The layer collision matrix is global, so this re-enables the pairs that Ghost turns off,
        // whatever an earlier ghost left behind.
        Physics.IgnoreLayerCollision(10, 14, false);
        Physics.IgnoreLayerCollision(11, 14, false);
        // Clears a stun still set from the previous scene.
        Agentscript.isStunned = false;
        // Readiness indicators and the notification (alpha 0) stay hidden until a counter fires.
        GhostImage.GetComponent<Animator>().SetBool("isReady", false);
        RageModeAnim.SetBool("isReady", false);
        AbilityNotificationImage.color = new Color(1, 1, 1, 0.0f);
        RampageSprite.SetActive(false);

        abilityText.text = "tap to use abilities";
    }

    // DURATION CALCULATIONS
    // starts at 2
    private int levelToDurationConverter(int level)
    {
        // Level 0 gives 2 seconds, and each level adds one.
        return 2 + level;
    }

    // starts at 5
    private int abilityToDurationConverter(int level)
    {
        // Level 0 gives 5 seconds, and each level adds one.
        return 5 + level;
    }

    // COOLDOWN CALCULATIONS
    // starts at 35
    private float levelToCooldownConverter(int level)
    {
        // Each level takes half a second off. Level 3 gives 35 - 1.5 = 33.5.
        return timeItemCooldown - level / 2f;
    }

    // starts at 60
    private int AbilitylevelToCooldownConverter(int level)
    {
        // Takes one second off per level, so level 5 gives 55.
        return timeAbilityCooldown - level;
    }

    /// <summary>
    /// The cooldown starts before the effect. Cooldown makes the button non-interactable, so the
    /// slot cannot fire again until it finishes.
    /// </summary>
    public void onSlot1Click()
    {
        // Slot 1 reads cooldown index 0, the same index that stun uses for its duration.
        StartCoroutine(Cooldown(Slot1, levelToCooldownConverter(_GM.GetSaveDataController().MySaveDataInUnity.itemCooldownLevelStatus[0])));
        Stun();
    }

    public void onSlot2Click()
    {
        StartCoroutine(Cooldown(Slot2, levelToCooldownConverter(_GM.GetSaveDataController().MySaveDataInUnity.itemCooldownLevelStatus[1])));

        NightVision();
    }

    public void onSlot3Click()
    {
        // Slot 3 reads cooldown index 2, the same index that Speed uses for its duration.
        StartCoroutine(Cooldown(Slot3, levelToCooldownConverter(_GM.GetSaveDataController().MySaveDataInUnity.itemCooldownLevelStatus[2])));
        Speed();
    }

    IEnumerator Ability1Counter()
    {
        // 60 seconds cooldown
        while (_GM.timer < timeAbilityCooldown * ability1Multiplier)
        {
            yield return null;
        }

        // The timer is already past the threshold here. Raising the multiplier first makes the
        // restarted counter wait another 180 seconds instead of firing again at once.
        ability1Multiplier += 3f;
        _Audio.PlayAudio(_Audio.GetGhostReady());

        // Movement's double-tap handler reads and clears this flag before calling Ghost.
        GhostIsReady = true;
        AbilityNotificationImage.sprite = GhostModeSprite;
        AbilityNotificationImage.color = new Color(1, 1, 1, 1);
        abilityText.text = "double tap to activate";

        // start ghost knob animation
        GhostImage.GetComponent<Animator>().SetBool("isReady", true);

        // start the next cooldown
        StartCoroutine(Ability1Counter());
    }

    IEnumerator Ability2Counter()
    {
        // 120 seconds (2 minutes) cooldown
        while (_GM.timer < timeAbilityCooldown * ability2Multiplier)
        {
            yield return null;
        }

        // Uses the same 180-second step as ghost, offset by one base period.
        ability2Multiplier += 3f;
        _Audio.PlayAudio(_Audio.GetRampageReady());

        // If ghost is also ready, a double tap uses ghost first and rage stays pending.
        RageIsReady = true;
        AbilityNotificationImage.color = new Color(1, 1, 1, 1);
        AbilityNotificationImage.sprite = RampageModeSprite;
        abilityText.text = "double tap to activate";
        RageModeAnim.SetBool("isReady", true);

        StartCoroutine(Ability2Counter());
    }

    IEnumerator Ability3Counter()
    {
        // 180 seconds (3 minutes) cooldown

        while (_GM.timer < 180f)
        {
            yield return null;
        }
        GoldRush();
    }

    private void Speed()
    {
        // play audio
        _Audio.PlayAudio(_Audio.GetSpeedAudio());

        // activate item speed effect
        Movement m = FindObjectOfType<Movement>();
        // Speed doubles movementspeed here and SpeedTimer halves it. Because both factors are
        // powers of two, overlapping uses still return to the starting speed.
        m.movementspeed *= 2;

        // start coroutine
        StartCoroutine(SpeedTimer(m));
    }
    
    public void Ghost()
    {
        // Clearing the prompt and hiding the notification mark the ability as spent in the UI.
        abilityText.text = string.Empty;
        GhostAnim.SetTrigger("Ghosted");
        _Audio.PlayAudio(_Audio.GetGhostActivated());

        // disable notifications
        AbilityNotificationImage.color = new Color(1, 1, 1, 0);
        GhostImage.GetComponent<Animator>().SetBool("isReady", false);

        // Collisions of layers 10 and 11 against 14 stay off until GhostTimer restores them. The
        // cyan, half-transparent tint is the same one BlinkingGhost alternates with.
        Physics.IgnoreLayerCollision(10, 14, true);
        Physics.IgnoreLayerCollision(11, 14, true);
        Player.color = new Color(0.0f, 1, 1, 0.5f);
        StartCoroutine(GhostTimer());
    }

    public void RageMode()
    {
        abilityText.text = string.Empty;
        _Audio.PlayAudio(_Audio.GetRampageActivated());
        AbilityNotificationImage.color = new Color(1, 1, 1, 0);
        RageModeAnim.SetBool("isReady", false);
        // This static flag stays set until RageModeTimer clears it.
        Agentscript.isRageMode = true;
        RampageSprite.SetActive(true);

        StartCoroutine(RageModeTimer());
    }

    public void GoldRush()
    {
        StartCoroutine(GoldRain());
    }

    IEnumerator GoldRain()
    {
        AbilityNotificationImage.color = new Color(1, 1, 1, 1);
        AbilityNotificationImage.sprite = GoldRushSprite;
        StartCoroutine(PlayGoldNotification());
        // Walks GoldRushCoins from the last index down and places and enables one coin per frame.
        // An empty array only shows the notification.
        int counter = GoldRushCoins.Length;
        while (counter > 0)
        {
            // Local x spans -30 to 28 and z spans -30 to 30; halving gives -15..14 by -15..15 at
            // local height 0.5. TransformPoint then applies this transform's position, rotation
            // and scale.
            Vector3 rndPosWithin = new Vector3(Random.Range(-30f, 28f), 1f, Random.Range(-30f, 30f));
            rndPosWithin = transform.TransformPoint(rndPosWithin * 0.5f);

            GoldRushCoins[counter - 1].transform.position = rndPosWithin;
            GoldRushCoins[counter - 1].SetActive(true);
            // Names run from Coin #N for the last slot down to Coin #1.
            GoldRushCoins[counter - 1].name = "Coin #" + counter.ToString();
            yield return null;
            counter--;
        }
    }

    IEnumerator PlayGoldNotification()
    {
        // starts blinking
        blinking = true;
        StartCoroutine(BlinkingText());

        // Counts ten seconds of scaled frame time, then clears blinking so that BlinkingText ends.
        float t = 0;
        // total time of effect
        while (t < 10f)
        {
            t += Time.deltaTime;
            yield return null;
        }
        blinking = false;
    }

    IEnumerator BlinkingText()
    {
        // blinking effect
        while (blinking)
        {
            yield return new WaitForSeconds(0.5f);
            AbilityNotificationImage.color = new Color(1, 1, 1, 0);
            yield return new WaitForSeconds(0.5f);
            AbilityNotificationImage.color = new Color(1, 1, 1, 1);
        }

        // make sure to make the notification hidden again
        AbilityNotificationImage.color = new Color(1, 1, 1, 0);
    }

    private void Stun()
    {
        // play audio
        _Audio.PlayAudio(_Audio.GetFlashBangAudio());
        // StunTimer also sets isStunned again every frame, so it stays true for the whole duration
        // even if something else clears it.
        StartCoroutine(StunTimer());
        Agentscript.isStunned = true;
    }

    private void NightVision()
    {
        // play audio
        _Audio.PlayAudio(_Audio.GetNightVisionAudio());

        StartCoroutine(NightVisionTimer());
    }

    IEnumerator SpeedTimer(Movement m)
    {
        float timer = 0;
        // revert to original movement speed
        while (timer <= timeSpeed) { timer += Time.deltaTime; yield return null; }
        // The captured Movement reference makes sure the same component that was doubled gets
        // halved.
        m.movementspeed *= 0.5f;
    }

    IEnumerator BlinkingGhost()
    {
        // Alternates between white and the ghost tint every 0.15 seconds. The flag is checked only
        // after each full pair, and the last assignment leaves the player white.
        while (GhostIsBlinking)
        {
            yield return new WaitForSeconds(0.15f);
            Player.color = new Color(1, 1, 1, 1);
            yield return new WaitForSeconds(0.15f);
            Player.color = new Color(0.0f, 1, 1, 0.5f);
        }
        Player.color = new Color(1, 1, 1, 1);

        GhostIsBlinking = false;
    }

    IEnumerator BlinkingRampage()
    {
        // Toggles the rampage sprite every 0.15 seconds and leaves it hidden once the flag clears.
        while (RampageIsBlinking)
        {
            yield return new WaitForSeconds(0.15f);
            RampageSprite.SetActive(false);
            yield return new WaitForSeconds(0.15f);
            RampageSprite.SetActive(true);
        }
        RampageSprite.SetActive(false);
        RampageIsBlinking = false;
    }

    IEnumerator GhostTimer()
    {
        // Counts down in scaled time and starts blinking once under 1.5 seconds remain. For
        // example, 5 seconds gives 3.5 seconds solid and then about 1.5 seconds blinking.
        float timer = timeGhosted;

        while (timer > 0)
        {
            // start blink
            if (timer < 1.5f && !GhostIsBlinking)
            {
                GhostIsBlinking = true;
                StartCoroutine(BlinkingGhost());
            }
            timer -= Time.deltaTime;
            yield return null;
        }

        // make sure to stop the blink
        GhostIsBlinking = false;
        timer = 0;

        // Restores the layer pairs that Ghost disabled and removes the tint.
        Physics.IgnoreLayerCollision(10, 14, false);
        Physics.IgnoreLayerCollision(11, 14, false);

        Player.color = new Color(1, 1, 1, 1);
    }

    IEnumerator RageModeTimer()
    {
        // Uses the same countdown and blink rule as GhostTimer, applied to the rampage sprite.
        float timer = timeRageMode;

        while (timer > 0)
        {
            // start blink
            if (timer < 1.5f && !RampageIsBlinking)
            {
                RampageIsBlinking = true;
                StartCoroutine(BlinkingRampage());
            }

            timer -= Time.deltaTime;
            yield return null;
        }

        // make sure to stop the blink
        RampageIsBlinking = false;
        timer = 0;

        // Clears the static rage flag that RageMode set.
        Agentscript.isRageMode = false;
        RampageSprite.SetActive(false);
    }

    IEnumerator NightVisionTimer()
    {
        // Animator triggers on the mask turn the vision effect on and, after timeFullVision
        // seconds, off again.
        MaskAnim.SetTrigger("NightVision");

        float timer = timeFullVision;
        while (timer > 0) { timer -= Time.deltaTime; yield return null; }

        timer = 0;

        MaskAnim.SetTrigger("NightVisionOff");
    }

    IEnumerator StunTimer()
    {
        MaskAnim.SetTrigger("Flash");
        float timer = timeStunned;
        // Sets the stun flag again on every frame of the countdown.
        while (timer > 0) { timer -= Time.deltaTime; Agentscript.isStunned = true; yield return null; }

        Agentscript.isStunned = false;
        timer = 0;
    }

    /// <summary>
    /// Disables the button and shows the remaining whole seconds on its child Text; 33.5 seconds
    /// first shows 34. Once the timer drops below zero, the text is cleared and the button is
    /// re-enabled.
    /// </summary>
    IEnumerator Cooldown(Button cooldown, float cooldownTime)
    {
        cooldown.interactable = false;
        Text text = cooldown.GetComponentInChildren<Text>();

        float timer = cooldownTime;

        while (timer >= 0)
        {
            timer -= Time.deltaTime;
            text.text = Mathf.RoundToInt(timer).ToString();
            yield return null;
        }

        text.text = string.Empty;
        cooldown.interactable = true;
    }
}
