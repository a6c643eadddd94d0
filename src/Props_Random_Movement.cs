/*
 * Wanders an object around its parent's area. Every few random seconds it picks a new target
 * point, speed and turn damping, then each LateUpdate turns toward the target and moves forward
 * along its own facing. When a LensFlare is present, each retarget also picks a new color and
 * brightness, and the flare eases toward them over the same interval. Objects not marked isMain
 * switch their flare and listed renderers off when they stray outside the parent's scaled area,
 * and the main object uses a different window for its renderers. ResetThings ties these steps
 * together, and ResetSec also restarts the timer that LateUpdate compares against.
 */
using UnityEngine;

public class Props_Random_Movement : MonoBehaviour
{
	public int moveDistance = 1;
	public int moveFactor = 1;
	public int timerRange = 5;
	public int speedRange = 5;
	public int zeroFactor = 1;
	public int maxFactor = 1;
	public float dampingRange = 5.0f;
	public float brightness = 0.5f;
	Color newColor = Color.clear;
	/// <summary>
	/// lensColor1 is the color the flare fades from and lensColor2 the one it fades to; newColor
	/// only holds ResetColor's latest pick.
	/// </summary>
	public Color lensColor1 = Color.clear;
	public Color lensColor2 = Color.clear;
	
	Quaternion rotation;
	Vector3 target;
	public bool isShortMove;
	
	// Timer
	int sec;
	float deltaTime;
	/// <summary>
	/// Seconds since the last retarget; ResetSec zeroes it, and it drives both the retarget check
	/// and the color fade.
	/// </summary>
	float timer = 0.0f;
	
	// Movement
	int speed = 2;
	/// <summary>
	/// speed is in units per second along the object's forward axis; damping scales how fast the
	/// Slerp turns toward the target.
	/// </summary>
	float damping = 1f;
	public bool isStopper;

	public Transform myTransform;
	public Transform myParent;
	public LensFlare myLensFlare;
	
	// Mesh On/Off
	public bool isMesh;
	public Renderer myMesh1;
	public Renderer myMesh2;
	public Renderer myMesh3;
	public Renderer myMesh4;
	public ParticleSystem myParticles;
	public bool isMain;

	/// <summary>
	/// Scratch values shared by ResetColor and ResetSpeed; both overwrite roll.
	/// </summary>
	int 
		roll,
		max,
		keptRoll;
	bool 
		isRollKept;

	void Start () 
	{
		// Spawn Point
		if(myTransform == null)
			myTransform = 
				transform;
		// With none assigned it takes the transform's parent, whose localScale then sets the
		// wander and visibility bounds.
		if(myParent == null)
			myParent = 
				myTransform.parent.transform;
		
		// Mode是否設定為LensFlare
		if(myLensFlare == null)
			myLensFlare = 
				GetComponent<LensFlare>();
		
		// Color 第一步
		lensColor2 = 
			ResetColor();
		// lensColor2 is filled first so the first ResetThings pass has a color to copy into
		// lensColor1.
		ResetThings();
	}

	void ResetThings()
	{
		// Color 設定
		if(myLensFlare != null)
		{
			// Moves the old end color to the start so each fade begins where the last one ended.
			lensColor1 = lensColor2;
			lensColor2 = ResetColor();
			brightness = ResetBrightness();
		}
		
		// 再設定一次目標
		target = ResetTarget();
		
		// 回復計時器
		sec = ResetSec();
		
		// 再設定速度
		speed = ResetSpeed();
		
		// 再設定速度增減
		damping = ResetDamping();
	}

