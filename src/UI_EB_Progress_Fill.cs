/*
 * Shows how many of one weapon are still available, as a fill bar and a number. Start chooses a
 * pair of static plant and explode events by weaponType and hooks one handler to both of them.
 * Each handler reads the max and planted counts from a MyDataStorage.MySingleton instance created
 * in Start, sets the bar's maximum, and calls OutputValue. OnDestroy unhooks the same handlers.
 */
using UnityEngine;

public class UI_EB_Progress_Fill : MonoBehaviour
{
	private MyDataStorage.MySingleton mySingleton;
	public UIFillProgressBar uiFPB;
	public UILabel uiLabel;
	/// <summary>
	/// With the default none, Start subscribes nothing, so the bar is never updated.
	/// </summary>
	public WeaponType weaponType = WeaponType.none;
	
	private float weaponMax,weaponCount;
	
	// Use this for initialization
	void Start ()
	{
		switch(weaponType)
		{
		case WeaponType.flyHead:
			MyDataStorage.MySingleton.OnPlantBomb+= OnFlyHead;
			MyDataStorage.MySingleton.OnExplodeBomb+= OnFlyHead;
			break;
		case WeaponType.bugLeg:
			MyDataStorage.MySingleton.OnPlantTrap+= OnBugLeg;
			MyDataStorage.MySingleton.OnExplodeTrap+= OnBugLeg;
			break;
		case WeaponType.spinneret:
			MyDataStorage.MySingleton.OnPlantSpin+= OnSpinneret;
			MyDataStorage.MySingleton.OnExplodeSpin+= OnSpinneret;
			break;
		default:
			break;
		}
		
		mySingleton = new MyDataStorage.MySingleton();
		if(uiFPB == null) uiFPB = GetComponent<UIFillProgressBar>();
	}
	
	void OnFlyHead()
	{
		if(uiFPB != null)
		{
			// Fly heads use the raw max for both the bar and the count, unlike the trap and
			// spinneret handlers.
			uiFPB.valueMax = mySingleton.FlyBombMax;
			weaponMax = mySingleton.FlyBombMax;
			weaponCount = mySingleton.FlyHeadPlanted;
			
			OutputValue();
		}
	}
	
	void OnBugLeg()
	{
		if(uiFPB != null)
		{
			// The bar max is the max minus one only when the max is above 2, otherwise 1: a max of
			// 4 gives 3, and a max of 2 gives 1.
			if(mySingleton.TrapBugLegMax > 2) uiFPB.valueMax = mySingleton.TrapBugLegMax-1;
			else uiFPB.valueMax = 1;
			// weaponMax keeps the raw max minus one, so with a max of 1 it is 0 and OutputValue
			// shows an empty bar.
			weaponMax = mySingleton.TrapBugLegMax-1;
			weaponCount = mySingleton.BugLegPlanted;
			
			OutputValue();
		}
	}
	
	void OnSpinneret()
	{
		if(uiFPB != null)
		{
			if(mySingleton.SpinneretMax > 2) uiFPB.valueMax = mySingleton.SpinneretMax-1;
			else uiFPB.valueMax = 1;
			weaponMax = mySingleton.SpinneretMax-1;
			weaponCount = mySingleton.SpinneretPlanted;
			
			OutputValue();
		}
	}
	
	void OutputValue()
	{
		// Fill is the share still unplanted: a max of 3 with 1 planted gives 1 - 1/3, about 0.67.
		// A max of 0 or below gives 0 without dividing.
		uiFPB.ValueF = weaponMax > 0 ? 1f-weaponCount/weaponMax : 0f;
		uiLabel.text = (weaponMax-weaponCount).ToString();
		// The label is green while any remain and red at exactly zero.
		if(weaponMax-weaponCount != 0f) uiLabel.color = Color.green;
		else  uiLabel.color = Color.red;
	}
	
	void OnDestroy()
	{
		// This must mirror the switch in Start, or the static events keep references to this
		// destroyed component.
		switch(weaponType)
		{
		case WeaponType.flyHead:
			MyDataStorage.MySingleton.OnPlantBomb-= OnFlyHead;
			MyDataStorage.MySingleton.OnExplodeBomb-= OnFlyHead;
			break;
		case WeaponType.bugLeg:
			MyDataStorage.MySingleton.OnPlantTrap-= OnBugLeg;
			MyDataStorage.MySingleton.OnExplodeTrap-= OnBugLeg;
			break;
		case WeaponType.spinneret:
			MyDataStorage.MySingleton.OnPlantSpin-= OnSpinneret;
			MyDataStorage.MySingleton.OnExplodeSpin-= OnSpinneret;
			break;
		default:
			break;
		}
	}
}
