/*
 * Gives the level's shared sound effects one entry point: Level fills all six clips with the same
 * blank clip, and each Play method plays its clip once.
 */
using UnityEngine;

/// <summary>
/// The shared sound effects, each played once on this object's AudioSource.
/// </summary>
public class SFXGlobal : MonoBehaviour {

	public AudioClip fart;
	public AudioClip whip;
	public AudioClip cameraFlash;
	public AudioClip clang;
	public AudioClip impact;
	public AudioClip smack;

	private AudioSource source;

	/// <summary>
	/// Each Play method needs an AudioSource on this object; Level adds one before adding
	/// SFXGlobal.
	/// </summary>
	private void Awake () {
		source = GetComponent<AudioSource>();
	}

	public void PlayFart () {
		source.PlayOneShot(fart);
	}

	public void PlayWhip () {
		source.PlayOneShot(whip);
	}

	public void PlayCamera () {
		source.PlayOneShot(cameraFlash);
	}

	public void PlayClang () {
		source.PlayOneShot(clang);
	}

	public void PlayImpact () {
		source.PlayOneShot(impact);
	}

	public void PlaySmack () {
		source.PlayOneShot(smack);
	}
}
