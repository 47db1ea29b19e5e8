/*
 * Enables the level 2 and 3 buttons only when their unlock keys exist in PlayerPrefs. The stored
 * values are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class mainScreenButtonActions : MonoBehaviour
{
	public Button level2Btn; 
	public Button level3Btn; 

	// Use this for initialization
	void Start () {
		level2Btn.interactable = PlayerPrefs.HasKey ("Level2Unlocked");
		level3Btn.interactable = PlayerPrefs.HasKey ("Level3Unlocked");
	}
}
