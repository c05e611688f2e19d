/*
 * Runs the market scene. It loads save data in Awake, starts a random unlocked level and refreshes
 * the coin and key counters every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MarketPlace : MonoBehaviour
{
    public Text coinAmount;
    public Text keyAmount;
    private SaveDataController _SC;

    void Awake()
    {
        _SC = GetComponent<SaveDataController>();
        _SC.Load();
    }

    public void StartGame()
    {
        // The int Random.Range excludes its upper bound, so with LevelsUnlocked at 2 this loads
        // build index 0, 1 or 2.
        SceneManager.LoadScene(Random.Range(0, _SC.MySaveDataInUnity.LevelsUnlocked + 1));
    }

    // developer only
    public void AddCoin()
    {
        _SC.MySaveDataInUnity.currentCoins = 99999;
        _SC.Save();
    }
    
    // developer only
    public void AddKey()
    {
        _SC.MySaveDataInUnity.currentKeys = 99999;
        _SC.Save();
    }

    // update coin and key amount only at market scene
    private void LateUpdate()
    {
        coinAmount.text = "x" + _SC.MySaveDataInUnity.currentCoins.ToString();
        keyAmount.text = _SC.MySaveDataInUnity.currentKeys.ToString() + "x";
    }
}
