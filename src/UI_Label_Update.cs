/*
 * Keeps one label in step with the singleton's static events, chosen by uiType. Sweet and score
 * values count up over fixed updates, ant text is shown in green, and time is shown with color
 * thresholds plus a blinking red warning with a looping tick sound. OnEnable subscribes the
 * matching handler along with level-start and time-stop handlers; OnDisable removes them and stops
 * coroutines and sound.
 */
using UnityEngine;
using System.Collections;
using MyDataStorage;

/// <summary>
/// Selects which singleton event a label follows; none subscribes only to level start and time
/// stop.
/// </summary>
public enum UIType {
	none,
	sweetCount,
	antCount,
	totalScore,
	localScore,
	timeDuration
}
public class UI_Label_Update : MonoBehaviour {
	
	public UILabel uiLabel;
	public UIType uiType = UIType.none;

	/// <summary>
	/// Last value shown; the next count-up starts from here, so it carries over between updates.
	/// </summary>
	int oldSweetCount;
	int oldScoreCount;

	int sweetDifference;
	int scoreDifference;

	bool isBlinking = false;

	AudioSource myAudio;
	// Use this for initialization
	void OnEnable () {
		// Coroutines do not survive disabling, so the blink flag is cleared to match.
		isBlinking = false;
		if (uiLabel == null){
			uiLabel = transform.GetComponent<UILabel>();
		}

		StopAllCoroutines();

		EventActivateBaseOnUIType();
	}

	void EventActivateBaseOnUIType(){

		MySingleton.OnLevelStart += new MySingleton.LevelStart(OnLevelStart);
		MySingleton.OnTimeStop += new MySingleton.TimeStop(OnLevelStart);
		switch (uiType){
			case UIType.sweetCount:
			
				MySingleton.OnSweetsUpdate += new MySingleton.SweetsUpdate(OnSweetsUpdate);
				break;
			
			case UIType.totalScore:
			
				MySingleton.OnTScoreUpdate += new MySingleton.TScoreUpdate(OnTScoreUpdate);
				break;
			
			case UIType.localScore:
			
				MySingleton.OnLScoreUpdate += new MySingleton.LScoreUpdate(OnLScoreUpdate);
				break;

			case UIType.timeDuration:
			
				MySingleton.OnTimeUpdate += new MySingleton.TimeUpdate(OnTimeUpdate);
				break;

			case UIType.antCount:
			
				MySingleton.OnAntsUpdate += new MySingleton.AntsUpdate(OnAntsUpdate);
				break;

			default:
				break;
		}
	}


	void EventDeActivateBaseOnUIType(){

		// Removing a freshly built delegate works because delegates compare equal by target and
		// method.
		MySingleton.OnLevelStart -= new MySingleton.LevelStart(OnLevelStart);
		MySingleton.OnTimeStop -= new MySingleton.TimeStop(OnLevelStart);
		switch (uiType){
			case UIType.sweetCount:
			
				MySingleton.OnSweetsUpdate -= new MySingleton.SweetsUpdate(OnSweetsUpdate);
				break;
			
			case UIType.totalScore:
			
				MySingleton.OnTScoreUpdate -= new MySingleton.TScoreUpdate(OnTScoreUpdate);
				break;
			
			case UIType.localScore:
			
				MySingleton.OnLScoreUpdate -= new MySingleton.LScoreUpdate(OnLScoreUpdate);
				break;

			case UIType.timeDuration:
			
				MySingleton.OnTimeUpdate -= new MySingleton.TimeUpdate(OnTimeUpdate);
				break;

			case UIType.antCount:
			
				MySingleton.OnAntsUpdate -= new MySingleton.AntsUpdate(OnAntsUpdate);
				break;
			
			default:
				break;
		}
	}

	void OnDisable() {

		EventDeActivateBaseOnUIType();
		StopAllCoroutines();
		StopBlinking();

	}


	void OnAntsUpdate(string word){

		uiLabel.text = word;
		uiLabel.color = Color.green;

	}

	void OnSweetsUpdate(int count){
		
		// String-based StopCoroutine stops only coroutines started by name, so both calls use the
		// name; the new count-up resumes from oldSweetCount.
		StopCoroutine("SweetUpdate");
		StartCoroutine("SweetUpdate", count);


	}
	
	void OnTScoreUpdate(int count){
		
		StopCoroutine("ScoreUpdate");
		StartCoroutine("ScoreUpdate", count);
		
		
	}
	
