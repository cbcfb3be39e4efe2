using UnityEngine;
using renraren;

public class Controller : MonoBehaviour {
		
	public bool ControlPower = false;
	Camera camera;
	
	public bool ParabolicVisible = true;
	Vector3 controlPosition = Vector3.zero;

	float maxForce = 45;
	Vector3 parabolicVelocity = Vector3.zero;

	Transform target;

	public bool DragFire = false;
	bool isTouch = false;
	bool isFire = false;

	LineRenderer line;
	Vector3 forceDir;
	float multiple;

	float preDistance;

	Soldiers targetS;
	Soldiers preTargetS;

	bool notTouch = false;

	float fireCameraSize = -1f;
	Vector3 fireCameraPos = Vector3.zero;

	GameManager manager;
	CameraFollow camFlow;

	Vector3 mouseDownPos = Vector3.zero;
	Vector3 preTouchPosition;
	Vector3 originTouchPos;
	int preTouchCount = 0;

	Vector3 zoomPos = Vector3.zero;

	bool follow = false;

	public bool novice = false;

	public static bool Global_Pause = false;
	float preMultiple = 0f;

	float waitTime;

	/// <summary>
	/// 抓UI手指
	/// </summary>
	GameObject touchFinger;
	/// <summary>
	/// 加物件出現UI手指
	/// </summary>
	UIArrow uiTouchFinger;
	public PrincessMono princess;

	public bool NotTouch {
		get {return notTouch;}
	}

	public float FireCameraSize {
		get {return fireCameraSize;}
	}

	public static void Pause () {
		Global_Pause = true;
	}

	public static void Recover () {
		Global_Pause = false;
	}

	void Awake () {
		if (PlayerClass.Global_StageHistory.Count == 0) {
					novice = true;
		}
		else {
					novice = false;
		}
	}
	
	void Start () {
		Global_Pause = false;
		camera = Camera.mainCamera;
		line = gameObject.AddComponent<LineRenderer>();
		line.SetVertexCount(2);
		line.material = ResourcesManagerClass.GetInstance ().Load ("Parabolic", "Prefabs/Dorlerex/Stage/Materials/Parabolic", true) as Material;
		line.SetWidth(2,2);
		line.renderer.enabled = false;

		isFire = true;
		manager = GameManager.Instance;
		camFlow = camera.GetComponent<CameraFollow>();

		if (PlayerClass.Global_Buff[3] == 0) {
			ParabolicVisible = false;
		}
		else {
			ParabolicVisible = true;
		}

		touchFinger = ResourcesManagerClass.GetInstance().Load("TouchFinger", "Prefabs/Dorlerex/Stage/Arrow", true) as GameObject; // 讀取UI手指(從已存在檔中載入)
		uiTouchFinger = ((GameObject)Instantiate(touchFinger, Vector3.zero, Quaternion.identity)).GetComponent<UIArrow>(); //UI手指的UIARROW腳本指向UI的aRROWsCRIPT
	}
	
	void _setup(){
		ControlPower = true;
	}
	
	void Update () {

		if (GameManager.Instance.IsWin () || !RankManager.SetupComplete || RankManager.ReadySwitching || Global_Pause) {
			return;
		}

		_onTouch();
	}

	float deltaTime = 0f;
	float deltaDistance = 0f;
	float deltaSpeed = 0f;

	bool touchStarted = false;

	void _recordTouch (float distance) {
		if (deltaTime > 1) {
			_resetTouch ();
		}
		deltaTime += Time.deltaTime;
		deltaDistance += distance;
		deltaSpeed = deltaDistance / deltaTime;
	}

	void _resetTouch () {
		deltaTime = 0f;
		deltaDistance = 0f;
		deltaSpeed = 0f;
	}

	void _parabolic (Vector3 velocity, Vector3 origin) {

		velocity.z = 0;

		int index = 0;
		float gravity = Physics.gravity.y;
		
		RaycastHit hit;
		Vector3 parabolicPos = origin;
		while (index < 400) {
			float time = Time.deltaTime;
			if (Physics.Raycast (origin, velocity * Time.deltaTime, out hit, Vector3.Distance (origin, origin + velocity * time))) {
				if (hit.transform != target && hit.collider.isTrigger == false) {
					break;
				}
			}
			
			if (Vector3.Distance (origin, parabolicPos) >= 6f) {
				parabolicPos = origin;
				line.SetVertexCount(index + 1);
				line.SetPosition(index++, origin + velocity * time);
				((LineRenderer)line.renderer).material.mainTextureScale = new Vector2((index - 1) * 2, 1);
			}
			
			velocity = new Vector3(velocity.x, velocity.y + gravity * time, velocity.z);
			origin += velocity * time;
		}
	}