	/// <summary>
	/// Each frame retargets once the interval has passed, then steers and moves, then updates flare
	/// and visibility from the new position. Movement is forward along the current facing while
	/// Slerp turns, so the path curves toward the target.
	/// </summary>
	void LateUpdate ()
	{
		deltaTime = Time.deltaTime;
		timer += deltaTime;
		
		// 時間到 重新選定新目標點
		if(timer > sec)
			ResetThings();
		
		// 目標未到達
		if(target != myTransform.position)
		{
			// 設定角度
			rotation =
				Quaternion.LookRotation(target - myTransform.position);

			// 開始移動
			myTransform.Translate(Vector3.forward * 
				speed * 
				deltaTime);

			// 物理角度設定
			myTransform.rotation = 
				Quaternion.Slerp(myTransform.rotation, 
				rotation, 
				damping * deltaTime);
		}
		
		// 亮度規定
		if(myLensFlare != null)
		{
			// 如果跟最新亮度不同
			if(myLensFlare.brightness != brightness)
			{
				// Closes the gap by a deltaTime share of itself each frame: at 60 fps a gap of 0.6
				// shrinks by 0.01, so brightness eases toward the target.
				myLensFlare.brightness += 
					(brightness - myLensFlare.brightness) * 
					deltaTime;
				// Fades by the elapsed share of the interval: with sec 4 and timer 2 the color is
				// halfway from lensColor1 to lensColor2. The fade only advances while brightness
				// still differs.
				myLensFlare.color = 
					Color.Lerp(lensColor1, lensColor2, timer / sec);
			}
			
			// 如果不是最主要 自動判斷視野到底為所在區域
			if(!isMain)
			{
				// 如果太左邊
				if(myTransform.position.x <= -5)
					myLensFlare.enabled = false;
			
				// 如果太右邊
				else if(myTransform.position.x >= myParent.localScale.x + 5)
					myLensFlare.enabled = false;
			
				// 如果太下邊
				else if(myTransform.position.z <= -5)
					myLensFlare.enabled = false;
		
				// 如果太上邊
				else if(myTransform.position.z >= myParent.localScale.z + 5)
					myLensFlare.enabled = false;	
			
				// 其他 讓眼睛能看到範圍
				else
					myLensFlare.enabled = true;	
			}
		}
		
		// 材質開關設定
		if(isMesh)
		{
			// 如果不是最主要 自動判斷視野到底為所在區域
			if(!isMain)
			{
				// Same padded window as the flare check: hidden below -5 or beyond the parent's
				// scale plus 5 on x or z. The main object instead uses -scale/3 to scale/2.
				if(myTransform.position.x <= -5)
					MeshRender(false);
			
				// 如果太右邊
				else if(myTransform.position.x >= myParent.localScale.x + 5)
					MeshRender(false);
			
				// 如果太下邊
				else if(myTransform.position.z <= -5)
					MeshRender(false);
		
				// 如果太上邊
				else if(myTransform.position.z >= myParent.localScale.z + 5)
					MeshRender(false);	
			
				// 其他 讓眼睛能看到範圍
				else
					MeshRender(true);
			}
			
			// 當為最大級時 重新定義區域
			else
			{
				// 如果太左邊
				if(myTransform.position.x <= -myParent.localScale.x/3)
					MeshRender(false);
			
				// 如果太右邊
				else if(myTransform.position.x >= myParent.localScale.x/2)
					MeshRender(false);
			
				// 如果太上邊
				else if(myTransform.position.z <= -myParent.localScale.z/3)
					MeshRender(false);
		
				// 如果太下邊
				else if(myTransform.position.z >= myParent.localScale.z/2)
					MeshRender(false);	
			
				// 其他 讓眼睛能看到範圍
				else
					MeshRender(true);
			}
		}
	}
	
	/// <summary>
	/// Applies one visibility flag to every assigned renderer and the particle system, skipping
	/// empty slots.
	/// </summary>
	void MeshRender(bool isVisible)
	{
		// 1號材質
		if(myMesh1 != null)
			myMesh1.renderer.enabled = isVisible;
		
		// 2號材質
		if(myMesh2 != null)
			myMesh2.renderer.enabled = isVisible;
		
		// 3號材質
		if(myMesh3 != null)
			myMesh3.renderer.enabled = isVisible;
		
		// 4號材質
		if(myMesh4 != null)
			myMesh4.renderer.enabled = isVisible;
		
		// 粒子
		if(myParticles != null)
			myParticles.renderer.enabled = isVisible;
	}
	
	/// <summary>
	/// Returns one of five preset colors with equal chance, and overwrites the shared roll field
	/// along the way.
	/// </summary>
	Color ResetColor()
	{
		// Integer Random.Range excludes its upper bound, so roll is 0 to 4 and the default branch
		// is never reached.
		roll = Random.Range(0, 5);
		
		switch(roll)
		{
			case 0:
				newColor = Color.blue;
			break;
			
			case 1:
				newColor = Color.green;
			break;
			
			case 2:
				newColor = Color.red; 	
			break;
				
			case 3:
				newColor = Color.white;	
			break;

			case 4:
				newColor = Color.yellow;	
			break;
			
			default:
				newColor = lensColor2;	
			break;
		}
		
		return newColor;
	}
	
	float ResetBrightness()
	{
		// Random.value lies in 0 to 1, so flare brightness targets stay in that range.
		return Random.value;
	}

