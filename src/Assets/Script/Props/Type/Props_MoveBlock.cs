/*
 * Moves a block back and forth between two endpoints on one axis, using position clips built
 * during setup. setup reads speed, direction and the two endpoints, then builds three legacy clips
 * on moveAnimation. The "start" clip goes from the placed position to the first endpoint, and
 * "left" and "right" go between the endpoints. onStartGame plays "start" and begins animationEnd.
 * That coroutine waits out each clip, flips toLeft, plays the opposite clip plus an optional
 * matching visual clip, and schedules itself again, so the block keeps looping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Props_MoveBlock : Props
{
	/// <summary>
	/// Hides the inherited animation member and plays only the optional BlockMoveLeft and
	/// BlockMoveRight visual clips, while moveAnimation carries the generated position clips.
	/// </summary>
	public new Animation animation;
	public Animation moveAnimation;

	float speed;
	bool isVertical;
	/// <summary>
	/// True while the block is heading toward, or has just reached, the left endpoint; animationEnd
	/// flips it on every leg.
	/// </summary>
	bool toLeft;
	float left; // y or x
	float right; // y or x
	
	public override void setup(PropsServerData propsData) {
		base.setup(propsData);

		// Distance is multiplied by speed to get clip length, so speed is seconds per unit and
		// larger values slow the block: a 4-unit leg at 0.5 lasts 2 seconds.
		speed = getFloatParam(KEY_speed, 0.5f);
		// Directions 3 and 4 move along y and all others along x; 1 and 3 head to the left
		// endpoint first, so the default 0 moves horizontally toward the right endpoint first.
		int direction = getIntParam(KEY_direction, 0);
		isVertical = direction == 3 || direction == 4;
		toLeft = direction == 1 || direction == 3;
		if (isVertical) {
			left = getFloatParam(KEY_y1, 0);
			right = getFloatParam(KEY_y2, 0);
		} else {
			left = getFloatParam(KEY_x1, 0);
			right = getFloatParam(KEY_x2, 0);
		}
		// All three clips must exist before onStartGame plays them, and each is built from the
		// current localPosition, so setup must run while the block is still at its placed
		// position.
		setupStart();
		setupLeft();
		setupRight();
	}

	public override void onStartGame() {
		moveAnimation.Play("start");
		AudioController.PlayBGMEffect("Sounds/SFX Master/ogg/GamePlay/Utilities/stage_moving_wall_ambience_loop", true);
		StartCoroutine("animationEnd", moveAnimation.GetClip("start").length);
	}

	/// <summary>
	/// Turns a y position into a depth value: with map height 20 and y 5, z is -(20 - 5 + 3) = -18
	/// before conversion into this transform's space. It also zeroes localPosition.z first, so the
	/// conversion does not depend on an earlier depth, and setup leaves z at 0 until a clip plays.
	/// </summary>
	float getZ(float y) {
		float z = -1 * (TempSceneController.GetInstance ().mTileMap.height - y + 3);
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, 0);
		z = transform.InverseTransformPoint (new Vector3(0, 0, z)).z;
		return z;
	}

	void setupStart() {
		AnimationCurve curveX = new AnimationCurve();
		AnimationCurve curveY = new AnimationCurve();
		AnimationCurve curveZ = new AnimationCurve();
		float posX = transform.localPosition.x;
		float posY = transform.localPosition.y;
		float posZ = getZ(posY);
		// The fixed axis keeps its current value, while the moving axis targets the left or right
		// endpoint according to toLeft.
		float toX = isVertical ? posX : (toLeft?left:right);
		float toY = isVertical ? (toLeft?left:right) : posY;
		float toZ = getZ(toY);
		float time = Vector2.Distance (new Vector2(posX, posY), new Vector2(toX, toY)) * speed;
		curveX.AddKey (0, posX);
		curveY.AddKey (0, posY);
		curveZ.AddKey (0, posZ);
		curveX.AddKey (time, toX);
		curveY.AddKey (time, toY);
		curveZ.AddKey (time, toZ);
		AnimationClip clip = new AnimationClip();
		clip.legacy = true;
		clip.SetCurve("", typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve("", typeof(Transform), "localPosition.y", curveY);
		clip.SetCurve("", typeof(Transform), "localPosition.z", curveZ);
		moveAnimation.AddClip(clip, "start");
	}

	void setupLeft() {
		AnimationCurve curveX = new AnimationCurve();
		AnimationCurve curveY = new AnimationCurve();
		AnimationCurve curveZ = new AnimationCurve();
		// Builds the leg from the right endpoint to the left one, taking the fixed axis from the
		// placed position. z is recomputed at both ends so depth follows y on vertical moves.
		float posX = isVertical?transform.localPosition.x:right;
		float posY = isVertical?right:transform.localPosition.y;
		float posZ = getZ(posY);
		float toX = isVertical?transform.localPosition.x:left;
		float toY = isVertical?left:transform.localPosition.y;
		float toZ = getZ(toY);
		float time = Vector2.Distance (new Vector2(posX, posY), new Vector2(toX, toY)) * speed;
		curveX.AddKey (0, posX);
		curveY.AddKey (0, posY);
		curveZ.AddKey (0, posZ);
		curveX.AddKey (time, toX);
		curveY.AddKey (time, toY);
		curveZ.AddKey (time, toZ);
		AnimationClip clip = new AnimationClip();
		clip.legacy = true;
		clip.SetCurve("", typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve("", typeof(Transform), "localPosition.y", curveY);
		clip.SetCurve("", typeof(Transform), "localPosition.z", curveZ);
		moveAnimation.AddClip(clip, "left");
	}

	void setupRight() {
		AnimationCurve curveX = new AnimationCurve();
		AnimationCurve curveY = new AnimationCurve();
		AnimationCurve curveZ = new AnimationCurve();
		// Mirror of setupLeft: the leg runs from the left endpoint to the right one.
		float posX = isVertical?transform.localPosition.x:left;
		float posY = isVertical?left:transform.localPosition.y;
		float posZ = getZ(posY);
		float toX = isVertical?transform.localPosition.x:right;
		float toY = isVertical?right:transform.localPosition.y;
		float toZ = getZ(toY);
		float time = Vector2.Distance (new Vector2(posX, posY), new Vector2(toX, toY)) * speed;
		curveX.AddKey (0, posX);
		curveY.AddKey (0, posY);
		curveZ.AddKey (0, posZ);
		curveX.AddKey (time, toX);
		curveY.AddKey (time, toY);
		curveZ.AddKey (time, toZ);
		AnimationClip clip = new AnimationClip();
		clip.legacy = true;
		clip.SetCurve("", typeof(Transform), "localPosition.x", curveX);
		clip.SetCurve("", typeof(Transform), "localPosition.y", curveY);
		clip.SetCurve("", typeof(Transform), "localPosition.z", curveZ);
		moveAnimation.AddClip(clip, "right");
	}

	/// <summary>
	/// Waits out the clip that just started, then plays the opposite leg and restarts itself with
	/// the new clip's length, which keeps the legs alternating.
	/// </summary>
	private IEnumerator animationEnd(float animTime) {
		yield return new WaitForSeconds(animTime);
		// When toLeft is true the block has just reached the left endpoint, so the next leg goes
		// right.
		if (toLeft) {
			toLeft = false;
			moveAnimation.Play ("right");
			// The visual clip is optional; Stop halts whatever visual clip is running before the
			// new one plays.
			if (animation.GetClip ("BlockMoveRight")) {
				animation.Stop ();
				animation.Play ("BlockMoveRight");
			}
			StartCoroutine ("animationEnd", moveAnimation.GetClip ("right").length);
		} else {
			toLeft = true;
			moveAnimation.Play ("left");
			if (animation.GetClip ("BlockMoveLeft")) {
				animation.Stop ();
				animation.Play ("BlockMoveLeft");
			}
			StartCoroutine ("animationEnd", moveAnimation.GetClip ("left").length);
		}
	}
}