	/// <summary>
	/// Shares the ScoreUpdate coroutine and oldScoreCount with the total-score handler; a label
	/// subscribes to only one of the two.
	/// </summary>
	void OnLScoreUpdate(int count){
		
		StopCoroutine("ScoreUpdate");
		StartCoroutine("ScoreUpdate", count);
		
		
	}

	/// <summary>
	/// Runs on both level start and time stop: it halts count-ups and blinking and stops the tick
	/// sound.
	/// </summary>
	void OnLevelStart(){
		StopAllCoroutines();
		if (myAudio != null){
			SoundManager.StopSFXObject(myAudio.gameObject);
			myAudio = null;
		}
	}
	
	void OnTimeUpdate(int maxTime, int timeDuration){

		// Thresholds are fractions of maxTime. With maxTime 60: 20 and up is green, 11 to 19
		// yellow (60 × .16667 is just over 10), 5 to 10 blinking red, and 0 or below cyan. Values
		// 1 to 4 match no branch and keep the previous color and blinking.
		if (timeDuration >= maxTime * .33333f){
			StopBlinking();
			uiLabel.color = Color.green;
		} else if (timeDuration >= maxTime * .16667f){
			StopBlinking();
			uiLabel.color = Color.yellow;
		} else if (timeDuration >= maxTime * .08333f){
			StartBlinking();
			uiLabel.color = Color.red;
		} else if (timeDuration <= 0){
			StopBlinking();
			uiLabel.color = Color.cyan;
		}
		
		uiLabel.text = timeDuration.ToString();
	}

	void StopBlinking(){
		
		if(isBlinking){
			isBlinking = false;
			StopCoroutine("BlinkColor");
		}
		
		if (myAudio != null){
			SoundManager.StopSFXObject(myAudio.gameObject);
			myAudio = null;
		}
	}

	void StartBlinking(){
		
		if (!isBlinking){
			isBlinking = true;
			StartCoroutine("BlinkColor");
		}
		
	}

	IEnumerator BlinkColor(){
		float timer = 0;
		// Starts a looping tick sound on the main camera and keeps its AudioSource so StopBlinking
		// and OnLevelStart can stop it.
		myAudio = SoundManager.PlaySFX(Camera.main.gameObject, SoundManager.Load("tick tock"), true, 0.5f);
		// Alternates white and red every 0.25 seconds until stopped from outside.
		while (true){
			uiLabel.color = Color.white;
			yield return new WaitForSeconds(.25f);
			uiLabel.color = Color.red;
			yield return new WaitForSeconds(.25f);
			timer += .5f;
		}
	}	

	IEnumerator SweetUpdate(int count){

		// Runs while the shown value is at or below the target, so it steps one past the target
		// before the exact count is written. A target below the shown value skips the loop and
		// jumps straight down. For example, going from 0 to 3 steps through 1, 2, 3 and 4, then
		// settles on 3.
		while (oldSweetCount <= count){
			yield return new WaitForFixedUpdate();
			
			sweetDifference = count - oldSweetCount;

			
			if (sweetDifference > 10000){
				oldSweetCount += 5000;
			} else if (sweetDifference > 1000){
				oldSweetCount += 500;
			} else if (sweetDifference > 100){
				oldSweetCount += 50;
			} else if (sweetDifference > 10){
				oldSweetCount += 5;
			} else {
				oldSweetCount ++;
			}
			
			uiLabel.text = oldSweetCount.ToString();
	
		}
	
		oldSweetCount = count;
		uiLabel.text = oldSweetCount.ToString();
	}

	/// <summary>
	/// Same stepping as SweetUpdate, applied to oldScoreCount; steps grow to 5000 when more than
	/// 10000 remain.
	/// </summary>
	IEnumerator ScoreUpdate(int count){
		
		while (oldScoreCount <= count){
			yield return new WaitForFixedUpdate();
			
			scoreDifference = count - oldScoreCount;

			
			if (scoreDifference > 10000){
				oldScoreCount += 5000;
			} else if (scoreDifference > 1000){
				oldScoreCount += 500;
			} else if (scoreDifference > 100){
				oldScoreCount += 50;
			} else if (scoreDifference > 10){
				oldScoreCount += 5;
			} else {
				oldScoreCount ++;
			}
			
			uiLabel.text = oldScoreCount.ToString();
			
		}

		oldScoreCount = count;
		uiLabel.text = oldScoreCount.ToString();
	}

}