	void _canTouch () {
	}

	void _onTouch () {

		if (ControlPower) {
			if (GameUIController.instant != null) {
				if (GameUIController.instant.NowIsUIDragFlg) {
					return;
				}
			}

#if UNITY_STANDALONE_WIN || UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID || UNITY_WEBPLAYER || UNITY_WINRT_METRO


			if (manager.UICamera == null) {
				return;
			}

			Ray ray0 = manager.UICamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit0;
			
			if(Physics.Raycast(ray0, out hit0, 2000f))	{
				if (hit0.transform.tag == "UI") {
					return;
				}
			}
			else {
				if (Input.touchCount != 0) {
					ray0 = manager.UICamera.ScreenPointToRay(Input.GetTouch(0).position);
					
					if(Physics.Raycast(ray0, out hit0, 2000f))	{
						if (hit0.transform.tag == "UI") {
							return;
						}
					}
				}
			}

			if (Application.platform == RuntimePlatform.WindowsEditor || 
			    Application.platform == RuntimePlatform.OSXEditor ||
			    Application.platform == RuntimePlatform.WindowsPlayer ||
			    Application.platform == RuntimePlatform.OSXPlayer
			    ) {

				//缩放
				zoomPos = camera.ScreenToWorldPoint(Input.mousePosition);
				if(Input.GetAxis("Mouse ScrollWheel")!= 0) {
					if (!DragFire) {
						camFlow.Zoom (Input.GetAxis("Mouse ScrollWheel") + 1f , zoomPos);
					}
				}

				//判断手势
				isTouch = Input.GetMouseButton(0);

				if (isTouch) {
					if (notTouch) {
						isTouch = false;
						return;
					}
				}
				else {
					notTouch = false;
				}

				controlPosition = Input.mousePosition;

				if(Input.GetMouseButtonDown(0)) {
					preTouchPosition = Input.mousePosition;
					mouseDownPos = Input.mousePosition + new Vector3 (2f, 2f, 0f);
					_resetTouch ();
					touchStarted = true;
				}
				else if (Input.GetMouseButtonUp(0)) {
					_recordTouch (Mathf.Abs(Input.mousePosition.x - preTouchPosition.x));
					if (touchStarted == true && deltaSpeed >= 10) {
						if (preTouchPosition.x < Input.mousePosition.x) {
							camFlow.OnTheLeft();
						}
						else if (preTouchPosition.x > Input.mousePosition.x) {
							camFlow.OnTheRight();
						}
						else {
							camFlow.SerchFollowPoint();
						}
					}
					else {
						camFlow.SerchFollowPoint();
					}
					touchStarted = false;
				}
				else if (!DragFire && Input.GetMouseButton(0)) {
					_recordTouch (Mathf.Abs(Input.mousePosition.x - preTouchPosition.x));
					_cameraMove(Input.mousePosition);
					return;
				}
			}
			else {
				//判断手势
				isTouch = Input.touchCount == 0 ? false : true;

				if (isTouch) {
					controlPosition = Input.GetTouch(0).position;
					if (notTouch) {
						isTouch = false;
						return;
					}
				}
				else {
					notTouch = false;
				}
				
				switch (Input.touchCount) {
				case 1:
					//滑动
					if (!DragFire) {
						switch (Input.GetTouch(0).phase) {
						case TouchPhase.Moved:
						case TouchPhase.Stationary:
							
							//移动
							if (preTouchCount == 1) {
								_recordTouch (Mathf.Abs (Input.GetTouch (0).position.x - preTouchPosition.x));
								_cameraMove (Input.GetTouch (0).position);
							}
							break;
						case TouchPhase.Began:
							mouseDownPos = Input.GetTouch(0).position + new Vector2 (2f, 2f);
							preTouchPosition = Input.GetTouch(0).position;
							_resetTouch ();
							touchStarted = true;
							break;
						case TouchPhase.Ended:
							_recordTouch (Mathf.Abs(Input.GetTouch (0).position.x - preTouchPosition.x));
							if (touchStarted == true && deltaSpeed >= 10) {
								if (preTouchPosition.x < Input.GetTouch (0).position.x) {
									camFlow.OnTheLeft();
								}
								else if (preTouchPosition.x > Input.GetTouch (0).position.x) {
									camFlow.OnTheRight();
								}
								else {
									camFlow.SerchFollowPoint();
								}
							}
							else {
								camFlow.SerchFollowPoint();
							}
							touchStarted = false;
 							isTouch = false;
							break;
						}
					}
					
					preTouchPosition = Input.GetTouch (0).position;
					preTouchCount = Input.touchCount;
					break;
				case 2:
					//缩放、移动
					if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began) { 
						preDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
					}
					else {
						if (!DragFire) {
							zoomPos = camera.ScreenToWorldPoint ((Input.GetTouch (0).position + Input.GetTouch (1).position) / 2f);
						
							_cameraZoom();
						}
					}
					
					preTouchCount = Input.touchCount;
					return;
				}
			}
#endif
			
			if (isFire == true) {
				if (isTouch) {
					GameUIController.instant.moveChooseRole(false);
				}
				else {
					GameUIController.instant.moveChooseRole(true);
				}

				camFlow.Adsorption();
			}
			else {
			}

			if (follow == true) {
				camFlow.ChangeState (new FollowLeaderState ());
			}
			
			_launch (controlPosition);
		}
	}

	void _launch (Vector3 position) {

		if (!isTouch) {
			_fire(); //發射 對     
			DragFire = false; 
			line.renderer.enabled = false; //軌跡功能關閉
			uiTouchFinger.SetRendererEnable(false); //UI手指功能
			

		}   else {
			if (DragFire) {
				_calculate(position); //按壓顯示抓手中的人物並能調整軌跡
				
			}	else {
				if (targetS != null && targetS.ReadyToAttack () == true) {

					if (targetS.TransformOnAir() == true) {
						if (targetS.ID == 1001) {
							waitTime = targetS.SkillTime - 1.5f;
						} else {
							waitTime = targetS.SkillTime;
						}
						
						if (waitTime < 0f) {
							waitTime = 0f;
						}
					}
					
					Time.timeScale = 1f;
							
				} else {
					
					RaycastHit[] hits;
					Ray ray = camera.ScreenPointToRay(position);
					
					if(isFire) {
						hits = Physics.RaycastAll(ray, 2000f);
						
						for(int i = 0; i < hits.Length; ++i) {
							Transform objectHit = hits[i].transform.root;
								
							if (manager.isLaunch() 
                                && objectHit.tag == "Soldiers" 
                                && manager.SoldiersQueue.CurrentSoldiers() != null 											  
                                && manager.SoldiersQueue.CurrentSoldiers() == objectHit.GetComponent<Soldiers>(	)) { 

								targetS = manager.SoldiersQueue.CurrentSoldiers();
											
								princess.FireSoldiers = targetS;
								target = targetS.transform;
			
								if(!targetS.SwapComplete) {//判斷是否是換人在動作
									return;
								}
								//判斷是否公主在飛行所以 可能是炸彈人
								if (!princess.ReadyKick()) {
									return;
								}

								DragFire = true;
								fireCameraSize = camera.orthographicSize;
								fireCameraPos = camera.transform.position;
								if (ParabolicVisible) {
									line.renderer.enabled = true;
								}

								GameUIController.instant.moveChooseRole(false);
											
								line.SetPosition(0, target.position);
								originTouchPos = camera.ScreenToWorldPoint(new Vector3(position.x + 1f, position.y + 1f, 500f));
											
								line.SetPosition(1, target.position);
							}
						}
					}
				}
			}
		}
	}

	public void GetControlPower () {
		ControlPower = true;
	}

	public void Reset () {
		target = null;
		targetS = null;
		preTargetS = null;
		DragFire = false;
		isFire = true;

		if (IsInvoking ("_checkOnFloor")) {
			CancelInvoke ("_checkOnFloor");
		}
		
		if (IsInvoking ("_transferControlPower")) {
			CancelInvoke ("_transferControlPower");
		}
	}

	void _fire () {

		if (DragFire) {

			if (novice) {
				GameUIController.instant.ActiveBottom ();
			}

			manager.ResetAllBasicAttack();

			InvokeRepeating ("_checkOnFloor", 0.5f, 0.01f);

			princess.Force = forceDir * maxForce * multiple;
			princess.Kick();
			camFlow.SetTarget(fireCameraPos, fireCameraSize, 0.1f);

			isFire = false;

			if (FeedbackClass.Global_Round == 0) {
				FeedbackClass.Global_OnlyOneTypeSoldiers = targetS.ID;   //用來設一開始第一下拖曳投擲的兵
			}
			else {
				if (FeedbackClass.Global_OnlyOneTypeSoldiers != targetS.ID) {
					FeedbackClass.Global_OnlyOneTypeSoldiers = 0;        //這是要判斷小龍軟糖的判別式 只有投出龍王兵
				}
			}
			FeedbackClass.Global_Round++;

			manager.UpdateDrop ();
			GameUIController.instant.moveChooseRole (false);

			waitTime = 1f;
		}
	}

	void _checkOnFloor () {
		if (targetS.ReadyToAttack () == true || targetS.Invincible ()) {
			return;
		}
		Debug.Log ("give manager");
		
		ControlPower = false;
		Invoke("_transferControlPower", waitTime);

		if (preTargetS != null) {
			preTargetS.DestroyLine ();
		}

		isFire = true;
		preTargetS = targetS;
		Time.timeScale = 1f;
		CancelInvoke ("_checkOnFloor");
	}

	void _cancelLanuch () {
		princess.ChangeTarget (princess.OriginPos, 25, 1);
		camFlow.SetTarget(fireCameraPos, fireCameraSize, 0.1f);
		notTouch = true;
		uiTouchFinger.SetRendererEnable(false);
		line.renderer.enabled = false;
		targetS = null;
		DragFire = false;
	}

	void _calculate (Vector3 Pos) {
		
		Vector3 originWorld = camera.ScreenToWorldPoint(new Vector3(Pos.x, Pos.y, target.transform.position.z - camera.transform.position.z));
		Vector3 rotate = mouseDownPos - Pos;
		if (!ParabolicVisible) {
			uiTouchFinger.SetRendererEnable(true);
		}

		multiple = Vector3.Distance(Pos, mouseDownPos) / 100f;
		if (multiple > 1f) {
			multiple = 1f;
		}

		float angle = Vector3.Angle(new Vector3(1f, 0f, rotate.z), rotate);

		if (rotate.y < 0f) {
			angle = -angle;
		}

		if (novice) {
			multiple = 1f;
			if (angle < 40f) {
				rotate = Function_renraren.TRS(new Vector3(1f, 0f, rotate.z), new Vector3(0f, 0f, 40f), Vector3.zero, Vector3.one) * multiple;
			}
			else if (angle > 50) {
				rotate = Function_renraren.TRS(new Vector3(1f, 0f, rotate.z), new Vector3(0f, 0f, 50f), Vector3.zero, Vector3.one) * multiple;
			}
		}

		camFlow.FocusZoom(target.position, multiple * (camFlow.MaxSize - fireCameraSize) + fireCameraSize);
		
		preMultiple = multiple;

		angle = Vector3.Angle(new Vector3(1f, 0f, rotate.z), rotate);

		if (rotate.y < 0f) {
			angle = -angle;
		}

		if (angle < -60f || rotate.x < 0f) {
			_cancelLanuch ();
			return;
		}

		//增加弓
		princess.Back (multiple);
		
		uiTouchFinger.Rotate(angle);

		uiTouchFinger.TouchMove(originWorld + new Vector3(0f, 0f, -20f), multiple);
		uiTouchFinger.SetDirectionPosition(targetS.transform.position + new Vector3(0f, 0f, -20f));
		rotate.Normalize();
		forceDir = rotate;
		
		if (ParabolicVisible) {
			if (parabolicVelocity != forceDir * maxForce * multiple) {
				if (targetS != null) {
					_parabolic (forceDir * maxForce * multiple, targetS.transform.position);
				}
			
				parabolicVelocity = forceDir * maxForce * multiple;
			}
		}
		else {
			line.SetVertexCount(2);
			line.SetPosition(0, target.position);
			line.SetPosition(1, target.position + rotate * 15 * multiple);
		}
	}

	void _cameraZoom () {
		float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

		float scale = preDistance / distance;
		
		camFlow.Zoom (scale, zoomPos);
		
		preDistance = distance;
	}
	
	void _cameraZoom (float scale) {
		camFlow.Zoom (scale, zoomPos);
	}
	
	void _cameraMove () {
		Vector3 position = Input.GetTouch(0).position;
		_cameraMove (position);
	}
	
	void _cameraMove (Vector3 position) {
		Vector3 delta = camera.ScreenToWorldPoint(preTouchPosition) - camera.ScreenToWorldPoint(position);
		camFlow.Move (delta);
		preTouchPosition = position;
	}
	
	void _transferControlPower () {
		if (!manager.First) {
			if (!GameManager.Instance.Pass) {
				camFlow.ChangeState(new CameraFocusZoom(camFlow.MaxSize, camFlow.transform.position + new Vector3(0f, -10f, 0f), 0.5f));
			}
		}

		manager.ControlPower = true;
		ControlPower = false;
		follow = false;
	}
}
