/*
 * Declares a component whose Start is empty, so attaching it has no effect.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;

public class googlePlayGames : MonoBehaviour {
    
	void Start () {
    }
}
