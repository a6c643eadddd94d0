/*
 * Runs one pooled summoning. On spawn it counts an enemy, shows a summon particle and a countdown
 * pointer, and rises from below ground through the MoveUp coroutine. If the countdown finishes,
 * SummonAnt spawns the ant of antType at ground level and returns the summoner to the pool. An
 * "explosion" trigger instead starts MoveDown, which stops the rise, removes the count and
 * pointer, and sinks back before despawning. Both coroutines share duration, counting it down
 * while rising and up while sinking, so the sink's length depends on how far the rise got.
 */
using UnityEngine;
using System.Collections;

public class Props_Summoner : MonoBehaviour 
{
	public AntType antType = AntType.none;
	
	// 蟲蟲所需時間
	/* Return to Leader 最後期限
	 * {army,12.5}{bigHead,10}{black,5}{bullet,12.5}{crazy,5}{fire,5}{ghost,10}
	 {honeyPot,7.5}{leafCutter,10}{lemon,7.5}{odor,7.5}{pharaoh,20}{slaveMaster,12.5}
	 */
	
	public float freezeDuration = 10f;
	public float height = 1f;
	public float speed = 0.5f;
	/// <summary>
	/// Cached transform; OnSpawned falls back to this object's own.
	/// </summary>
	public Transform myTransform;
	
	/// <summary>
	/// prefab is a lookup slot each spawning method clears and reuses; prefabclone is the spawned
	/// ant, prefabPart the looping summon particle until its looping is turned off, and hudTxt the
	/// countdown pointer.
	/// </summary>
	private Transform prefab;
	private Transform prefabclone;
	private Transform prefabPart;
	private Transform hudTxt;
	
	/// <summary>
	/// normPos is the resting position recorded at spawn and deepPos the sunken one at -height.
	/// </summary>
	private Vector3 normPos;
	private Vector3 deepPos;
	/// <summary>
	/// Remaining countdown in seconds during MoveUp; MoveDown counts the same value back up.
	/// </summary>
	private float duration;
	
	// Game Information;
	private MyDataStorage.MySingleton mySingleton;
	/// <summary>
	/// Time left at which the summon particle stops looping: its duration minus 1.
	/// </summary>
	private float durPart;
	
	// Bool for hinder double collision
	private bool isHit;
	
	// UI Camera
	private Camera uiCamera;
	
	// AI Locomotion
	private AI_Locomotion aiLocomotion;
	
	/// <summary>
	/// Per-spawn reset; collider and isHit are restored here because MoveDown disables and sets
	/// them during the previous use.
	/// </summary>
	void OnSpawned()
	{
		// 取得本身的紀錄
		if(myTransform == null)
			myTransform = transform;
		
		// 取得單例 並增加
		mySingleton = new MyDataStorage.MySingleton();
		// Counts this summoner as an enemy; in this class MoveDown takes it off again.
		mySingleton.EnemyCount++;
		
		// 開啓碰撞
		collider.enabled = true;
		
		// 歸位關卡
		isHit = false;
		
		// 召喚蟲子粒子效果
		SummonAntParticle();
		
		// 上升動作
		StartCoroutine("MoveUp");
	}
	
