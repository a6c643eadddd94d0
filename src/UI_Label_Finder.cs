/*
 * Plays the end-of-level results screen. A coroutine takes twelve integers and resets every
 * widget. It then counts three categories (sweets, timer, score) up one after another, each with a
 * colored fill bar, a count-of-max label, a points label and a 500-point star bonus when the
 * category is complete. Next it counts the new score, the old score and their difference, shows
 * either the high-score effect or the points barrier, asks the singleton to refresh total and
 * local scores, and reveals the share buttons. Separately it plays text effects on the singleton's
 * static Ready and Go events and offers saved-run effects that ResetValues clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyDataStorage;

public class UI_Label_Finder : MonoBehaviour {

	/// <summary>
	/// Kept disabled at zero scale by ResetValues until UILabelSaved grows it into view.
	/// </summary>
	public UILabel uiLabel;
	public EffectManager highScoreTxtFx;
	public EffectManager readyTxtFx;
	public EffectManager goTxtFx;
	public EffectManager savedTxtFx;
	/// <summary>
	/// Set by SavedTxtFx and cleared by ResetValues at the start of each results run.
	/// </summary>
	public bool isSavedRun;

	/// <summary>
	/// Fill bars show count divided by max for each category, tinted by how full they are.
	/// </summary>
	public UIFillProgressBar uiFPBarSweets;
	public UIFillProgressBar uiFPBarTimer;
	public UIFillProgressBar uiFPBarLScore;
	
	/// <summary>
	/// Star bars fill from 0 to 1 while a completed category's 500-point bonus counts up.
	/// </summary>
	public UIRepeatProgressBar uiRPBarSStar;
	public UIRepeatProgressBar uiRPBarTStar;
	public UIRepeatProgressBar uiRPBarLSStar;
	
	public UILabel uiLabelSDiv;
	public UILabel uiLabelTDiv;
	public UILabel uiLabelLDiv;

	public UILabel uiLabelAddSScore;
	public UILabel uiLabelAddTScore;
	public UILabel uiLabelAddLScore;

	public UILabel uiLabelNrmSScore;
	public UILabel uiLabelNrmTScore;
	public UILabel uiLabelNrmLScore;

	/// <summary>
	/// Final totals: N shows localScore, O shows oldScore, and D shows how much localScore gains
	/// over oldScore.
	/// </summary>
	public UILabel uiLabelNScore;
	public UILabel uiLabelOScore;
	public UILabel uiLabelDScore;

	/// <summary>
	/// Activated only when localScore does not exceed oldScore.
	/// </summary>
	public GameObject pointsBarrier;

	/// <summary>
	/// Created in Start; the public ScoreUpdate calls through it, so that overload must not run
	/// before Start.
	/// </summary>
	MySingleton mySingleton;

	public UILabel uiLabelCrtLvl;

	public GameObject btnFacebook;
	public GameObject btnTweeter;
	// Use this for initialization
	void Start () {
	
		mySingleton = new MySingleton();
	
	}

	// The hero's spawn raises Ready and then Go; each plays its own effect.
	void OnEnable () {
		MySingleton.OnReadyTxtFx += ReadyTxtFx;
		MySingleton.OnGoTxtFx += GoTxtFx;
	}

	void OnDisable () {
		// The events are static, so the handlers must be removed here, or the static delegate
		// lists would keep calling this component after it is disabled or destroyed.
		MySingleton.OnReadyTxtFx -= ReadyTxtFx;
		MySingleton.OnGoTxtFx -= GoTxtFx;
	}

	/// <summary>
	/// Coroutine for the whole results sequence; every count-up step waits one fixed update, so its
	/// length depends on how many steps the numbers need.
	/// </summary>
	IEnumerator ScoreUpdate(List<int> dataList){

		// Clears everything first so a repeated run starts from zero rather than from the previous
		// results.
		ResetValues();

		// dataList is read by index: 0-2 are the sweet count, max and points, 3-5 the same for the
		// timer, 6-8 for the score, 9 localScore, 10 oldScore and 11 the level index. A shorter
		// list throws ArgumentOutOfRangeException.
		int sweetCount = dataList[0];
		int sweetMax = dataList[1];
		int sweetPoints = dataList[2];

		int timerCount = dataList[3];
		int timerMax = dataList[4];
		int timerPoints = dataList[5];

		int scoreCount = dataList[6];
		int scoreMax = dataList[7];
		int scorePoints = dataList[8];

		int localScore = dataList[9];
		int oldScore = dataList[10];
		
		int numlevel = dataList[11];

		// Levels are grouped 13 to a world, numlevel counting from 0. For example, numlevel 14
		// gives 14 / 13 = 1, so the label reads "Level : 2-2", and numlevel 12 reads "Level : 1-13".
		int div = numlevel / 13;

		uiLabelCrtLvl.text = "Level : " + (div + 1) + "-" + ((numlevel+1) - (div*13));

		string maxText = " / " + sweetMax.ToString();
		int shown = 0;
		int diff = 0;
		int remain1 = 0;
		int remain2 = 0;
		float fill = 0;
		float bonus = 0;
		//update max sweets
		if (sweetMax > 0){
			uiFPBarSweets.ValueF = ((float)sweetCount / (float)sweetMax);
		} else {
			uiFPBarSweets.ValueF = 1;
		}
		
		// Full is green, at least half is yellow and anything below is red; for example, 3 of 8
		// sweets gives 0.375, which is red.
		if (uiFPBarSweets.ValueF >= 1){
			uiFPBarSweets.colorVisible = Color.green;
		} else if (uiFPBarSweets.ValueF >= .5f){
			uiFPBarSweets.colorVisible = Color.yellow;
		} else {
			uiFPBarSweets.colorVisible = Color.red;
		}

		

		// Counts the collected number and the points up together until both reach their targets.
		// Each advances by a step sized to what is left, so it never overshoots. For example, 234
		// left climbs by 50 until 84 remain, then by 5 until 9 remain, then by 1.
		while (shown < sweetCount || diff < sweetPoints){
			
			uiLabelSDiv.text = shown.ToString() + maxText;
			uiLabelNrmSScore.text = diff.ToString() + " P";

			remain1 = sweetCount - shown;
			remain2 = sweetPoints - diff;

			if (remain1 > 1000){
				shown += 500;
			} else if (remain1 > 100){
				shown += 50;
			} else if (remain1 > 10){
				shown += 5;
			} else if (remain1 > 0){
				shown ++;
			}

			if (remain2 > 1000){
				diff += 500;
			} else if (remain2 > 100){
				diff += 50;
			} else if (remain2 > 10){
				diff += 5;
			} else if (remain2 > 0){
				diff ++;
			}
			
			yield return new WaitForFixedUpdate();
		}

		// Writes the exact targets, which also covers negative inputs for which the loop never
		// ran.
		uiLabelSDiv.text = sweetCount.ToString() + maxText;
		uiLabelNrmSScore.text = sweetPoints.ToString() + " P";

		//wait a bit
		yield return new WaitForSeconds(0.05f);

		// The sweet bonus is granted when every sweet was collected or the level has none; the
		// timer and score bonuses below also require a max above 0.
		if ((sweetCount >= sweetMax && sweetMax > 0) || sweetMax == 0){
			shown = 0;
			// Fill rises by 0.01 per fixed update, about 100 steps, and the shown bonus is 500
			// times fill, truncated. Float rounding means fill may not land exactly on 1, so the
			// exact end values are written after the loop.
			while (fill <= 1){
				
				uiRPBarSStar.ValueF = fill;
				uiLabelAddSScore.text = shown.ToString() + " P";
				fill += .01f;
				bonus = 500 * fill;
				shown = (int)bonus;
				yield return new WaitForFixedUpdate();
			}

			uiRPBarSStar.ValueF = 1;
			uiLabelAddSScore.text = "500 P";
	
		} else {

			uiRPBarSStar.ValueF = 0;
			uiLabelAddSScore.text = "0 P";

		}

		yield return new WaitForSeconds(0.05f);

		//update max timer
		if (timerMax > 0){
			uiFPBarTimer.ValueF = ((float)timerCount / (float)timerMax);
		} else {
			uiFPBarTimer.ValueF = 1;
		}
		
		if (uiFPBarTimer.ValueF >= 1){
			uiFPBarTimer.colorVisible = Color.green;
		} else if (uiFPBarTimer.ValueF >= .5f){
			uiFPBarTimer.colorVisible = Color.yellow;
		} else {
			uiFPBarTimer.colorVisible = Color.red;
		}

		// The timer section reuses the sweet section's counters, so each one is reset here.
		maxText = " / " + timerMax.ToString();
		shown = 0;
		diff = 0;
		remain1 = 0;
		remain2 = 0;
		fill = 0;
		bonus = 0;

		while (shown < timerCount || diff < timerPoints){
			
			uiLabelTDiv.text = shown.ToString() + maxText;
			uiLabelNrmTScore.text = diff.ToString() + " P";

			remain1 = timerCount - shown;
			remain2 = timerPoints - diff;

			if (remain1 > 1000){
				shown += 500;
			} else if (remain1 > 100){
				shown += 50;
			} else if (remain1 > 10){
				shown += 5;
			} else if (remain1 > 0){
				shown ++;
			}

			if (remain2 > 1000){
				diff += 500;
			} else if (remain2 > 100){
				diff += 50;
			} else if (remain2 > 10){
				diff += 5;
			} else if (remain2 > 0){
				diff ++;
			}
			yield return new WaitForFixedUpdate();
		}

		uiLabelTDiv.text = timerCount.ToString() + maxText;
		uiLabelNrmTScore.text = timerPoints.ToString() + " P";

		//wait a bit
		yield return new WaitForSeconds(0.05f);

		if (timerCount >= timerMax && timerMax > 0){

			shown = 0;
			while (fill <= 1){
				
				uiRPBarTStar.ValueF = fill;
				uiLabelAddTScore.text = shown.ToString() + " P";
				fill += .01f;
				bonus = 500 * fill;
				shown = (int)bonus;
				yield return new WaitForFixedUpdate();
			}

			uiRPBarTStar.ValueF = 1;
			uiLabelAddTScore.text = "500 P";
		} else {
			
			uiRPBarTStar.ValueF = 0;
			uiLabelAddTScore.text = "0 P";
			
		}

		yield return new WaitForSeconds(0.05f);

		//update max score
		if (scoreMax > 0){
			uiFPBarLScore.ValueF = ((float)scoreCount / (float)scoreMax);
		} else {
			uiFPBarLScore.ValueF = 1;
		}
		
		if (uiFPBarLScore.ValueF >= 1){
			uiFPBarLScore.colorVisible = Color.green;
		} else if (uiFPBarLScore.ValueF >= .5f){
			uiFPBarLScore.colorVisible = Color.yellow;
		} else {
			uiFPBarLScore.colorVisible = Color.red;
		}

		maxText = " / " + scoreMax.ToString();
		shown = 0;
		diff = 0;
		remain1 = 0;
		remain2 = 0;
		fill = 0;
		bonus = 0;

		while (shown < scoreCount || diff < scorePoints){
			
			uiLabelLDiv.text = shown.ToString() + maxText;
			uiLabelNrmLScore.text = diff.ToString() + " P";

			remain1 = scoreCount - shown;
			remain2 = scorePoints - diff;

			if (remain1 > 1000){
				shown += 500;
			} else if (remain1 > 100){
				shown += 50;
			} else if (remain1 > 10){
				shown += 5;
			} else if (remain1 > 0){
				shown ++;
			}

			if (remain2 > 1000){
				diff += 500;
			} else if (remain2 > 100){
				diff += 50;
			} else if (remain2 > 10){
				diff += 5;
			} else if (remain2 > 0){
				diff ++;
			}
			yield return new WaitForFixedUpdate();
		}

		uiLabelLDiv.text = scoreCount.ToString() + maxText;
		uiLabelNrmLScore.text = scorePoints.ToString() + " P";

		//wait a bit
		yield return new WaitForSeconds(0.05f);

		if (scoreCount >= scoreMax && scoreMax > 0){
			
			shown = 0;
			while (fill <= 1){
				
				uiRPBarLSStar.ValueF = fill;
				uiLabelAddLScore.text = shown.ToString() + " P";
				fill += .01f;
				bonus = 500 * fill;
				shown = (int)bonus;
				yield return new WaitForFixedUpdate();
			}

			uiRPBarLSStar.ValueF = 1;
			uiLabelAddLScore.text = "500 P";
			
		} else {

			uiRPBarLSStar.ValueF = 0;
			uiLabelAddLScore.text = "0 P";
			
		}

		yield return new WaitForSeconds(0.05f);

		// The last three count-ups each have a single target, held in diff.
		diff = localScore;
		shown = 0;
		remain1 = 0;

		// Unlike the loops above, the last branch always adds 1, so this loop always ends once shown
		// reaches diff.
		while (shown < diff){
					
			uiLabelNScore.text = shown.ToString() + " P";
			
			remain1 = diff - shown;
	
			if (remain1 > 1000){
				shown += 500;
			} else if (remain1 > 100){
				shown += 50;
			} else if (remain1 > 10){
				shown += 5;
			} else {
				shown ++;
			}
	
			yield return new WaitForFixedUpdate();
		}

		uiLabelNScore.text = localScore.ToString() + " P";

		diff = oldScore;
		shown = 0;
		remain1 = 0;
		
		while (shown < diff){
			
			uiLabelOScore.text = shown.ToString() + " P";
			
			remain1 = diff - shown;
			
			if (remain1 > 1000){
				shown += 500;
			} else if (remain1 > 100){
				shown += 50;
			} else if (remain1 > 10){
				shown += 5;
			} else {
				shown ++;
			}
			
			yield return new WaitForFixedUpdate();

		}

		uiLabelOScore.text = oldScore.ToString() + " P";

		// The difference counts up only on an improvement; otherwise it stays at 0 and the barrier
		// object is shown instead.
		if (localScore > oldScore){
			diff = localScore - oldScore;
		} else {
			diff = 0;
			pointsBarrier.SetActive(true);
		}

		shown = 0;
		remain1 = 0;
		
		while (shown < diff){
			
			uiLabelDScore.text = shown.ToString() + " P";
			
			remain1 = diff - shown;
			
			if (remain1 > 1000){
				shown += 500;
			} else if (remain1 > 100){
				shown += 50;
			} else if (remain1 > 10){
				shown += 5;
			} else {
				shown ++;
			}
			
			yield return new WaitForFixedUpdate();
			
		}

		uiLabelDScore.text = diff.ToString() + " P";

		if (localScore > oldScore){
			HighScoreTxtFx();
		}

		// Calls the public overload, which hands the final total and local score refresh to the
		// singleton before the share buttons appear.
		ScoreUpdate();

		btnFacebook.gameObject.SetActive(true);
		btnTweeter.gameObject.SetActive(true);
	}

	public void ScoreUpdate(){
		mySingleton.RunTScoreUpdate();
		mySingleton.RunLScoreUpdate();
	}

	/// <summary>
	/// Runs at the end of the results sequence only when localScore beats oldScore; it activates
	/// readyTxtFx's parent as its container.
	/// </summary>
	public void HighScoreTxtFx(){
		readyTxtFx.transform.parent.gameObject.SetActive(true);
		highScoreTxtFx.gameObject.SetActive(true);
		highScoreTxtFx.ResetAnimation();
		highScoreTxtFx.PlayAnimation(0f);
	}

	/// <summary>
	/// Activates the parent container and the effect itself, then restarts the animation from time
	/// 0; GoTxtFx does the same with its own effect.
	/// </summary>
	public void ReadyTxtFx(){
		readyTxtFx.transform.parent.gameObject.SetActive(true);
		readyTxtFx.gameObject.SetActive(true);
		readyTxtFx.ResetAnimation();
		readyTxtFx.PlayAnimation(0f);
	}

	public void GoTxtFx(){
		goTxtFx.transform.parent.gameObject.SetActive(true);
		goTxtFx.gameObject.SetActive(true);
		goTxtFx.ResetAnimation();
		goTxtFx.PlayAnimation(0f);
	}

	/// <summary>
	/// Unlike the other effects it activates no parent, and it marks the run as saved.
	/// </summary>
	public void SavedTxtFx(){
		savedTxtFx.gameObject.SetActive(true);
		savedTxtFx.ResetAnimation();
		savedTxtFx.PlayAnimation(0f);
		isSavedRun = true;
	}

	/// <summary>
	/// Enables the label and tweens its scale over 0.5 seconds from the zero set in ResetValues to
	/// (66, 77, 0).
	/// </summary>
	public void UILabelSaved(){
		uiLabel.enabled = true;
		TweenScale.Begin(uiLabel.gameObject, 0.5f, new Vector3(66,77,0));
	}

	/// <summary>
	/// Returns every results widget to its empty state and hides the barrier, the saved effect and
	/// the share buttons; the level label stays blank until the coroutine rewrites it.
	/// </summary>
	public void ResetValues(){

		pointsBarrier.SetActive(false);
		savedTxtFx.gameObject.SetActive(false);
		btnFacebook.SetActive(false);
		btnTweeter.SetActive(false);

		uiLabel.transform.localScale = Vector3.zero;
		uiLabel.enabled = false;
		isSavedRun = false;

		uiFPBarSweets.ValueF = 0;
		uiFPBarTimer.ValueF = 0;
		uiFPBarLScore.ValueF = 0;

		uiRPBarSStar.ValueF = 0;
		uiRPBarTStar.ValueF = 0;
		uiRPBarLSStar.ValueF = 0;

		uiLabelSDiv.text = "0 / 0";
		uiLabelTDiv.text = "0 / 0";
		uiLabelLDiv.text = "0 / 0";
		
		uiLabelAddSScore.text = "0 P";
		uiLabelAddTScore.text = "0 P";
		uiLabelAddLScore.text = "0 P";

		uiLabelNrmSScore.text = "0 P";
		uiLabelNrmTScore.text = "0 P";
		uiLabelNrmLScore.text = "0 P";

		uiLabelNScore.text = "0 P";
		uiLabelOScore.text = "0 P";
		uiLabelDScore.text = "0 P";

		uiLabelCrtLvl.text = string.Empty;

	}

}
