/*
 * Polls the "GetReward" flag every frame. When it is set, clears it, adds one life, saves the
 * total to "lives" and calls GamePlayDesign's reward.
 */
using UnityEngine;
public class rewardedvideo : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{	}
	// Update is called once per frame
	void Update ()
    {
        if (PlayerPrefs.GetString("GetReward").Equals("true"))
        {
            PlayerPrefs.SetString("GetReward", "false");
            PlayerPrefs.Save();
            MainMenu.Currentlives++;
            PlayerPrefs.SetInt("lives", MainMenu.Currentlives);
            PlayerPrefs.Save();
            GamePlayDesign.Instance.reward();
        }
    }

    public void rewardedVideoFtn()
    {
        AdsManager.Instance.ShowUnityRewardAndAppLovinReward();
    }
}
