/*
 * Shows the no-video message on request, and on an ad reward adds rewardCoins, 100 by default, to
 * UserPrefs.totalCoins.
 */
using UnityEngine;

public class RewardController : MonoBehaviour
{
    public GameObject noVideoMessage;
    public int rewardCoins = 100;

    public void showNoVideo()
    {
        noVideoMessage.SetActive(true);
    }

    public void adReward()
    {
        UserPrefs.totalCoins += rewardCoins;
    }
}
