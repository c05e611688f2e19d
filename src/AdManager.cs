/*
 * Shows a rewarded video ad that doubles the run's coins. ShowAd starts a coroutine that greys out
 * and disables the button and waits until the ad service is ready. It then shows the ad with
 * HandleAdResult as its callback. A finished ad starts GameManager.AdReward, and a failed or
 * skipped one re-enables the button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public Button WatchAdButton;
    GameManager _GM;

    void Start()
    {
        _GM = GetComponent<GameManager>();
    }

    public void ShowAd()
    {
        StartCoroutine(CheckIfAdIsReady());
    }

    IEnumerator CheckIfAdIsReady()
    {
        WatchAdButton.interactable = false;
        _GM.AdText.color = new Color(100 / 255f, 100 / 255f, 100 / 255f, 1f);

        // Polls every frame with no timeout, so the button stays disabled until an ad is ready.
        while (Advertisement.IsReady() == false)
        {
            _GM.AdText.text = "NOT READY";
            yield return null;
        }
        _GM.AdText.color = new Color(1f,1f,1f, 1f);
        _GM.AdText.text = "X2 COINS";
        var options = new ShowOptions { resultCallback = HandleAdResult };
        Advertisement.Show("rewardedVideo", options);

    }

    void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                _GM.AdText.color = new Color(1f, 1f, 1f, 1f);
                _GM.AdText.text = "X2 COINS";
                WatchAdButton.interactable = true;
                break;
            case ShowResult.Skipped:
                _GM.AdText.color = new Color(1f, 1f, 1f, 1f);
                _GM.AdText.text = "X2 COINS";
                WatchAdButton.interactable = true;
                break;
            case ShowResult.Finished:
                WatchAdButton.interactable = false;
                _GM.AdText.text = "REWARDED";
                _GM.AdText.color = new Color(100 / 255f, 100 / 255f, 100 / 255f, 1f);
                // The coroutine runs on this component, though its code belongs to GameManager.
                StartCoroutine(_GM.AdReward());
                break;
        }
    }

}
