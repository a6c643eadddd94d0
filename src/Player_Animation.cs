/*
 * Adds footstep events to the clips walk1 to walk3 at startup and forwards them to the parent's
 * Player_Control.
 */
using UnityEngine;

public class Player_Animation : MonoBehaviour
{
	public Player_Control playerControl;

	private void Awake ()
	{
		if (this.playerControl == null) {
			this.playerControl = this.transform.parent.GetComponent<Player_Control> ();
		}

		AnimationEvent myEvent = new AnimationEvent ();
		string clipName = "walk";
		// i runs 1 to 3; walk2 calls FootStepSlow, the others FootStepNorm. Events sit at 1/8,
		// 3/8, 5/8 and 7/8 of the clip, so a 0.8 s clip steps at 0.1, 0.3, 0.5 and 0.7 s.
		for (int i = 1; i < 4; i++) {
			if (i != 2) {
				myEvent.functionName = "FootStepNorm";
			} else {
				myEvent.functionName = "FootStepSlow";
			}
			clipName = "walk" + i;
			myEvent.time = this.animation [clipName].clip.length / 8;
			this.animation [clipName].clip.AddEvent (myEvent);
			myEvent.time = this.animation [clipName].clip.length / 8 * 3;
			this.animation [clipName].clip.AddEvent (myEvent);
			myEvent.time = this.animation [clipName].clip.length / 8 * 5;
			this.animation [clipName].clip.AddEvent (myEvent);
			myEvent.time = this.animation [clipName].clip.length / 8 * 7;
			this.animation [clipName].clip.AddEvent (myEvent);
		}
	}

	public void FootStepNorm ()
	{
		this.playerControl.FootStepNorm ();
	}

	public void FootStepSlow ()
	{
		this.playerControl.FootStepSlow ();
	}
}
