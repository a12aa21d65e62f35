/*
 * Steers the player car in a three-lane runner from two input sources: keys polled in Update when
 * AutoScreenChecker reports a TV screen, and mouse or touch gestures through Unity's collider
 * mouse events. Both paths lead to the same actions: a one-lane horizontal step, or a jump built
 * from two DOTween sequences whose handles are kept in _seqList so a new jump, Init or OnTheTop
 * can kill them. In the scene named "Tutorial", an action is accepted only while a panel is shown
 * and Global._tutorialCarCount names that action. _isJumping, set at launch and cleared when the
 * vertical sequence completes, blocks new jumps mid-air.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TouchScript : MonoBehaviour {
	/// <summary>
	/// Set once a drag has made its lane step, so the rest of the same press cannot step again;
	/// OnMouseUp and Init clear it.
	/// </summary>
	private bool _isDragEnd = false; 
	/// <summary>
	/// True from a jump's launch until its vertical sequence completes, and every jump entry
	/// returns early while it is set. Killing a sequence does not run its completion, so Init and
	/// OnTheTop reset this flag themselves.
	/// </summary>
	private bool _isJumping = false;

	/// <summary>
	/// Last pointer position converted to world space; only its x is compared.
	/// </summary>
	private Vector3 _mousePos;
	
	/// <summary>
	/// Pointer world position at press. OnMouseDown copies it into _endTouchPos as well, so a press
	/// with no drag gives zero displacement and counts as a tap.
	/// </summary>
	private Vector3 _startTouchPos;
	/// <summary>
	/// Latest pointer position during a drag; OnMouseUp compares its x with _startTouchPos.
	/// </summary>
	private Vector3 _endTouchPos;

	private static TouchScript _instance = null;
	/// <summary>
	/// Returns the scene's TouchScript, searching for one on first use; if none exists it creates a
	/// GameObject named "Main Camera" carrying a new component and keeps it across scene loads. The
	/// ! test uses Unity's destroyed-object check, so a destroyed instance is looked up again.
	/// </summary>
	public static TouchScript Instance{
		get{
			if (!_instance) {
				_instance = FindObjectOfType (typeof(TouchScript)) as TouchScript;
				if(!_instance){
					_instance = new GameObject("Main Camera").AddComponent(typeof(TouchScript)) as TouchScript;
					GameObject.DontDestroyOnLoad(_instance);
				}
			}
			return _instance;	
		}
	}

	void Awake () {
	}

	/// <summary>
	/// Polls keys each frame, only on a TV screen while the game is Running. The branches form an
	/// else-if chain, so at most one action runs per frame, with joystick button 0 checked first.
	/// </summary>
	void Update () {
		if(AutoScreenChecker.Instance.IsTv() == false) return;
		if ( Global._gameType != GameType.Running )return;
		
		if(Input.GetKeyDown(KeyCode.JoystickButton0) ) {
			if(_isJumping)return;
			
			// Tutorial gate: input is ignored unless a panel is showing and the current step is a
			// jump step; a matching jump hides the jump panels, sets the scroll speed to 10 and
			// clears the panel flag.
			if(Application.loadedLevelName == "Tutorial") {
				if(!Global._isTutorialPanelOn){
					return;
				}else{
					if(Global._tutorialCarCount == (int)TutorialCarType.Jump
					   || Global._tutorialCarCount == (int)TutorialCarType.BulletJump){
						Global.ScrollSpeed = 10f;
						TutorialUIObjects.Instance._tutorialPanel2.SetActive(false);
						TutorialUIObjects.Instance._tutorialPanel5.SetActive(false);
						
						Global._isTutorialPanelOn = false;
					}else{
						return;
					}
				}
			}
			
			// Stops earlier jump or drop sequences where they are, without completing them, so
			// their tweens cannot compete with the new ones over the car's position and rotation.
			for(int i=0;i<_seqList.Count;i++){
				_seqList[i].Kill(false);
			}
			_isJumping = true;

			// Completes any running punch on the first child at once, so the landing punch starts
			// from its rest pose; the guard skips GetChild on a car with no children.
			if(MyCarScript.Instance.transform.childCount > 0) {
				MyCarScript.Instance.transform.GetChild(0).DOKill(true);
			}
			
			// Vertical arc: up 5 units relative to the current height with an easing-out, then to
			// absolute world y 0. From y 0 the car peaks at 5 after 0.25 s and lands at 0 at 0.5
			// s; from 3.8 it peaks at 8.8 and still lands at 0.
			Sequence s = DOTween.Sequence();
			_seqList.Add(s);
			s.Append(
				MyCarScript.Instance.transform.DOMoveY(5f, 0.25f)
				.SetRelative(true)
				.SetEase(Ease.OutQuad)
			);
			s.Append(
				MyCarScript.Instance.transform.DOMoveY(0f, 0.25f)
				.SetEase(Ease.Linear)
			);
			
			// Pitch runs alongside: to -25 degrees over 0.12 s, to 35 over 0.36 s, then level over
			// 0.02 s, 0.5 s in total, the same length as the vertical arc.
			Sequence s2 = DOTween.Sequence();
			_seqList.Add(s2);
			s2.Append(
				MyCarScript.Instance.transform.DORotate(new Vector3(-25f,0,0), 0.12f)
				.SetEase(Ease.Linear)
			);
			s2.Append(
				MyCarScript.Instance.transform.DORotate(new Vector3(35f,0,0), 0.36f)
				.SetEase(Ease.Linear)
			);
			s2.Append(
				MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.02f)
				.SetEase(Ease.Linear)
			);
			
			// Only the vertical sequence's completion ends the jump: it frees the flag and plays a
			// short downward punch and squash on the first child as a landing bump.
			s.OnComplete(()=>{
				_isJumping = false;
				MyCarScript.Instance.transform.GetChild(0).DOPunchPosition(new Vector3(0, -0.5f, 0), 0.2f, 10, 1);
				MyCarScript.Instance.transform.GetChild(0).DOPunchScale(new Vector3(-0.1f, -0.1f), 0.2f, 10, 1);
			});
		}else if(Input.GetKeyUp(KeyCode.UpArrow) ) {
			if(_isJumping)return;
			
			if(Application.loadedLevelName == "Tutorial") {
				if(!Global._isTutorialPanelOn){
					return;
				}else{
					if(Global._tutorialCarCount == (int)TutorialCarType.Jump
					   || Global._tutorialCarCount == (int)TutorialCarType.BulletJump){
						Global.ScrollSpeed = 10f;
						TutorialUIObjects.Instance._tutorialPanel2.SetActive(false);
						TutorialUIObjects.Instance._tutorialPanel5.SetActive(false);
						
						Global._isTutorialPanelOn = false;
					}else{
						return;
					}
				}
			}
			
			for(int i=0;i<_seqList.Count;i++){
				_seqList[i].Kill(false);
			}
			_isJumping = true;
			
			if(MyCarScript.Instance.transform.childCount > 0) {
				MyCarScript.Instance.transform.GetChild(0).DOKill(true);
			}
			
			Sequence s = DOTween.Sequence();
			_seqList.Add(s);
			s.Append(
				MyCarScript.Instance.transform.DOMoveY(5f, 0.25f)
				.SetRelative(true)
				.SetEase(Ease.OutQuad)
			);
			s.Append(
				MyCarScript.Instance.transform.DOMoveY(0f, 0.25f)
				.SetEase(Ease.Linear)
			);
			
			Sequence s2 = DOTween.Sequence();
			_seqList.Add(s2);
			
			s2.Append(
				MyCarScript.Instance.transform.DORotate(new Vector3(-25f,0,0), 0.12f)
				.SetEase(Ease.Linear)
			);
			s2.Append(
				MyCarScript.Instance.transform.DORotate(new Vector3(35f,0,0), 0.36f)
				.SetEase(Ease.Linear)
			);
			s2.Append(
				MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.02f)
				.SetEase(Ease.Linear)
			);
			
			s.OnComplete(()=>{
				_isJumping = false;
				MyCarScript.Instance.transform.GetChild(0).DOPunchPosition(new Vector3(0, -0.5f, 0), 0.2f, 10, 1);
                MyCarScript.Instance.transform.GetChild(0).DOPunchScale(new Vector3(-0.1f, -0.1f), 0.2f, 10, 1);
			});
		}else if(Input.GetKeyUp(KeyCode.DownArrow) ) {
		}else if(Input.GetKeyDown(KeyCode.LeftArrow) ) {
			// In the tutorial a left press is accepted on the Right, BulletRight and Bullet steps;
			// on the Bullet step it also fires the tutorial bullet.
			if(Application.loadedLevelName == "Tutorial") {
				if(!Global._isTutorialPanelOn){
					return;
				}else{
					if(Global._tutorialCarCount == (int)TutorialCarType.Right
					   || Global._tutorialCarCount == (int)TutorialCarType.BulletRight
					   || Global._tutorialCarCount == (int)TutorialCarType.Bullet){
						Global.ScrollSpeed = 10f;
						TutorialUIObjects.Instance._tutorialPanel0.SetActive(false);
						TutorialUIObjects.Instance._tutorialPanel4.SetActive(false);
						TutorialUIObjects.Instance._tutorialPanel6.SetActive(false);

						if(Global._tutorialCarCount == (int)TutorialCarType.Bullet){
							TutorialBullet.Instance.ShootBullet();
						}

						Global._isTutorialPanelOn = false;
					}else{
						return;
					}
				}
			}
			
			// One lane per press: Center goes to Left at x -3.9, Right goes to Center at 0, and
			// Left does nothing. Earlier tweens on the car are killed in place so the 0.3 s slide
			// starts from where it is. The yaw tilts to -25 degrees for 0.15 s, and a second tween
			// delayed by 0.15 s straightens it, ending with the slide.
			if(MyCarScript.Instance._currentPos == MyCarPos.Center) {
				MyCarScript.Instance._currentPos = MyCarPos.Left;
				MyCarScript.Instance.transform.DOKill(false);
				MyCarScript.Instance.transform.DOMoveX(-3.9f, 0.3f);
				
				MyCarScript.Instance.transform.DORotate(new Vector3(0,-25f,0), 0.15f);
				MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.15f).SetDelay(0.15f);

                SoundResource.Instance.OnCarPass();
			}else if(MyCarScript.Instance._currentPos == MyCarPos.Right) {
				MyCarScript.Instance._currentPos = MyCarPos.Center;
				MyCarScript.Instance.transform.DOKill(false);
				MyCarScript.Instance.transform.DOMoveX(0, 0.3f);
				
				MyCarScript.Instance.transform.DORotate(new Vector3(0,-25f,0), 0.15f);
				MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.15f).SetDelay(0.15f);

                SoundResource.Instance.OnCarPass();
            }
		}else if(Input.GetKeyDown(KeyCode.RightArrow) ) {
			// A right press is accepted in the tutorial on the Left and BulletLeft steps.
			if(Application.loadedLevelName == "Tutorial") {
				if(!Global._isTutorialPanelOn){
					return;
				}else{
					if(Global._tutorialCarCount == (int)TutorialCarType.Left
					   || Global._tutorialCarCount == (int)TutorialCarType.BulletLeft){
						Global.ScrollSpeed = 10f;
						TutorialUIObjects.Instance._tutorialPanel1.SetActive(false);
						TutorialUIObjects.Instance._tutorialPanel3.SetActive(false);
						
						Global._isTutorialPanelOn = false;
					}else{
						return;
					}
				}
			}
			
			// Mirror of the left case: Center goes to Right at 3.9, Left returns to Center, Right
			// does nothing, and the tilt is +25 degrees.
			if(MyCarScript.Instance._currentPos == MyCarPos.Center) {
				MyCarScript.Instance._currentPos = MyCarPos.Right;
				MyCarScript.Instance.transform.DOKill(false);
				MyCarScript.Instance.transform.DOMoveX(3.9f, 0.3f);
				
				MyCarScript.Instance.transform.DORotate(new Vector3(0,25f,0), 0.15f);
				MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.15f).SetDelay(0.15f);

                SoundResource.Instance.OnCarPass();
            }else if(MyCarScript.Instance._currentPos == MyCarPos.Left) {
				MyCarScript.Instance._currentPos = MyCarPos.Center;
				MyCarScript.Instance.transform.DOKill(false);
				MyCarScript.Instance.transform.DOMoveX(0, 0.3f);
				
				MyCarScript.Instance.transform.DORotate(new Vector3(0,25f,0), 0.15f);
				MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.15f).SetDelay(0.15f);

                SoundResource.Instance.OnCarPass();
            }
		}
		
	}

	/// <summary>
	/// Returns the controller to idle by killing every stored sequence and clearing both flags, so
	/// no jump is in progress and the next drag can step lanes.
	/// </summary>
	public void Init(){
		for(int i=0;i<_seqList.Count;i++){
			_seqList[i].Kill(false);
		}
		
		_isJumping = false;
		_isDragEnd = false;
	}

	/// <summary>
	/// Sequences created by jumps and MoveDown; each new jump, Init and OnTheTop kill every entry.
	/// </summary>
	private List<Sequence> _seqList = new List<Sequence>();

	/// <summary>
	/// Unity calls this when a press lands on this object's collider; the z of -10 is passed to
	/// ScreenToWorldPoint as the camera distance.
	/// </summary>
	void OnMouseDown() {
		if ( Global._gameType == GameType.Running ) {
			_mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -10.0f));
			_startTouchPos = _mousePos;
			_endTouchPos = _mousePos;
		}
	}
	
	/// <summary>
	/// Runs each frame of a drag; a horizontal move beyond 0.35 world units from the press triggers
	/// one lane step.
	/// </summary>
	void OnMouseDrag() {
		if ( Global._gameType == GameType.Running ) {
			if(_isDragEnd)return;
		
			_mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -10.0f));
			_endTouchPos = _mousePos;
			
			// Moving right by more than 0.35 steps the car toward Left at x -3.9, with the same
			// tutorial gate and lane rules as the left arrow. Example: start x 1.0 and current x
			// 1.4 give 0.4, so the step happens; at 1.3 it does not yet.
			if(_endTouchPos.x - _startTouchPos.x > 0.35f) {
				if(Application.loadedLevelName == "Tutorial") {
					if(!Global._isTutorialPanelOn){
						return;
					}else{
						if(Global._tutorialCarCount == (int)TutorialCarType.Right
						   || Global._tutorialCarCount == (int)TutorialCarType.BulletRight
						   || Global._tutorialCarCount == (int)TutorialCarType.Bullet){
							Global.ScrollSpeed = 10f;
							TutorialUIObjects.Instance._tutorialPanel0.SetActive(false);
							TutorialUIObjects.Instance._tutorialPanel4.SetActive(false);
							TutorialUIObjects.Instance._tutorialPanel6.SetActive(false);

							if(Global._tutorialCarCount == (int)TutorialCarType.Bullet){
								TutorialBullet.Instance.ShootBullet();
							}

							Global._isTutorialPanelOn = false;
						}else{
							// This return comes before _isDragEnd is set, so later frames of the
							// same drag are checked again.
							return;
						}
					}
				}
				
				if(MyCarScript.Instance._currentPos == MyCarPos.Center) {
					MyCarScript.Instance._currentPos = MyCarPos.Left;
					MyCarScript.Instance.transform.DOKill(false);
					MyCarScript.Instance.transform.DOMoveX(-3.9f, 0.3f);

					MyCarScript.Instance.transform.DORotate(new Vector3(0,-25f,0), 0.15f);
					MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.15f).SetDelay(0.15f);

                    SoundResource.Instance.OnCarPass();
                }else if(MyCarScript.Instance._currentPos == MyCarPos.Right) {
					MyCarScript.Instance._currentPos = MyCarPos.Center;
					MyCarScript.Instance.transform.DOKill(false);
					MyCarScript.Instance.transform.DOMoveX(0, 0.3f);
					
					MyCarScript.Instance.transform.DORotate(new Vector3(0,-25f,0), 0.15f);
					MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.15f).SetDelay(0.15f);

                    SoundResource.Instance.OnCarPass();
                }
				
				_isDragEnd = true;
				
			}else if(_endTouchPos.x - _startTouchPos.x < -0.35f) {
				// Moving left by more than 0.35 steps toward Right at x 3.9, gated like the right
				// arrow.
				if(Application.loadedLevelName == "Tutorial") {
					if(!Global._isTutorialPanelOn){
						return;
					}else{
						if(Global._tutorialCarCount == (int)TutorialCarType.Left
						   || Global._tutorialCarCount == (int)TutorialCarType.BulletLeft){
							Global.ScrollSpeed = 10f;
							TutorialUIObjects.Instance._tutorialPanel1.SetActive(false);
							TutorialUIObjects.Instance._tutorialPanel3.SetActive(false);
							
							Global._isTutorialPanelOn = false;
						}else{
							return;
						}
					}
				}
				
				if(MyCarScript.Instance._currentPos == MyCarPos.Center) {
					MyCarScript.Instance._currentPos = MyCarPos.Right;
					MyCarScript.Instance.transform.DOKill(false);
					MyCarScript.Instance.transform.DOMoveX(3.9f, 0.3f);
					
					MyCarScript.Instance.transform.DORotate(new Vector3(0,25f,0), 0.15f);
					MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.15f).SetDelay(0.15f);

                    SoundResource.Instance.OnCarPass();
                }else if(MyCarScript.Instance._currentPos == MyCarPos.Left) {
					MyCarScript.Instance._currentPos = MyCarPos.Center;
					MyCarScript.Instance.transform.DOKill(false);
					MyCarScript.Instance.transform.DOMoveX(0, 0.3f);
					
					MyCarScript.Instance.transform.DORotate(new Vector3(0,25f,0), 0.15f);
					MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.15f).SetDelay(0.15f);

                    SoundResource.Instance.OnCarPass();
                }
				
				_isDragEnd = true;
			}
		}
	}
	
	/// <summary>
	/// Ends the press and lets the next drag step again. A release whose total horizontal movement
	/// stays within 0.35 either way is a tap and jumps: start 1.0 and end 1.2 give 0.2, a tap,
	/// while end 1.5 gives 0.5 and was already handled as a lane step during the drag.
	/// </summary>
	void OnMouseUp() {
		if ( Global._gameType == GameType.Running ) {
			_isDragEnd = false;
			
			if(_endTouchPos.x - _startTouchPos.x <= 0.35f && _endTouchPos.x - _startTouchPos.x >= -0.35f) {
				if(_isJumping)return;

				if(Application.loadedLevelName == "Tutorial") {
					if(!Global._isTutorialPanelOn){
						return;
					}else{
						if(Global._tutorialCarCount == (int)TutorialCarType.Jump
						   || Global._tutorialCarCount == (int)TutorialCarType.BulletJump){
							Global.ScrollSpeed = 10f;
							TutorialUIObjects.Instance._tutorialPanel2.SetActive(false);
							TutorialUIObjects.Instance._tutorialPanel5.SetActive(false);
							
							Global._isTutorialPanelOn = false;
						}else{
							return;
						}
					}
				}
				
				for(int i=0;i<_seqList.Count;i++){
					_seqList[i].Kill(false);
				}
				_isJumping = true;

				if(MyCarScript.Instance.transform.childCount > 0) {
					MyCarScript.Instance.transform.GetChild(0).DOKill(true);
				}
				
				Sequence s = DOTween.Sequence();
				_seqList.Add(s);
				s.Append(
					MyCarScript.Instance.transform.DOMoveY(5f, 0.25f)
					.SetRelative(true)
					.SetEase(Ease.OutQuad)
				);
				s.Append(
					MyCarScript.Instance.transform.DOMoveY(0f, 0.25f)
					.SetEase(Ease.Linear)
				);
				
				Sequence s2 = DOTween.Sequence();
				_seqList.Add(s2);
				s2.Append(
					MyCarScript.Instance.transform.DORotate(new Vector3(-25f,0,0), 0.12f)
					.SetEase(Ease.Linear)
				);
				s2.Append(
					MyCarScript.Instance.transform.DORotate(new Vector3(35f,0,0), 0.36f)
					.SetEase(Ease.Linear)
				);
				s2.Append(
					MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.02f)
					.SetEase(Ease.Linear)
				);
				
				s.OnComplete(()=>{
					_isJumping = false;
					MyCarScript.Instance.transform.GetChild(0).DOPunchPosition(new Vector3(0, -0.5f, 0), 0.2f, 10, 1);
					MyCarScript.Instance.transform.GetChild(0).DOPunchScale(new Vector3(-0.1f, -0.1f), 0.2f, 10, 1);
				});
			}
		}
	}

	/// <summary>
	/// Kills running jump sequences, clears the jump flag, then puts the car at height 3.8 with no
	/// tilt at once through zero-length tweens and plays the landing punch. The 3.8 height is above
	/// the 3.7 that MoveDown requires.
	/// </summary>
	public void OnTheTop(){
		_isJumping = false;

		for(int i=0;i<_seqList.Count;i++){
			_seqList[i].Kill(false);
		}
		
		MyCarScript.Instance.transform.DOMoveY(3.8f, 0f);
		MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0f);

		MyCarScript.Instance.transform.GetChild(0).DOKill(true);
		MyCarScript.Instance.transform.GetChild(0).DOPunchPosition(new Vector3(0, -0.5f, 0), 0.2f, 10, 1);
		MyCarScript.Instance.transform.GetChild(0).DOPunchScale(new Vector3(-0.1f, -0.1f), 0.2f, 10, 1);
	}

	/// <summary>
	/// Drops the car to world y 0 over 0.25 s while pitching forward 25 degrees and back level,
	/// also 0.25 s in total. It does nothing mid-jump or when the car is below height 3.7, so it
	/// acts after OnTheTop has placed the car at 3.8.
	/// </summary>
	public void MoveDown(){
		if(_isJumping)return;
		
		if(MyCarScript.Instance.transform.position.y < 3.7f)return;
		
		if(MyCarScript.Instance.transform.childCount > 0) {
			MyCarScript.Instance.transform.GetChild(0).DOKill(true);
		}
		
		Sequence s = DOTween.Sequence();
		_seqList.Add(s);
		s.Append(
			MyCarScript.Instance.transform.DOMoveY(0f, 0.25f)
			.SetEase(Ease.Linear)
			);
		
		Sequence s2 = DOTween.Sequence();
		_seqList.Add(s2);
		s2.Append(
			MyCarScript.Instance.transform.DORotate(new Vector3(25f,0,0), 0.23f)
			.SetEase(Ease.Linear)
			);
		s2.Append(
			MyCarScript.Instance.transform.DORotate(new Vector3(0,0,0), 0.02f)
			.SetEase(Ease.Linear)
			);
		
		// Completion plays the same landing punch and squash on the first child as a jump.
		s.OnComplete(()=>{
			_isJumping = false;
			MyCarScript.Instance.transform.GetChild(0).DOPunchPosition(new Vector3(0, -0.5f, 0), 0.2f, 10, 1);
			MyCarScript.Instance.transform.GetChild(0).DOPunchScale(new Vector3(-0.1f, -0.1f), 0.2f, 10, 1);
		});
	}
}
