using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the named scene after the wait, while a fade runs.
/// </summary>
public class LoadScene : MonoBehaviour {

	private string sceneName;

	public void SetUp (float wait, string scene) {
		sceneName = scene;
		Invoke("Load", wait);
	}

	private void Load () {
		SceneManager.LoadScene(sceneName);
	}
}
