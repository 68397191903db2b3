// Stand-in for the ad service, which is not rebuilt: the object tagged ads_obj takes distribute_ads and shows no ad.
using UnityEngine;

public class ads : MonoBehaviour {

	public void distribute_ads(){
		player_loop.say("ad shown");
	}
}