	/// <summary>
	/// With isShortMove, a 1 in moveFactor+1 chance picks a point within moveDistance of the
	/// current position; moveFactor 1 rolls 0 or 1 and goes short on 1, half the time. Otherwise
	/// non-main objects aim anywhere over the parent's scale padded by 12 on x and z, and the main
	/// object within half its scale either side of the origin.
	/// </summary>
	Vector3 ResetTarget()
	{
		// 是否隨機目標點
		if(isShortMove)		
		{
			// Clamped so the short-move chance is at most one in two; with 0 the roll would always
			// be 0 and always match.
			if(moveFactor < 1)
				moveFactor = 1;
			
			// 是否隨機選定目標點
			if(Random.Range(0, moveFactor + 1) == moveFactor)
			{
				// Height is drawn from 1 upward rather than around the current height.
				return new Vector3(Random.Range(myTransform.position.x - moveDistance, myTransform.position.x + moveDistance),
					Random.Range(1, myTransform.position.y + moveDistance),
					Random.Range(myTransform.position.z - moveDistance, myTransform.position.z + moveDistance));
			}
		}
		
		// 如果不是最主要 自動判斷視野到底為所在區域
		if(!isMain)
			return new Vector3(Random.Range(-12, myParent.localScale.x + 12), 
				Random.Range(1, myParent.localScale.y + 6), 
				Random.Range(-12, myParent.localScale.z + 12));
		
		// 如果是最主要的
		else
		return new Vector3(Random.Range(-myParent.localScale.x/2, myParent.localScale.x/2), 
			Random.Range(0.125f, myParent.localScale.y + 3), 
			Random.Range(-myParent.localScale.z/2, myParent.localScale.z/2));
	}

	/// <summary>
	/// Integer Random.Range excludes the top, so timerRange 5 gives 1 to 4 seconds. Zeroing timer
	/// here is what restarts the interval.
	/// </summary>
	int ResetSec()
	{
		timer = 0.0f;
		
		return Random.Range(1, timerRange);
	}
	
	/// <summary>
	/// Rolls a speed, and when zeroFactor or maxFactor exceeds 1 runs extra passes that can reroll,
	/// giving 0 and speedRange more chances to be drawn. Defaults of 1 and 1 run one pass and
	/// return the first roll. With isStopper, zeroFactor 2 and maxFactor 1, a first roll of 3
	/// rerolls on pass 0; a 0 is kept on pass 1, while a 4 is returned on pass 1.
	/// </summary>
	int ResetSpeed()
	{
		// 是否定於0到5
		if(isStopper)
			roll = Random.Range(0, speedRange + 1);
		
		// 是否定於1到5
		else
			roll = Random.Range(1, speedRange + 1);	
		
		max = 1;
		
		// keptRoll starts as the first roll, and isRollKept false lets the first reroll replace
		// it.
		keptRoll = roll;
		isRollKept = false;
		
		// 若不爲0
		if(zeroFactor >= maxFactor)
			max = zeroFactor;
		
		// 若不爲5
		else
			max = maxFactor;
		
		// 進行激烈隨機數
		for(int i = 0; i < max; i++)
		{
			// 只有0
			if(i < zeroFactor && roll == 0)
			{
				// Because roll stays 0, later passes still below zeroFactor keep it too.
				keptRoll = 0;
				isRollKept = true;
			}
			
			// 只有5
			else if(i < maxFactor && roll == speedRange)
			{
				keptRoll =  speedRange;
				isRollKept = true;
			}
			
			// 以上兩種可能性機率都沒有
			else if(i == max - 1)
			{
				// On the last pass, with no extreme value held, the first non-extreme roll stored
				// in keptRoll is returned.
				roll = keptRoll;
			}
			
			// 兩種之外的數字
			else
			{
				// 是否定於0到5
				if(isStopper)
					roll = Random.Range(0, speedRange + 1);
				
				// 是否定於1到5
				else
					roll = Random.Range(1, speedRange + 1);	
				
				// 若暫存空白時 使用現在數數字
				if(!isRollKept)
				{
					keptRoll = roll;
					isRollKept = true;
				}
			}		
		}
		
		return roll;
	}

	/// <summary>
	/// Float Random.Range includes both ends, so damping runs from 1 to dampingRange; higher values
	/// turn faster.
	/// </summary>
	float ResetDamping()
	{
		return Random.Range(1, dampingRange);
	}	
}
