/*
 * Plays the shared impact sound when a Player-tagged object hits this object, at most once per
 * half second.
 */
using UnityEngine;

public class PlayImpact : MonoBehaviour 
{
	SFXGlobal sfx;
	float timeWait;
	float waitTime = 0.5f;

	void Start () 
	{
		sfx = FindObjectOfType<SFXGlobal>();
	}

	
	void Update () 
	{
		timeWait += Time.deltaTime;
	}

	void OnCollisionEnter (Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			if(timeWait > waitTime)
			{
				timeWait = 0;
				sfx.PlayImpact();
			}
		}
	}
}
