/*
 * Serializable record of numeric settings, such as a coin maximum, an ad time and three prices,
 * with no logic.
 */
using UnityEngine;
[System.Serializable]
public class ServerConfig
{
    public int MAX_COIN;
    public float time_Ads;
    public float price_skipLevel;
    public float price_Unlimit;
    public float price_RemoveAds;
    public int number_checkpointVideo;
    public int minLevelRate;
    public int frequence_ShowRate;
    public int addCountSkip;
    public int minShowSkip;
}
