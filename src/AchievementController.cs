/*
 * Grants timed survival achievements during a run. Start builds ten thresholds, then one coroutine
 * waits for GameManager to mark the run alive and polls its timer. Each newly passed threshold is
 * marked done and its reward and time are written to the panel texts. Two coroutines then pay the
 * coins through GameManager.AddCoin and show the panel, while an animator trigger fires.
 * GameManager must sit on the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class AchievementController : MonoBehaviour
{
    GameManager _GM;
    public Text AchievementText;
    public Text AchievementInfo;
    public GameObject AchievementPanel;
    public Animator anim;

    [System.Serializable]
    public class TextAchievements
    {
        public float time;
        public bool isDone;
        public int coinreward;
    }

    [SerializeField] public TextAchievements[] txtA = new TextAchievements[10];

    public List<TextAchievements> txtAList = new List<TextAchievements>();

    public float TimeToShowAchievement = 2f;

    /// <summary>
    /// Hides the panel before the first frame; GetComponent means GameManager has to be on this
    /// same GameObject.
    /// </summary>
    private void Awake()
    {
        AchievementPanel.SetActive(false);
        _GM = GetComponent<GameManager>();
    }

    private void Start()
    {
        // Thresholds rise by 30 s and rewards by 5 coins, so i = 0 gives 30 s for 5 coins and i =
        // 9 gives 300 s for 50 coins; the list stays sorted by time, which the break in each scan
        // relies on.
        for(int i = 0; i < 10; i++)
        {
            TextAchievements txtAchievement = new TextAchievements();
            txtAchievement.time = 30 * (i + 1);
            txtAchievement.isDone = false;
            txtAchievement.coinreward = 5 * (i + 1);
            txtAList.Add(txtAchievement);
            
        }
        StartCoroutine(TimeAchievements());


    }
  
    /// <summary>
    /// Pays one coin every 0.1 s, so a 50-coin reward takes five seconds to arrive.
    /// </summary>
    IEnumerator GiveReward(TextAchievements achievement)
    {
        int reward = achievement.coinreward;
        for (int i = 0; i < reward; i++)
        {
            _GM.AddCoin();
            yield return new WaitForSeconds(.1f);
        }

        yield return null;
    }

    IEnumerator ShowAchievement()
    {
        AchievementPanel.SetActive(true);
        yield return new WaitForSeconds(TimeToShowAchievement);
        AchievementPanel.SetActive(false);
    }

    IEnumerator TimeAchievements()
    {
        float timer = 0;
        // Waits frame by frame until GameManager marks the run alive.
        while(_GM.isAlive == false)
        {
            yield return null;
        }
        while (_GM.isAlive == true)
        { 
            timer = _GM.timer;

            foreach (TextAchievements achievement in txtAList)
            {
                if (achievement.isDone == true)
                {
                    continue;
                }
                if (timer >= achievement.time)
                {
                    achievement.isDone = true;

                    AchievementText.text = "+" + achievement.coinreward.ToString();

                    // The '\n' char splits the text over two lines, for example SURVIVED above 30
                    // SECONDS.
                    AchievementInfo.text = "SURVIVED" + '\n' + achievement.time.ToString() + " SECONDS";

                    StartCoroutine(GiveReward(achievement));
                    StartCoroutine(ShowAchievement());
                    anim.SetTrigger("gotAchievement");
                    continue;
                }

                // Because the list is ascending, the first threshold not yet reached means no
                // later one is either, so the scan stops; done entries are skipped, so each reward
                // is paid once.
                break;
            }
            // Checks once per second, so an achievement can trigger up to a second after its time
            // is reached.
            yield return new WaitForSeconds(1);
        }
        // One last pass after death catches a threshold crossed since the last check; dying at
        // 60.4 s with the last check at 59.5 s still awards the 60 s achievement.
        timer = _GM.timer;

        foreach (TextAchievements achievement in txtAList)
        {
            if (achievement.isDone == true)
            {
                continue;
            }
            if (timer >= achievement.time)
            {
                achievement.isDone = true;

                AchievementText.text = "+" + achievement.coinreward.ToString();

                AchievementInfo.text = "SURVIVED" + '\n' + achievement.time.ToString() + " SECONDS";

                StartCoroutine(GiveReward(achievement));
                StartCoroutine(ShowAchievement());
                anim.SetTrigger("gotAchievement");
                continue;
            }

            break;

        }
    }
}
