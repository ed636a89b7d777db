/*
 * Loads the scene at build index 0 whenever the attached Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ReloadScene: MonoBehaviour
{
	void Awake()
	{
		GetComponent<Button> ().onClick.AddListener (OnClicked);
	}

	void OnClicked()
	{
		SceneManager.LoadScene(0);
	}
}
