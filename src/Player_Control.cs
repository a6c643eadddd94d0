/*
 * Drives the pooled player hero: when spawned it plays a timed intro and then runs an input loop,
 * and it handles pickups, planting, traps, death and the level-end dive. Most game state lives in
 * MySingleton. Its data and sweets events copy limits and totals into the public fields here, and
 * the plant methods write their counts back to it. MyControlUpdate is the single input loop. Trap,
 * death and level-end paths stop it, and only the trap path and a new spawn restart it.
 * OnDespawned resets the flags and unsubscribes the handlers that OnSpawned subscribed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyDataStorage;

[RequireComponent(typeof(CharacterController))]

public class Player_Control : MonoBehaviour {

	private CharacterController controller;
	public Transform myTransform, childTransform, blobShadow, animationGO;
	public Renderer heroMesh;
	public Material mySharedMat, myCocoonMat;
	public float speedController = 1.0f;
	private Transform prefabItem, prefabClone, prefabHud;
	private Vector3 plantPosition;
	public MySingleton mySingleton;
	public int bombCount, bugCount, spinneretCount;
	public bool isTakingDamage;
	public string currentAccount;
	public float bootsSpeed, trapDuration = 2f;
	public string animationIdle = "idle1", animationWalk = "walk1";
	/// <summary>
	/// These are cached copies of MySingleton values, refreshed by OnDataUpdate. trapBugLegMax and
	/// spinneretMax are stored one below the singleton's values.
	/// </summary>
	public int flyBombMax, flyBombRange, trapBugLegMax, spinneretMax, spinneretDuration, totalSweets, levelCurrent, levelAchieved;
	public bool isAnimShuffle;
	public UIFillProgressBar uiFPBar;
	public UILabel uiLabel;

	AnimationState walk1, walk2, walk3, plantBomb, plantBugLeg, plantSpinneret, drillOut;
	public bool isAnimSet;
	public Vector3 moveDirection, cellPosition;
	public int cellIndex;
	public float cellSize;
	public VCAnalogJoystickBase joy;
	public VCButtonBase btnFlyHead, btnBugLeg, btnSpinneret;
	public bool isFireworks, isOnAcid;
	private AudioSource myAudioSource;
	public List<AudioClip> audioFootSteps, audioEatSweets, audioEtceteras, audioItemTypes;
	
	public void UIFRBarFinder (UIFillProgressBar bar) {
		uiFPBar = bar;
	}
	/// <summary>
	/// Searches only direct children: first a child tagged "childProps" under the root, then a
	/// child tagged "animation" under that. Fields that are already assigned are kept.
	/// </summary>
	public void TransformFinder() {
		if (myTransform == null) {
			myTransform = transform;
		}
		if (childTransform == null)	{
			foreach (Transform child in myTransform) {
				if (child.tag == "childProps") {
					childTransform = child;
					break;
				}
			}
		}
		if (animationGO == null) {
			foreach (Transform child in childTransform) {
				if (child.tag == "animation") {
					animationGO = child;
					break;
				}
			}
		}
		if (animationGO != null) {
			drillOut = animationGO.animation ["drillOut"];
			walk1 = animationGO.animation["walk1"];
			walk2 = animationGO.animation["walk2"];
			walk3 = animationGO.animation["walk3"];
			walk1.speed = 2f;
			walk2.speed = 1.5f;
			walk3.speed = 2f;
			plantBomb = animationGO.animation["plant1"];
			plantBugLeg = animationGO.animation["plant2"];
			plantSpinneret = animationGO.animation["plant3"];
			// The plant clips sit on layer 1 with additive blending, so they play on top of the
			// walk or idle clip on layer 0 instead of replacing it.
			plantBomb.layer = 1;
			plantBugLeg.layer = 1;
			plantSpinneret.layer = 1;
			plantBomb.blendMode = AnimationBlendMode.Additive;
			plantBugLeg.blendMode = AnimationBlendMode.Additive;
			plantSpinneret.blendMode = AnimationBlendMode.Additive;
		}
	}
	public void SingletonFinder() {
		if (mySingleton == null) {
			mySingleton = new MySingleton();
		}
	}
	
	public void OnSweetsUpdate(int count){
		totalSweets = count;
	}
	
	/// <summary>
	/// Runs the spawn intro, then starts the input loop.
	/// </summary>
	IEnumerator OnSpawned () {

		// OnDespawned removes these same handlers, so each spawn adds one subscription and each
		// despawn removes it.
		MySingleton.OnDataUpdate += new MySingleton.DataUpdate(OnDataUpdate);
		MySingleton.OnSweetsUpdate += new MySingleton.SweetsUpdate(OnSweetsUpdate);

		collider.material.dynamicFriction = 0;
		collider.enabled = true;
		TransformFinder();
		SingletonFinder();
		IncreaseMovement();
		heroMesh.sharedMaterial = mySharedMat;
		mySingleton.IsHeroDead = false;
		// The instance built here, with this gameObject, replaces the one from SingletonFinder,
		// and every later call in this method goes to it.
		mySingleton = new MySingleton(gameObject, null, null);
		cellSize = mySingleton.CellSize/2f;
		controller = GetComponent<CharacterController>();
		OnDataUpdate();
		mySingleton.RunPlantBomb();
		mySingleton.RunPlantTrap();
		mySingleton.RunPlantSpin();
		mySingleton.RunDoZoom(false);
		blobShadow.gameObject.SetActive(false);

		// The hero faces the camera side (-z) during the intro.
		childTransform.forward = Vector3.back;
		yield return new WaitForSeconds(2f);
		prefabItem = null;
		prefabItem = PoolManager.Pools["Particles"].prefabs["Player Spawn"];
		if (prefabItem != null) {
			PoolManager.Pools["Particles"].Spawn(prefabItem,myTransform.position + new Vector3(0, 0.05f, 0),prefabItem.rotation);
			prefabItem = null;
			animationGO.animation.Play("drillOut");
			mySingleton.RunDoZoom(true);
			mySingleton.RunReadyTxtFx();
			// The five waits below take 0.125, 0.125, 0.5, 0.125 and 0.125 of the drillOut length,
			// which add up to the full clip. For a 2 s clip the sound plays at 0.25 s, the shadow
			// appears at 0.5 s, "Go" shows at 1.5 s, the second sound plays at 1.75 s, and input
			// starts at 2 s.
			yield return new WaitForSeconds(drillOut.length * 0.125f);
			SoundManager.PlaySFX(audioEtceteras [1]);
			yield return new WaitForSeconds(drillOut.length * 0.125f);
			blobShadow.gameObject.SetActive(true);
			yield return new WaitForSeconds(drillOut.length * 0.5f);
			mySingleton.RunGoTxtFx();
			yield return new WaitForSeconds(drillOut.length * 0.125f);
			SoundManager.PlaySFX(audioEtceteras [2]);
			yield return new WaitForSeconds(drillOut.length * 0.125f);
		}
		
		if (uiFPBar != null) {
			uiFPBar.anchorObject = gameObject;
			uiFPBar.anchorCamera = Camera.main;
			uiFPBar.ValueF = 0f;
			if (uiLabel == null) {
				uiLabel = uiFPBar.GetComponent<UI_Label_Finder>().uiLabel;
			}
			uiLabel.text = string.Empty;
		}

		// Level start runs for every level number that is not a multiple of 13. For example,
		// levels 12 and 14 run it, and levels 13 and 26 skip it.
		if (mySingleton.LevelCurrent % 13 != 0) {
			 mySingleton.RunLevelStart();
		}

		// Stopping the loop by name first keeps a second copy of MyControlUpdate from running.
		StopCoroutine("MyControlUpdate");
		StartCoroutine("MyControlUpdate");
	}
	
	/// <summary>
	/// fill is a 0..1 ratio. At or below 0.5 the blink rate is 0.5/fill, e.g. fill 0.25 gives 2
	/// blinks/s; fill 0 gives infinity. count -1 empties the bar and clears the label. Does nothing
	/// until the spawn intro has found the label.
	/// </summary>
	public void UIFPBarUpdate(float fill, int count) {
		if (uiFPBar != null && uiLabel != null) {
			// The blink rate depends on fill, while the bar value depends only on count.
			if(fill <= 0.5f) {
				uiFPBar.effectBlinkRatePerSecond = (0.5f/fill);
			}
			else{
				uiFPBar.effectBlinkRatePerSecond = 0;
			}

			if (count != -1) {
				uiFPBar.ValueF = 1f;
				uiLabel.text = count.ToString();
			}
			else{
				uiFPBar.ValueF = 0f;
				uiLabel.text = string.Empty;
			}

			// Examples: fill 0.6 gives green, 0.3 gives yellow, and 0.25 or below gives red.
			if (fill > 0.5f) {
				uiLabel.color = Color.green;
			} else if (fill > 0.25f) {
				uiLabel.color = Color.yellow;
			} else {
				uiLabel.color = Color.red;
			}				
		}
	}
		
	/// <summary>
	/// Fires three fireworks 5 units above the hero, at 1 s, 4 s and 7 s. It then sets isFireworks,
	/// which DiveDownAnimation polls before it finishes the level.
	/// </summary>
	IEnumerator SpawnFireworks() {
		yield return new WaitForSeconds(1f);
		prefabItem = null;
		prefabItem = PoolManager.Pools["Particles"].prefabs["Fireworks 1"];
		if (prefabItem != null) {
			PoolManager.Pools["Particles"].Spawn(prefabItem,myTransform.position + new Vector3(0, 5f, 0),prefabItem.rotation);
			prefabItem = null;
			SpawnAudioMyOwn(audioEtceteras [0],1f,2f);
		}
		yield return new WaitForSeconds(3f);
		prefabItem = null;
		prefabItem = PoolManager.Pools["Particles"].prefabs["Fireworks 2"];
		if (prefabItem != null) {
			PoolManager.Pools["Particles"].Spawn(prefabItem,myTransform.position + new Vector3(0, 5f, 0),prefabItem.rotation);
			prefabItem = null;
			SpawnAudioMyOwn(audioEtceteras [0],1f,2f);
		}
		yield return new WaitForSeconds(3f);
		prefabItem = null;
		prefabItem = PoolManager.Pools["Particles"].prefabs["Fireworks 3"];
		if (prefabItem != null) {
			prefabClone = PoolManager.Pools["Particles"].Spawn(prefabItem,myTransform.position + new Vector3(0, 5f, 0),prefabItem.rotation);
			prefabItem = null;
			SpawnAudioMyOwn(audioEtceteras [0],1f,2f);
		}
		SpawnAudioMyOwn(audioEtceteras [4],0.25f,2f);
		// The final wait is 0.75 of the third effect's particle duration. prefabClone is only
		// assigned when the "Fireworks 3" prefab exists.
		yield return new WaitForSeconds(prefabClone.particleSystem.duration * 0.75f);
		isFireworks = true;
	}

	public void OnDataUpdate() {
		Debug.Log("######UPDATE######");
		currentAccount = mySingleton.CurrentAccount;
		// Example: a BootsSpeed of 2 gives 1.5 + 0.5 × 2 = 2.5 units per second before
		// speedController is applied.
		bootsSpeed = 1.5f + 0.5f * (mySingleton.BootsSpeed);
		flyBombMax = mySingleton.FlyBombMax;
		flyBombRange = mySingleton.FlyBombRange;
		// Planting is allowed while count < max. So with TrapBugLegMax 3, trapBugLegMax is 2, and
		// BugLegPlanted can reach 2 at most.
		trapBugLegMax = mySingleton.TrapBugLegMax -1;
		spinneretMax = mySingleton.SpinneretMax -1;
		spinneretDuration = mySingleton.SpinneretDuration;
		totalSweets = mySingleton.TotalSweets;
		levelCurrent = mySingleton.LevelCurrent;
		levelAchieved = mySingleton.LevelAchieved;
		mySingleton.RunPlantBomb();
		mySingleton.RunPlantTrap();
		mySingleton.RunPlantSpin();
	}

	/// <summary>
	/// The second argument only lets the compiler infer T. Its value is not read.
	/// </summary>
	private static T Cast <T>(object obj, T type)
	{
		return (T)obj;
	}
		
	/// <summary>
	/// Each sweet type has a fixed value that is passed to both RunSweetsPick and AddSweets: candy
	/// 25, cookie 40, choco 75, cake 120. Other item types are ignored.
	/// </summary>
	public void AddItemType(ItemType type, Transform sweet) {
		switch (type) {
		case ItemType.candy:
			mySingleton.RunSweetsPick(sweet, 25);
			SpawnAudioMyOwn(audioEatSweets [0],1f,2f, "bite");
			AddSweets(25);
			break;
		case ItemType.cake:
			mySingleton.RunSweetsPick(sweet, 120);
			SpawnAudioMyOwn(audioEatSweets [3],1f,2f, "bite");
			AddSweets(120);
			break;
		case ItemType.choco:
			mySingleton.RunSweetsPick(sweet, 75);
			SpawnAudioMyOwn(audioEatSweets [2],1f,2f, "bite");
			AddSweets(75);
			break;
		case ItemType.cookie:
			mySingleton.RunSweetsPick(sweet, 40);
			SpawnAudioMyOwn(audioEatSweets [1],1f,2f, "bite");
			AddSweets(40);
			break;
		default:
			break;
		}
	}
	
	public void AddSweets(int count) {
		mySingleton.TotalSweets += count;
		mySingleton.SweetsPickCount ++;
		mySingleton.RunSweetsUpdate();
	}
	
	public void AnimationCrossFade(string clipName) {
		if (animationGO != null) {
			animationGO.animation.CrossFade(clipName);
		}
	}
	
	public void AnimationCrossFadeFast(string clipName, float delay) {
		if (animationGO != null) {
			animationGO.animation.CrossFade(clipName, delay);
		}
	}
	
	public void StopAnimation() {
		animationGO.animation.Stop();
	}
	
	public void DeathAnimation() {
		// Random.Range with int arguments excludes the upper bound, so this picks "death1" to
		// "death3".
		AnimationCrossFade("death" + Random.Range(1, 4));
	}
	
	public void SetLevelFinish() {
		mySingleton.SetLevelFinish();
	}
	
	/// <summary>
	/// The 0.001 s fade starts the additive layer-1 plant clip almost at once.
	/// </summary>
	public void PlantBombAnimation() {
		AnimationCrossFadeFast("plant1", 0.001f);
	}
	
	public void PlantBugLegAnimation() {
		AnimationCrossFadeFast("plant2", 0.001f);
	}
	
	public void PlantSpinneretAnimation() {
		AnimationCrossFadeFast("plant3", 0.001f);
	}
	
	/// <summary>
	/// Level-end sequence. isTakingDamage stays true for the whole dive, so LoseLife is ignored.
	/// The hero moves toward the position at 1 unit per second for three times the jumpJump length.
	/// The score runs once at the halfway point; for example, with a 1 s clip it runs after 1.5 s
	/// of a 3 s move. The hero then dives and waits for SpawnFireworks to set isFireworks.
	/// </summary>
	IEnumerator DiveDownAnimation(Vector3 position) {
		isTakingDamage = true;
		isFireworks = false;
		StopCoroutine ("MyControlUpdate");
		StopAnimation();
		mySingleton.RunTimeStop();
		AnimationCrossFade("jumpJump");
		StartCoroutine ("SpawnFireworks");
		
		float timeElapse = 0f;
		float duration = animationGO.animation ["jumpJump"].length * 3f;
		bool isScore = false;
		while (timeElapse < duration) {
			myTransform.position = Vector3.MoveTowards (myTransform.position, position, Time.deltaTime);
			childTransform.forward = Vector3.Slerp(childTransform.forward, Vector3.back, Time.deltaTime);
			timeElapse += Time.deltaTime;
			if (!isScore && timeElapse > duration/2f) {
				isScore = true;
				mySingleton.RunScoreSystem();
			}			
			yield return new WaitForFixedUpdate ();
		}
		AnimationCrossFade("diveDown");
		while (!isFireworks) {
			yield return new WaitForFixedUpdate();
		}

		SetLevelFinish();
	}
	
	/// <summary>
	/// The idle clip is re-rolled (idle1 to idle3) once per walking stretch. The stick returning to
	/// the dead zone clears isAnimShuffle, so the next walk picks a new idle clip.
	/// </summary>
	public void ChooseRandomIdleType() {
		if (!isAnimShuffle) {
			animationIdle = "idle" + Random.Range(1, 4);
			isAnimShuffle = true;
		}
	}
	
	IEnumerator MyControlUpdate() {		
		// The joystick and button instances are looked up each time the loop starts, including
		// restarts after a trap.
		joy = VCAnalogJoystickBase.GetInstance("AnalogControl");
		joy.movingPart.collider.enabled = true;		
		btnFlyHead = VCButtonBase.GetInstance("FlyHead");	
		btnBugLeg = VCButtonBase.GetInstance("BugLeg");		
		btnSpinneret = VCButtonBase.GetInstance("Spinneret");
		
		while (true) {
			if (joy != null) {
				// Dead zone: the hero stays idle only when both axes are within ±0.15.
				if (Mathf.Abs(joy.AxisX) <= 0.15f && Mathf.Abs(joy.AxisY) <= 0.15f) {
					AnimationCrossFadeFast(animationIdle, 0.1f);
					isAnimShuffle = false;
					moveDirection = Vector3.zero;
				} else {
					cellPosition = mySingleton.GetCellPosition(myTransform.position);
					moveDirection = new Vector3(joy.AxisX, 0, joy.AxisY);
					// Movement is locked to grid lanes. The dominant axis becomes ±1, and the
					// other axis becomes the distance to the cell position, which pulls the hero
					// back onto the lane. Example: AxisX 0.8, AxisY 0.3, hero z 2.3 and cell z 2.0
					// give (1, 0, -0.3).
					if (Mathf.Abs(joy.AxisX) > Mathf.Abs(joy.AxisY)) {
						if (joy.AxisX > 0) {
							moveDirection.x = 1f;
						} else {
							moveDirection.x = -1f;
						}
						moveDirection.z = cellPosition.z - myTransform.position.z;
					} else {
						if (joy.AxisY > 0) {
							moveDirection.z = 1f;
						} else {
							moveDirection.z = -1f;
						}
						moveDirection.x = cellPosition.x - myTransform.position.x;
					}
					moveDirection = myTransform.TransformDirection(moveDirection);
					// The speed is bootsSpeed × speedController per second. speedController is 0.5
					// after DecreaseMovement and 1 otherwise.
					moveDirection *= (bootsSpeed * speedController);
					controller.Move(moveDirection * Time.deltaTime);
					if (moveDirection != Vector3.zero) {
						childTransform.forward = Vector3.Slerp(childTransform.forward, moveDirection, 20f*Time.deltaTime);
					}
					AnimationCrossFadeFast(animationWalk, 0.1f);
					ChooseRandomIdleType();
				}
			}

			// The counts are re-read from the singleton every frame, so counts it changes
			// elsewhere are seen before the limit checks below.
			bombCount = mySingleton.FlyHeadPlanted;
			bugCount = mySingleton.BugLegPlanted;
			spinneretCount = mySingleton.SpinneretPlanted;

			if (btnFlyHead != null) {
				// PressBeganThisFrame allows at most one plant per press. A negative y from
				// GetPositionAndAddToGridList means nothing is spawned and the count is unchanged.
				if (btnFlyHead.PressBeganThisFrame == true && bombCount < flyBombMax) {
					plantPosition = mySingleton.GetPositionAndAddToGridList(myTransform.position, false);
					if (plantPosition.y >= 0) {
						PlantBombAnimation();
						prefabItem = PoolManager.Pools["Objects"].prefabs["ProtoType Fly"];
						PoolManager.Pools["Objects"].Spawn(prefabItem, plantPosition, prefabItem.rotation);
						mySingleton.FlyHeadPlanted ++;
						mySingleton.RunPlantBomb();
						SpawnAudioMyOwn(audioItemTypes [0],1f,2f);
					}
				}
			}
			if (btnBugLeg != null) {
				if (btnBugLeg.PressBeganThisFrame == true && bugCount < trapBugLegMax) {
					plantPosition = mySingleton.GetPositionAndAddToGridList(myTransform.position, false);
					if (plantPosition.y >= 0) {
						PlantBugLegAnimation();
						prefabItem = PoolManager.Pools["Objects"].prefabs["ProtoType Bug"];
						// Bug and spinneret items take the hero's facing
						// (childTransform.rotation), while the fly item uses its prefab rotation.
						PoolManager.Pools["Objects"].Spawn(prefabItem, plantPosition, childTransform.rotation);
						mySingleton.BugLegPlanted ++;
						mySingleton.RunPlantTrap();
						SpawnAudioMyOwn(audioItemTypes [1],1f,2f);
					}
				}
			}
			
			if (btnSpinneret != null) {
				if (btnSpinneret.PressBeganThisFrame == true && spinneretCount < spinneretMax) {
					plantPosition = mySingleton.GetPositionAndAddToGridList(myTransform.position, false);
					if (plantPosition.y >= 0) {
						PlantSpinneretAnimation();
						prefabItem = PoolManager.Pools["Objects"].prefabs["ProtoType Spinneret"];
						PoolManager.Pools["Objects"].Spawn(prefabItem, plantPosition, childTransform.rotation);
						mySingleton.SpinneretPlanted ++;
						mySingleton.RunPlantSpin();
						SpawnAudioMyOwn(audioItemTypes [2],1f,2f);
					}
				}
			}
		// Yielding null runs one iteration per rendered frame.
		yield return null;
		}
	}
	
	void SpawnAudioMyOwn(AudioClip audio, float volume = 1f, float minDistance = 2f, string capName = "None") {
		// The pitch is randomised between 0.8 and 1. capName is passed to PlayCappedSFX as the cap
		// group; "footStep" and "bite" are the groups used here.
		myAudioSource = SoundManager.PlayCappedSFX(audio, capName, volume,Random.Range(.8f,1f),myTransform.position);
		myAudioSource.minDistance = minDistance;
	}
	
	void SpawnAudio(string clipName, float volume = 1f, float minDistance = 2f) {
		myAudioSource = SoundManager.PlaySFX(SoundManager.Load(clipName), volume,Random.Range(.8f,1f),myTransform.position);
		myAudioSource.minDistance = minDistance;
	}

	public void FootStepNorm() {
		if (isOnAcid) {
			SpawnAudioMyOwn(audioFootSteps [2], 1f, 5f, "footStep");
		} else {
			SpawnAudioMyOwn (audioFootSteps [0], 0.75f, 3f, "footStep");
		}
	}
	public void FootStepSlow() {
		SpawnAudioMyOwn(audioFootSteps [1], 1f, 5f, "footStep");
	}

	/// <summary>
	/// Performs the same planting as the FlyHead button branch in MyControlUpdate but plays no
	/// sound. PlantBugLeg and PlantSpinneret below follow the same pattern for their items.
	/// </summary>
	public void PlantFlyBomb() {
		bombCount = mySingleton.FlyHeadPlanted;
			
		if(bombCount < flyBombMax) {
			plantPosition = mySingleton.GetPositionAndAddToGridList(myTransform.position, false);
			if (plantPosition.y >= 0) {
				PlantBombAnimation();
				prefabItem = PoolManager.Pools["Objects"].prefabs["ProtoType Fly"];
				PoolManager.Pools["Objects"].Spawn(prefabItem, plantPosition, prefabItem.rotation);
				mySingleton.FlyHeadPlanted ++;
				mySingleton.RunPlantBomb();
			}
		}
	}
	public void PlantBugLeg() {
		bugCount = mySingleton.BugLegPlanted;
		if(bugCount < trapBugLegMax) {
			plantPosition = mySingleton.GetPositionAndAddToGridList(myTransform.position, false);
			if (plantPosition.y >= 0) {
				PlantBugLegAnimation();
				prefabItem = PoolManager.Pools["Objects"].prefabs["ProtoType Bug"];
				PoolManager.Pools["Objects"].Spawn(prefabItem, plantPosition, childTransform.rotation);
				mySingleton.BugLegPlanted ++;
				mySingleton.RunPlantTrap();
			}
		}
	}
	public void PlantSpinneret() {
		spinneretCount = mySingleton.SpinneretPlanted;
		if(spinneretCount < spinneretMax) {
			plantPosition = mySingleton.GetPositionAndAddToGridList(myTransform.position, false);
			if (plantPosition.y >= 0) {
				PlantSpinneretAnimation();
				prefabItem = PoolManager.Pools["Objects"].prefabs["ProtoType Spinneret"];
				PoolManager.Pools["Objects"].Spawn(prefabItem, plantPosition, childTransform.rotation);
				mySingleton.SpinneretPlanted ++;
				mySingleton.RunPlantSpin();
			}
		}
	}
	
	/// <summary>
	/// isTakingDamage blocks repeat deaths while ResetLevel or the dive is running.
	/// </summary>
	public void LoseLife(int deathNum = 0) {
		if (!isTakingDamage) {
			DestroyObject();
			StopCoroutine ("ResetLevel");
			StartCoroutine ("ResetLevel", deathNum);
		}
	}

	/// <summary>
	/// The flag is held from the death until 1 s after the level reset is requested, so hits in
	/// that window do not start a second reset.
	/// </summary>
	IEnumerator ResetLevel (int deathNum) {
		isTakingDamage = true;
		yield return new WaitForFixedUpdate ();
		mySingleton.RunLevelReset (deathNum);
		yield return new WaitForSeconds (1f);
		isTakingDamage = false;
	}

	public void HudDespawn() {
		if(prefabHud != null) {
			if (prefabHud.gameObject.activeSelf) {
				PoolManager.Pools["Objects"].Despawn (prefabHud);
			}
			SpawnParticle();
			prefabHud = null;
		}
	}

	public void SpawnParticle() {
		prefabItem = PoolManager.Pools["Particles"].prefabs["Ant Spawn"];
		if (prefabItem != null) {
			PoolManager.Pools["Particles"].Spawn(prefabItem,myTransform.position + new Vector3(0, 0.5f, 0),myTransform.rotation);
		}
	}
	
	public void HudSpawn() {
		prefabItem = PoolManager.Pools["Objects"].prefabs["AntPointer"];
		// The pointer is spawned off-screen and then reparented under the UI camera. The pool
		// parent is passed to the countdown before that reparenting happens.
		prefabHud = PoolManager.Pools["Objects"].Spawn(prefabItem, new Vector3(-5,-5,-5), prefabItem.rotation);
		Camera uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
		UI_HudText_Link hudLink = prefabHud.GetComponent<UI_HudText_Link>();
		// The countdown is (SpinneretDuration + 1) × trapDuration / 2 seconds, truncated to an
		// int. Example: SpinneretDuration 3 and trapDuration 2 give 4 seconds, which matches the
		// wait in StopDuration.
		hudLink.GUITrapCountDown(myTransform, Camera.main, uiCamera, (int) ((mySingleton.SpinneretDuration + 1) * (trapDuration/2f)),prefabHud.parent);
		prefabHud.parent = uiCamera.transform;
	}
	
	public void SetOnTrap() {
		// StopAllCoroutines also ends MyControlUpdate, so the hero cannot move while trapped.
		// StopDuration restarts the loop.
		StopAllCoroutines();
		StopAnimation();
		StartCoroutine ("StopDuration");
	}
	
	IEnumerator StopDuration() {
		SpawnParticle();
		HudSpawn();
		heroMesh.sharedMaterial = myCocoonMat;
		// The hero shows the cocoon material for the trap time, then the normal material returns
		// and input resumes.
		yield return new WaitForSeconds ((mySingleton.SpinneretDuration + 1) * (trapDuration/2f));
		HudDespawn();
		heroMesh.sharedMaterial = mySharedMat;
		StartCoroutine("MyControlUpdate");
	}
	
	public void DecreaseMovement() {
		speedController = 0.5f;
		animationWalk = "walk2";
	}
	
	public void IncreaseMovement() {
		speedController = 1.0f;
		animationWalk = "walk1";
	}
	
	public void OnOdor() {
		animationWalk = "walk3";
	}
	
	public void OffOdor() {
		animationWalk = "walk1";
	}

	public void DestroyObject() {
		// joy is set only in MyControlUpdate; a death before input starts finds it null, with the
		// knob still off.
		if (joy != null) {
			joy.movingPart.collider.enabled = false;
		}
		collider.enabled = false;
		SpawnAudioMyOwn (audioEtceteras [3]);
		mySingleton.RunTimeStop();
		mySingleton.RunHeroDied();
		mySingleton.IsHeroDead = true;
		// Passing count -1 empties the bar and clears the label.
		UIFPBarUpdate(0f, -1);
		// This stops MyControlUpdate and any running intro or trap timer before the death clip
		// plays.
		StopAllCoroutines();
		StopAnimation();
		DeathAnimation();
	}
	
	public void OnDespawned () {
		
		// The HUD is only cleared when both the bar and the label were found during the intro.
		if (uiFPBar != null && uiLabel != null) {
			UIFPBarUpdate(0f, -1);
		}

		TransformFinder();
		SingletonFinder();
		StopAllCoroutines ();
		isTakingDamage = false;
		isOnAcid = false;
		bombCount = 0;
		bugCount = 0;
		// The despawned hero is parked at (-10, 0, 0). isTakingDamage and isOnAcid are cleared
		// here, so the next spawn starts clean.
		myTransform.position = new Vector3(-10f,0,0);
		MySingleton.OnDataUpdate -= new MySingleton.DataUpdate(OnDataUpdate);
		MySingleton.OnSweetsUpdate -= new MySingleton.SweetsUpdate(OnSweetsUpdate);
	}
}