	/// <summary>
	/// Sinks the object to -height, then counts duration down from freezeDuration. After the first
	/// second each fixed step lerps speed times deltaTime of the remaining gap toward normPos;
	/// speed 0.5 and a 0.02 s step close 1% of it. Dropping below 0 summons the ant.
	/// </summary>
	IEnumerator MoveUp()
	{
		// 反向下降停止
		StopCoroutine("MoveDown");
		
		// 正常高度記錄
		normPos = myTransform.position;
		
		// 進地下高度紀錄
		myTransform.position = 
			new Vector3(myTransform.position.x, -height, myTransform.position.z);
		
		// 進地下高度紀錄
		deepPos = myTransform.position;
		
		// 出生時間
		duration = freezeDuration;
		
		// 快速冷卻小粒子
		float riseStart = duration - 1f;
		
		// 發生時間
		durPart = 0;
		
		// Without a summon particle durPart stays 0; a 5 second particle gives 4, so its looping
		// stops with 4 seconds left.
		if(prefabPart != null)
			durPart =
				prefabPart.particleSystem.duration - 1;
		
		while(duration >= 0)
		{
			// 快速冷卻小粒子
			if(duration < riseStart)
				myTransform.position = 
					Vector3.Lerp(myTransform.position, normPos,  speed * Time.deltaTime);
			
			// 減少冷卻時間
			duration -= Time.deltaTime;
		
			// 激發 這個好像可有可無
			yield return new WaitForFixedUpdate();
			
			// 延長繼續放置
			if(duration < durPart)
				ParticleUnLoop();
		}
		
		// 關閉循環 迴避重綁錯誤
		ParticleUnLoop();
		
		// 召喚蟲蟲
		SummonAnt();
	}
	
	/// <summary>
	/// Turns off looping on the particle and its "CFXM3 Stars" child so they finish on their own,
	/// then drops the reference so later calls do nothing.
	/// </summary>
	void ParticleUnLoop()
	{
		// 關閉循環 迴避重綁錯誤
		if(prefabPart != null)
		{
			prefabPart.particleSystem.loop = false;
			prefabPart.Find("CFXM3 Stars").particleSystem.loop = false;
			prefabPart = null;
		}
	}
	
	/// <summary>
	/// The second if is the body of the first; setting isHit before starting MoveDown keeps a
	/// repeat trigger from starting another.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		// 避免重複碰撞
		if(!isHit)
		
