/*
 * Button handlers for scene changes and an exit confirmation popup. Most handlers reset
 * Time.timeScale to 1 so a paused game resumes in the new scene. startGame saves the entered name
 * under "name" before loading Level1.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuButtons : MonoBehaviour {

	public Text input;

	public void startCharacterSelection () {
		Time.timeScale = 1;
		Application.LoadLevel("CharacterSelectionScreen");
	}

	public void startGame ()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetString ("name", input.text);
		Application.LoadLevel ("Level1");
	}

	public void startLevel2 ()
	{
		Time.timeScale = 1;
		Application.LoadLevel ("Level2");
	}

	public void startLevel3 ()
	{
		Time.timeScale = 1;
		Application.LoadLevel ("Level3");
	}
	
	public void restartLevel ()
	{
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void returnToMain ()
	{
		Application.LoadLevel ("SplashScreen");
	}

	public void confirmExit ()
	{
		// Nothing happens if no object is tagged "ExitPopup".
		GameObject panel = GameObject.FindGameObjectWithTag("ExitPopup");
		if(panel != null)
		{
			CanvasGroup canvasGroup = panel.GetComponentInChildren<CanvasGroup>();
			canvasGroup.alpha = 1f; //this makes everything visible
			canvasGroup.interactable = true; //this lets the user interact with it
			canvasGroup.blocksRaycasts = true; //this blocks the raycasts

		}
	}

	public void cancelExit ()
	{
		// Cancelling closes the popup by reloading the current scene, which also resets the
		// scene's state.
		restartLevel ();
	}

	public void ExitGame ()
	{
		Application.Quit ();
	}

}
