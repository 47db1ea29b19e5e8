/*
 * Shows one of three sprites on a UI Image for a powerup slot: Start picks none or disabled,
 * gainPowerup makes it available and enabled, and later state changes apply only once available.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Timers;

public class spriteSwapPowerups : MonoBehaviour {

	public Sprite noPowerupImage;
	public Sprite disabledPowerup;
	public Sprite enabledPowerup;
	private Image spriteHolder;
	public bool isPowerupAvailable;
	
	void Start () {
		spriteHolder = GetComponent<Image>();
		if(isPowerupAvailable){
			setState(PowerupState.disabled);
		}else{
			setState(PowerupState.none);
		}
	}
	public void gainPowerup(){
		isPowerupAvailable = true;
		setState(PowerupState.enabled);
	}
	/// <summary>
	/// Does nothing until isPowerupAvailable is true.
	/// </summary>
	public void changePowerState(PowerupState state){
		
		if(isPowerupAvailable){
			setState (state);
		}
	}
	
	/// <summary>
	/// spriteHolder is set in Start, so this needs Start to have run first.
	/// </summary>
	private void setState(PowerupState  newState){
		switch(newState){
		case PowerupState.none:
			spriteHolder.sprite = noPowerupImage;
			break;
		case PowerupState.disabled:
			spriteHolder.sprite = disabledPowerup;
			break;
		case PowerupState.enabled:
			spriteHolder.sprite = enabledPowerup;
			break;
		}
	}
	
	public enum PowerupState{none, disabled, enabled};
}