		// 碰到寶物
		if(other.tag == "explosion")
		{
			// 重複碰撞 Off
			isHit = true;
			
			// 下降動作終止
			StartCoroutine("MoveDown");
		}
	}
	
	/// <summary>
	/// Counts duration up from where MoveUp left it to freezeDuration + 1, sinking toward deepPos
	/// after the first second. Hit with 6 left and freezeDuration 10: sinking starts at 7, the loop
	/// ends past 11 about 5 seconds later, and looping stops once duration reaches 8.
	/// </summary>
	IEnumerator MoveDown()
	{
		// 正在上升終止
		StopCoroutine("MoveUp");
		
		// 關閉碰撞
		collider.enabled = false;
		
		// 蟲子總數 - 1
		mySingleton.EnemyCount--;
		
		// 關閉UI計時器 避免上面和下面各有一個
		if(hudTxt.gameObject.activeSelf)
			PoolManager.Pools["Objects"].Despawn(hudTxt);
		
		// 召喚者停留時間
		float sinkStart = duration + 1f;
		float durMax = freezeDuration + 1;
		
		// 增加冷卻時間
		while(duration <= durMax)
		{
			// 快速冷卻小粒子
			if(duration > sinkStart)
				myTransform.position = 
					Vector3.Lerp(myTransform.position, deepPos,  speed * Time.deltaTime);
			
			// 經過時間 加秒
			duration += Time.deltaTime;
			
			// 退回
			yield return new WaitForFixedUpdate();
			
			// 延長繼續放置 關閉
			if(Mathf.Abs(durMax - duration) <= 3)
				ParticleUnLoop();
		}
		
		// 關閉循環 迴避重綁錯誤
		ParticleUnLoop();
		
		// 刪除自己
		DestroyObject();
	}
	
	// 死亡
	public void DestroyObject()
	{
		// The activeSelf check skips the despawn for an inactive object; SummonAnt reaches this
		// twice, once through AntSpawnParticle.
		if(gameObject.activeSelf)
			PoolManager.Pools["Objects"].Despawn(myTransform);
	}
	
	/// <summary>
	/// Shows the "Ant Spawn" burst half a unit above the summoner, then despawns the summoner.
	/// </summary>
	public void AntSpawnParticle()
	{
		// 防止國家破
		prefab = null;
		
		// 召喚蟲蟲粒子效果 出生
		prefab = PoolManager.Pools["Particles"].prefabs["Ant Spawn"];

		if(prefab != null)
			PoolManager.Pools["Particles"].Spawn(prefab, 
				myTransform.position + new Vector3(0, 0.5f, 0), 
				myTransform.rotation);
		
		// 死亡
		DestroyObject();
	}
	
	/// <summary>
	/// Spawns the type's summon particle just above ground and a countdown pointer from the Objects
	/// pool. The pointer spawns at (-5,-5,-5), gets its target, both cameras, its pool parent and
	/// freezeDuration cut to whole seconds (7.5 becomes 7), and only then moves under the UI
	/// camera.
	/// </summary>
	public void SummonAntParticle()
	{
		// 防止國家破
		prefab = null;
		prefabPart = null;
		
		// 自動決定名稱
		PrefabNameAsParticle();
		
		//召喚蟲蟲粒子效果 出現中
		if(prefab != null)
			prefabPart = PoolManager.Pools["Particles"].Spawn(prefab, 
				myTransform.position + new Vector3(0, 0.05f, 0), 
				myTransform.rotation);
		
		// 逆向UI 工作倒數
		prefab = PoolManager.Pools["Objects"].prefabs["AntPointer"];
		
		// 逆向UI 工作倒數
		hudTxt = PoolManager.Pools["Objects"].Spawn(prefab, 
			new Vector3(-5, -5, -5), 
			prefab.rotation);
		
		// 尋找UI Camera位置
		if(uiCamera == null)
			uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
		
		// The pointer follows the particle's "AntPointer" child, or the summoner itself for a type
		// with no summon particle.
		UI_HudText_Link uiHUD = hudTxt.GetComponent<UI_HudText_Link>();
		
		// 尋找爆炸間隔 等於 4572.NGUI.cs
		uiHUD.GUICountDown(prefabPart != null ? prefabPart.Find("AntPointer") : myTransform,	Camera.main,	uiCamera,	(int)freezeDuration,	hudTxt.parent);
		//				爆炸間隔								 主Camera 										USR Camera 							召喚蟲蟲無敵時間		
		
		// 歸於UI CAMERA之下
		hudTxt.parent = uiCamera.transform;
	}
	
	/// <summary>
	/// AntSpawnParticle already despawns the summoner, but this method carries on: it spawns the
	/// ant at y 0 below the summoner and sends aiLocomotion through ReStartAnt. DontRequireReceiver
	/// means an ant without that method raises no error.
	/// </summary>
	public void SummonAnt()
	{
		// 死亡造成出生報錯
		AntSpawnParticle();
		
		// 防止國家破
		prefab =  null;
		prefabclone =  null;
		
		// 自動決定名稱 以蟲蟲來說
		PrefabNameAsAnt();
		
		
		// A type with no ant prefab spawns nothing, yet the summoner is still despawned.
		if(prefab != null)
		{
			// 召喚蟲蟲
			prefabclone = PoolManager.Pools["Ants"].Spawn(prefab, 
				new Vector3(myTransform.position.x, 0, myTransform.position.z), 
				myTransform.rotation);
			
			// 傳送AI Locomotion 資料給 蟲蟲
			prefabclone.SendMessage("ReStartAnt", aiLocomotion, SendMessageOptions.DontRequireReceiver);
		}
		
		// 刪除自己
		DestroyObject();
	}
	
	// 從Ground Cell GameObject Headcount System
	private void SetAILocomotion(AI_Locomotion locomotion)
	{
		// Stores the locomotion data that SummonAnt later hands to the spawned ant.
		aiLocomotion = locomotion;
	}
	
	// 不同像素檔 作冰凍長短
	private void DurationByType()
	{
		// none and any unlisted type fall to 5 seconds. Calling this overwrites duration, the
		// countdown the coroutines share.
		switch(antType)
		{
			case AntType.army:
				duration = 12.5f;
			break;
			
			case AntType.bigHead:
				duration = 10f;
			break;
			
			case AntType.black:
				duration = 5f;
			break;
			
			case AntType.bullet:
				duration = 12.5f;
			break;
			
			case AntType.crazy:
				duration = 5f;
			break;
			
			case AntType.fire:
				duration = 5f;
			break;
			
			case AntType.ghost:
				duration = 10f;
			break;
			
			case AntType.honeyPot:
				duration = 7.5f;
			break;
			
			case AntType.leafCutter:
				duration = 10f;
			break;
			
			case AntType.lemon:
				duration = 7.5f;
			break;
			
			case AntType.odor:
				duration = 7.5f;
			break;
			
			case AntType.pharaoh:
				duration = 20f;
			break;
			
			case AntType.slaveMaster:
				duration = 12.5f;
			break;
			
			default:
				duration = 5f;
			break;
		}
	}
	
	private void PrefabNameAsParticle()
	{
		// Types without a case, including none, leave prefab null, so no summon particle spawns
		// and prefabPart stays null.
		switch(antType)
		{
			case AntType.army:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Army"];
			break;
			
			case AntType.bigHead:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon BigHead"];
			break;
			
			case AntType.black:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Black"];
			break;
			
			case AntType.bullet:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Bullet"];
			break;
			
			case AntType.crazy:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Crazy"];
			break;
			
			case AntType.fire:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Fire"];
			break;
			
			case AntType.ghost:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Ghost"];
			break;
			
			case AntType.honeyPot:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Honey"];
			break;
			
			case AntType.leafCutter:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Leaf"];
			break;
			
			case AntType.lemon:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Lemon"];
			break;
			
			case AntType.odor:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Odor"];
			break;
			
			case AntType.pharaoh:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Pharaoh"];
			break;
			
			case AntType.slaveMaster:
				prefab = PoolManager.Pools["Particles"].prefabs["Summon Slave"];
			break;
			
			default:
			break;
		}	
	}
	
	/// <summary>
	/// none or any unlisted type leaves prefab null. A pharaoh also raises EnemyCap by 2 at each
	/// summon.
	/// </summary>
	private void PrefabNameAsAnt()
	{
		// 蟲子種類
		switch(antType)
		{
			case AntType.army:
				prefab = PoolManager.Pools["Ants"].prefabs["Army"];
			break;
			
			case AntType.bigHead:
				prefab = PoolManager.Pools["Ants"].prefabs["BigHead"];
			break;
			
			case AntType.black:
				prefab = PoolManager.Pools["Ants"].prefabs["Black"];
			break;
			
			case AntType.bullet:
				prefab = PoolManager.Pools["Ants"].prefabs["Bullet"];
			break;
			
			case AntType.crazy:
				prefab = PoolManager.Pools["Ants"].prefabs["Crazy"];
			break;
			
			case AntType.fire:
				prefab = PoolManager.Pools["Ants"].prefabs["Fire"];
			break;
			
			case AntType.ghost:
				prefab = PoolManager.Pools["Ants"].prefabs["Ghost"];
			break;
			
			case AntType.honeyPot:
				prefab = PoolManager.Pools["Ants"].prefabs["HoneyPot"];
			break;
			
			case AntType.leafCutter:
				prefab = PoolManager.Pools["Ants"].prefabs["LeafCutter"];
			break;
			
			case AntType.lemon:
				prefab = PoolManager.Pools["Ants"].prefabs["Lemon"];
			break;
			
			case AntType.odor:
				prefab = PoolManager.Pools["Ants"].prefabs["Odor"];
			break;
			
			case AntType.pharaoh:
				prefab = PoolManager.Pools["Ants"].prefabs["Pharaoh"];
			
				// 蟲蟲上限增加
				mySingleton.EnemyCap += 2;
			break;
			
			case AntType.slaveMaster:
				prefab = PoolManager.Pools["Ants"].prefabs["SlaveMaster"];
			break;
			
			default:
			break;
		}
	}
}
