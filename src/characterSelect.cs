/*
 * Stores the chosen cat in the PlayerPrefs key "cat": 0 for Lando, 1 for Sansa.
 */
using UnityEngine;
using UnityEngine.UI;

public class characterSelect : MonoBehaviour {
	public enum cat {Lando, Sansa};

	public void landoSelected () {
		PlayerPrefs.SetInt ("cat", (int) cat.Lando); 
	}
	public void sansaSelected () {
		PlayerPrefs.SetInt ("cat", (int) cat.Sansa);
	}
}
