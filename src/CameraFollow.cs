/*
 * Drives the orthographic main camera. Each Update first advances any timed zoom, then runs the
 * current state's Excute if a state is set or else the default Following, then applies shake and
 * advances the mask timer. SetTarget starts a move toward a Transform or a fixed point, and
 * Following steps toward it until arrival, when FollowComplete is set and the nearest follow point
 * is chosen. Adsorption and Move pan along the level's follow points, and most moves end in
 * _positionLimit, which clamps x to the map. A mask object gives full-screen fade and flash
 * effects run by Invoke timers.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	/// <summary>
	/// Speed used when SetTarget gets no time, and by Adsorption each time it runs.
	/// </summary>
	private const float ORIGINMOVESPEED = 80;
	/// <summary>
	/// followType values; the initial -1 matches neither, so Following moves nothing before the
	/// first SetTarget.
	/// </summary>
	private const int FOLLOWTRANSFORM = 1;
	private const int FOLLOWPOSITION = 2;

	public float MaxSize = 50;
	public float MinSize = 24;
	public float MoveSpeed = 40;
	private Vector3 targetpos = Vector3.zero;
	
	private Transform target;
	private Vector3 moveDir = Vector3.right;
	private int followType = -1;
	public GameManager Manager;
	private Camera camera;
	/// <summary>
	/// True when no move is in progress; Following returns at once while it is set.
	/// </summary>
	public bool FollowComplete;
	

	/// <summary>
	/// While non-null, Update runs this state's Excute in place of Following.
	/// </summary>
	private CameraStateAbstract currentState;

	private Vector3 shakePos = Vector3.zero;
	public CameraFollowPointClass FollowPoint;
	/// <summary>
	/// Index into FollowPoint.PointList of the point to rest on; -1 until SerchFollowPoint finds
	/// one.
	/// </summary>
	private int followSubscript = -1;
	private bool zoomComplete = true;//缩放完成
	public Field f;

	private float offsetY;
	private float originY;
	private float preoffset;
	/// <summary>
	/// Horizontal gap to a Transform target, taken in SetTarget; a soldier target is followed at
	/// this gap.
	/// </summary>
	private float distance;
	private bool isSoldiers = false;

	private const float shakeNumMax = 0.3f;
	private const int shakeArea = 1;	//抖动范围检测
	/// <summary>
	/// Screen distance to the target when SetTarget ran; a timed Vector3 target's speed is this
	/// over the time.
	/// </summary>
	private float originDistance = -1;//buffmodel的起始距离
	private float dstSize = -1;
	/// <summary>
	/// Static so Shake can start it without a reference; the instance's shakeNum times it.
	/// </summary>
	private static bool shake = false;
	private float shakeNum;

	private static float amplitude = 0.5f;
	private static CameraFollow instance;
	private float zoomTime;
	private float zoomTimeLimit;
	private float originSize;
	public GameObject MaskMat;
	private float maskAlpha = 0.5f;
	private bool flicker = false;
	private float maskTime = 1;
	private float maskTimeLimit = 1;
	//设置透明度
	private void _setMaskAlpha(float alpha)
	{
		// _flashing reads the alpha back from the material, not from this field.
		maskAlpha = alpha;
		MaskMat.renderer.material.SetFloat("_MainAlpha",maskAlpha);
	}
	//设置颜色
	private void _setMaskColor(Color color)
	{
		MaskMat.renderer.material.SetColor("_MainColor",color);
	}

	public void ChangeState(CameraStateAbstract state)
	{
		// The old state's Exit runs before the new state's Enter; passing null returns the camera
		// to Following each Update.
		if(currentState != null)
			currentState.Exit(this);
		currentState = state;
		if(currentState!=null)
			currentState.Enter(this);
	}
	public void SetMaskDepth(float d)
	{
		Vector3 pos = MaskMat.transform.position;
		MaskMat.transform.position = new Vector3(pos.x,pos.y,d);
		
		
	}

	//追踪速度,镜头缩放
	private void _monitoringTransform(Transform targetTransform)
	{
		// Predicts the target's next-frame position from its rigidbody velocity. Above 75% of
		// screen height, size grows by the fraction of the top quarter exceeded: pixelHeight 800
		// gives threshold 600, a point at y 700 gives 100/200 = 0.5, so size 30 becomes 45 before
		// the clamp.
		Vector3 velocity = targetTransform.rigidbody.velocity;
		Vector3 curWorlPos = targetTransform.position;
		Vector3 nextPos = targetTransform.position + velocity * Time.deltaTime;
		Vector3 screenPos = camera.WorldToScreenPoint(nextPos);

		//屏幕的75%
		if(screenPos.y > camera.pixelHeight*0.75f)
		{
			float underPercent = Mathf.Abs(screenPos.y - camera.pixelHeight*0.75f);
			camera.orthographicSize += camera.orthographicSize * (underPercent / (camera.pixelHeight*0.25f));
			camera.orthographicSize = Mathf.Clamp(camera.orthographicSize,MinSize,MaxSize);
		}
		else if(camera.orthographicSize != originSize)
		{
			// Below the line size shrinks by the same ratio of the gap under it, but not below
			// originSize: y 500 gives 0.5, so size 40 would drop to 20 and is clamped up to
			// originSize.
			float underPercent = Mathf.Abs(screenPos.y - camera.pixelHeight*0.75f);
			camera.orthographicSize -= camera.orthographicSize * (underPercent / (camera.pixelHeight*0.25f));
			SysFunctionClass.VALVILIX(originSize.ToString());
			camera.orthographicSize= Mathf.Clamp(camera.orthographicSize,originSize,MaxSize);
		}
	}

	private void _followTransform(bool strict = false)
	{
		// The division by timeScale below needs it nonzero.
		if(target == null || Time.timeScale == 0)
			return;
		Vector3 targetScreenPos = camera.transform.position;
		// The aim is the target shifted right by distance; y is dropped unless strict, so by
		// default the camera pans only horizontally.
		Vector3 targetDirection = (target.position + new Vector3(distance,0,0) - targetScreenPos);
		if(!strict)
			targetDirection.y = 0;
		targetDirection.z = 0;
		targetDirection.Normalize();
		// Dividing by timeScale gives real elapsed time, so speed holds under slow motion.
		float deltaTime = Time.deltaTime/Time.timeScale;
		if(target == null)
			FollowComplete = true;
		if(isSoldiers)
		{
			Soldiers soldiers = target.root.GetComponent<Soldiers>();
			// If one step right would carry the camera past the kept gap, it snaps to target x +
			// distance instead.
			if(Mathf.Abs(targetScreenPos.x+MoveSpeed*deltaTime - target.position.x) > distance)
			{
				this.transform.position = new Vector3(target.position.x + distance,targetScreenPos.y,targetScreenPos.z);
				Vector3 preMove = this.transform.position;
				this.transform.position = _positionLimit(this.transform.position);
				_followAndZoom(target.position);
				_monitoringTransform(target);
				// Following ends when the soldier can't attack, is invincible, or the map-edge
				// clamp moved x; the nearest follow point is then chosen and the target dropped.
				if(!soldiers.ReadyToAttack()||soldiers.Invincible() ||this.transform.position.x != preMove.x)
				{
					FollowComplete = true;
					SerchFollowPoint();
					target = null;
					return;
				}
			}
			else
			{
				camera.transform.Translate(targetDirection*MoveSpeed*deltaTime,Space.World);
				_followAndZoom(target.position);
				Vector3 preMove = this.transform.position;
				this.transform.position = _positionLimit(this.transform.position);
				_monitoringTransform(target);
				if(this.transform.position.x != preMove.x)
				{
					FollowComplete = true;
					SerchFollowPoint();
					target = null;
					return;
				}
			}
		}
		else
		{
			// Other targets snap once within one step; this branch uses scaled deltaTime, unlike
			// the soldier branch.
			if(Mathf.Abs(targetScreenPos.x - target.position.x) <= MoveSpeed*Time.deltaTime)
			{
				camera.transform.position = new Vector3(target.position.x,targetScreenPos.y,targetScreenPos.z);
				_followAndZoom(target.position);
				FollowComplete = true;
				SerchFollowPoint();
				target = null;
			}
			else
			{
				camera.transform.Translate(targetDirection*MoveSpeed*Time.deltaTime);
				_followAndZoom(target.position);
			}
			this.transform.position = _positionLimit(this.transform.position);
		
		}	
	}

	private void _followPosition(bool strict = false)
	{

		Vector3 targetScreenPos = camera.transform.position;
		Vector3 targetDirection = (targetpos - targetScreenPos);
		targetDirection.z = 0;
		targetDirection.Normalize();
		float deltaTime = Time.deltaTime/Time.timeScale;
		float beforeDistance = _distanceOnScreen(targetpos);
		if(beforeDistance <= MoveSpeed*deltaTime)
		{
			camera.transform.position = new Vector3(targetpos.x,targetpos.y,targetScreenPos.z);
			_followAndZoom(targetpos);
			FollowComplete = true;
			SerchFollowPoint();
		}
		else
		{
			camera.transform.Translate(targetDirection*MoveSpeed*deltaTime);
			_followAndZoom(targetpos);
			// An unchanged distance after a step means no progress, so the move counts as
			// complete.
			if(_distanceOnScreen(targetpos) == beforeDistance)
			{
				FollowComplete = true;
				SerchFollowPoint();
			}
		}
		Vector3 preMove = this.transform.position;
		this.transform.position = _positionLimit(this.transform.position);
		// If the map-edge clamp changed x, the move also ends.
		if(preMove.x != this.transform.position.x)
		{
			FollowComplete = true;
			SerchFollowPoint();
			return;
		}
	}

	/// <summary>
	/// 追踪炸弹人物对象
	/// </summary>
	public void Following(bool strict = false)
	{
		// Holding the primary mouse button pauses following, unless the controller's NotTouch or
		// the game's Pass is set.
		if(FollowComplete || (Input.GetMouseButton(0) && !Manager.Controller.NotTouch &&!GameManager.Instance.Pass))
			return;
		
		if(followType == FOLLOWTRANSFORM)
			_followTransform(strict);
		else if(followType == FOLLOWPOSITION)
			_followPosition(strict);
	}

	void Awake()
	{
		camera = Camera.mainCamera;

		// Inspector values for MaxSize and MinSize are replaced here, and the camera starts fully
		// zoomed out.
		MaxSize = 48f;
		MinSize = 20f;
		camera.orthographicSize = MaxSize;
		instance = this;

	}

	void Start()
	{
		Manager = GameManager.Instance;
		offsetY = 0;
		// No move runs until SetTarget clears this.
		FollowComplete = true;
		SetMaskDepth(800f);
	}

	/// <summary>
	/// 抖动特效
	/// </summary>
	public static void Shake(float amp = 0.5f)
	{
		if(instance == null)
			return;
		// A call during a shake restarts its timer with the new amplitude.
		shake = true;
		instance.shakeNum = 0;
		amplitude = amp;
	}
	
	private void _shaking( )
	{

		if(!shake)
			return;
		// Stops after shakeNumMax seconds of real time.
		if(shakeNum >= shakeNumMax)
		{	
			shake = false;
			shakeNum = 0;
			this.CancelInvoke("_shaking");
			return;
		}
		// Alternates up and down by amplitude on even and odd frames, so each pair of frames nets
		// zero.
		if(Time.frameCount % 2 == 0)
			this.transform.Translate(Vector3.up * amplitude,Space.World);
		else
			this.transform.Translate(Vector3.down * amplitude,Space.World);
		shakeNum += Time.deltaTime/Time.timeScale;
	}

	//移动限制
	private Vector3 _positionLimit(Vector3 pos)
	{

		// Without loaded level data, positions pass unclamped.
		if(Manager.Rank.XmlLoader == null)
			return pos;

		// curField is 1-based, hence the -1.
		float mapWidth = Manager.Rank.XmlLoader.CheckPointList[Manager.Rank.curField-1].MapWidth/2;
		float mapHeight = 1536 / 2;
		
		float orthoSize = camera.orthographicSize;
		float width = 32f * 4 / 3 * (camera.GetScreenWidth()/camera.GetScreenHeight() / (4f/3));
		// Half the visible width grows with orthographic size, so zooming out narrows the allowed
		// x range.
		float cameraWidth = width*orthoSize / 2f;
		float originleft = -cameraWidth;
		float height = 25 * 13/10;
		float cameraHeight = height*orthoSize / 2f;
		float originBtm = -cameraHeight;

		float minX = (-mapWidth-originleft) / (MaxSize/orthoSize*Manager.Rank.XmlLoader.TileWidth);
		float maxX = (mapWidth-cameraWidth) / (MaxSize/orthoSize*Manager.Rank.XmlLoader.TileWidth);
		
		float minY = (-mapHeight-originBtm)/ (MaxSize/orthoSize*Manager.Rank.XmlLoader.TileHeight);
		float maxY = (mapHeight-cameraHeight) /(MaxSize/orthoSize*Manager.Rank.XmlLoader.TileHeight);
		
		// Multiplying by MaxSize/orthoSize cancels the same factor in the divisions above, leaving
		// (±mapWidth ∓ cameraWidth) / TileWidth: mapWidth 1000, cameraWidth 400, TileWidth 2 gives
		// x in [-300, 300].
		minX *= MaxSize/orthoSize;
		maxX *= MaxSize/orthoSize;
		minY *= MaxSize/orthoSize;
		maxY *= MaxSize/orthoSize;

		// Only x is clamped; y and z pass through.
		pos.x = Mathf.Clamp(pos.x,minX,maxX);
		return pos;
	}

	void Update()
	{
		// Zoom runs first, so the state or Following sees this frame's size; shake runs after
		// movement so its offset sits on top.
		_lerpZoom();
		if(currentState != null)
			currentState.Excute(this);
		else
			this.Following();
		
		_shaking();
		
		if(flicker)
			maskTime += Time.deltaTime / Time.timeScale;
	}




	/// <summary>
	/// 转换军队坐标到镜头控制器的坐标
	/// </summary>
	/// <returns>The army.</returns>
	public Vector3 TransformArmy(Vector3 army,float camerasize = -1)
	{
		if(camerasize == -1)
			camerasize = this.camera.orthographicSize;
		// Shifts right 0.9 per unit of size above MinSize and down 0.4 per unit below MaxSize:
		// size 48 with Min 20 and Max 48 gives +25.2 x and 0 y.
		army += new Vector3((camerasize - MinSize) * 0.9f,(camerasize - MaxSize) * 0.4f,0);
		return army;
	}

	/// <summary>
	/// 追踪最近的数据点
	/// </summary>
	public void SerchFollowPoint()
	{
		// The far-off start lets any nearby candidate win the first comparison.
		Vector3 resultFollowPoint = new Vector3(1000000,0,0);
		float distance = 268435456f;
		Vector3 currentPos = this.transform.position;
		// With no follow points, or an empty list, followSubscript keeps its value.
		if(FollowPoint == null)
			return;
		for(int i=0;i<FollowPoint.PointList.Count;i++)
		{
			Vector2 ratio = Manager.Rank.ProportionOfTheScreen(FollowPoint.PointList[i],f);
			Vector3 pos = Manager.Rank.ScreenToWorldPoint(new Vector3(ratio.x,ratio.y,0),f);
			// Point 0 is shifted by TransformArmy, as in Adsorption and Move.
			if(i == 0)
				pos = TransformArmy(pos);
			currentPos.z = 0;
			if(Vector3.Distance(pos,currentPos) < Vector3.Distance(resultFollowPoint,currentPos))
			{
				resultFollowPoint = pos;
				distance = Vector3.Distance(pos,currentPos);
				followSubscript = i;
			}
		}
	}
	
	/// <summary>
	/// 针对镜头的Z轴为最左边
	/// </summary>
	public void OnTheRight()
	{
		// Advances once the camera x passes the current point; stops at the last index.
		if(FollowPoint.PointList.Count - 1 <= followSubscript)
			return;
		Vector2 ratio = Manager.Rank.ProportionOfTheScreen(FollowPoint.PointList[followSubscript],f);
		Vector3 pos = Manager.Rank.ScreenToWorldPoint(new Vector3(ratio.x,ratio.y,0),f);
		
		if(this.transform.position.x > pos.x)
			followSubscript ++;
	}

	/// <summary>
	/// 针对镜头的Z轴为最左边
	/// </summary>
	public void OnTheLeft()
	{
		// Steps back once the camera x is left of the current point; stops at index 0.
		if(followSubscript <= 0)
			return;
		Vector2 ratio = Manager.Rank.ProportionOfTheScreen(FollowPoint.PointList[followSubscript],f);
		Vector3 pos = Manager.Rank.ScreenToWorldPoint(new Vector3(ratio.x,ratio.y,0),f);

		if(this.transform.position.x < pos.x)
			followSubscript --;
	}
	
	public void Adsorption()
	{
		// Drifts only when nothing is touched, no follow is running, the game is neither won nor
		// passed, and follow points exist.
		if(Input.GetMouseButton(0) || Input.touchCount != 0 ||!FollowComplete || GameManager.Instance.IsWin() || GameManager.Instance.Pass || FollowPoint == null)
			return;
		int currentSubscript = followSubscript;
		if(followSubscript == -1)
			SerchFollowPoint();
		// MoveSpeed keeps this value afterwards, until the next SetTarget changes it.
		MoveSpeed = ORIGINMOVESPEED;
		Vector3 currentPos = this.transform.position;
		currentPos.z = 0;
		Vector2 ratio = Manager.Rank.ProportionOfTheScreen(FollowPoint.PointList[followSubscript],f);
		Vector3 pos = Manager.Rank.ScreenToWorldPoint(new Vector3(ratio.x,ratio.y,0),f);
		if(followSubscript == 0)
			pos = TransformArmy(pos,-1f);
		
		Vector3 velocity = pos - currentPos;
		velocity.Normalize();
		// Moves one step toward the point, or snaps to it when the step would overshoot.
		if((velocity * MoveSpeed * Time.deltaTime).magnitude <= Vector3.Distance(pos,currentPos))
			this.transform.Translate(velocity * MoveSpeed * Time.deltaTime);
		else
		{
			this.transform.position = new Vector3(pos.x,pos.y,this.transform.position.z);
			// On arrival, BloodEnable is turned on at any point past the first and off at point 0.
			if(followSubscript != 0 && !Manager.EnemyQueue.BloodEnable)
				Manager.EnemyQueue.BloodEnable = true;
			else if(followSubscript == 0)
				Manager.EnemyQueue.BloodEnable = false;
		}
		this.transform.position = _positionLimit(this.transform.position);
	}

	public void FocusZoom(float scale,Vector3 pos)
	{
		float size = MinSize;
		// scale 0 keeps the current size and 1 reaches MaxSize, with Lerp clamping scale to 0..1:
		// size 20 with scale 0.5 gives 34.
		size = Mathf.Lerp(this.camera.orthographicSize,MaxSize,scale);
		FocusZoom(pos,size);
	}

	public void FocusZoom(Vector3 pos,float size)
	{
		size = Mathf.Clamp(size,MinSize,MaxSize);
		// The screen point of pos is taken before resizing; afterwards the camera shifts by the
		// gap between pos and where that screen point now lands, so pos keeps its spot on screen
		// until the x clamp.
		Vector3 screenPoint = camera.WorldToScreenPoint(pos);
		
		float originOrth = camera.orthographicSize;
		if(camera.orthographicSize != size)
			camera.orthographicSize = size;
		
		

		Vector3 toScreenPos = camera.ScreenToWorldPoint(screenPoint);
		toScreenPos.z = 0;
		pos.z = 0;
		transform.Translate(pos - toScreenPos);

		Vector3 currentScreenPos = transform.position;

		transform.position = _positionLimit(this.transform.position);
	}

	public void Zoom(float scale,Vector3 targetpos)
	{
		Zoom(scale);
	}


	public void Zoom(float scale)
	{
		// Multiplies the size, then clamps: 40 × 1.5 = 60 becomes 48 with MaxSize 48.
		float afterCamSize = camera.orthographicSize;
		afterCamSize *= scale;
		afterCamSize = Mathf.Clamp(afterCamSize,MinSize,MaxSize);
		
		if(camera.orthographicSize != afterCamSize)
		{
			camera.orthographicSize = afterCamSize;
			preoffset = offsetY;
			offsetY = (MaxSize / camera.orthographicSize - 1) * -12;
			offsetY = 0;
			transform.position = new Vector3(transform.position.x,
			                                 transform.position.y,
			                                 transform.position.z);
			preoffset = offsetY;
		}
		
		transform.position = _positionLimit(this.transform.position);
	}

	public void Move(Vector3 dir)
	{
		int i;
		
		
		Vector3 next = Vector3.zero;
		Vector3 current = Vector3.zero;
		// Finds the follow-point segment holding the camera x; the bounds differ by direction, so
		// a camera exactly on a point picks the segment it moves into.
		for(i=0;i<FollowPoint.PointList.Count-1;i++)
		{
			//-----得到相关点的比例
			Vector2 ratio = Manager.Rank.ProportionOfTheScreen(FollowPoint.PointList[i],f);
			Vector2 ratioNext = Manager.Rank.ProportionOfTheScreen(FollowPoint.PointList[i+1],f);
			
			current = Manager.Rank.ScreenToWorldPoint(new Vector3(ratio.x,ratio.y,0),f);
			if(i == 0)
				current = TransformArmy(current);
			next = Manager.Rank.ScreenToWorldPoint(new Vector3(ratioNext.x,ratioNext.y,0),f);
			bool condition;
			if(dir.x < 0)
			{
				condition = ((transform.position.x > current.x && transform.position.x <= next.x));
			}
			else
			{
				condition = ((transform.position.x >= current.x && transform.position.x < next.x));
			}
			if(condition)
			{
				Vector3 plane = transform.position;
				plane.z = 0;
				
				// Rightward moves toward next; leftward moves back along the line from current,
				// since dir.x is negative.
				if(dir.x > 0)
					moveDir = next-plane;
				else
					moveDir = plane - current;
				moveDir.Normalize();
				break;
			}
		}
		
		// Past all segments, or with one point, movement is straight along x; with an empty list i
		// stays 0 and the last moveDir is reused.
		if(i == FollowPoint.PointList.Count - 1)
			moveDir = Vector3.right;
		Vector3 prePos = this.transform.position;
		this.transform.Translate(moveDir * dir.x);
		offsetY = this.transform.position.y;
		
		this.transform.position = _positionLimit(this.transform.position);
		// If x ends where it started, for instance pinned at the map edge, the earlier position is
		// restored, undoing any y change.
		if(prePos.x == this.transform.position.x)
			this.transform.position = prePos;
		originY = this.transform.position.y;
	}


	//计算屏幕上的距离
	private float _distanceOnScreen(Vector3 position)
	{
		// Copying the camera z makes the distance cover only x and y.
		position.z = transform.position.z;
		return Vector3.Distance(transform.position,position);
	}
	//设置目标并保证跟随时间
	private void _followAndZoom(Vector3 position)
	{
		if(dstSize == -1)
			return;
		if(zoomTimeLimit == -1)
		{
			// The offset grows with the share of originDistance covered: halfway, with originSize
			// 48 and dstSize 24, it is -12, and the size is only moved toward dstSize, never back.
			float curDis = _distanceOnScreen(position);
			float offset = 0;
			if(originDistance == 0)
				offset = dstSize - originSize;
			else
				offset = (1 - curDis/originDistance)*(dstSize - originSize);
	
			if(dstSize > originSize)
			{
				if(camera.orthographicSize < originSize + offset)
					camera.orthographicSize = originSize + offset;
			}
			else
			{
				
				if(camera.orthographicSize > originSize + offset)
					camera.orthographicSize = originSize + offset;
			}
		}
	
	}

	public void SetTarget(Transform target,float dstCameraSize = -1,float time = -1)
	{
		this.target = target;
		// A timed follow's speed is this gap over the time: gap 40 in 0.5 s gives 80.
		distance = Mathf.Abs(transform.position.x - target.position.x);
		// The Soldiers tag switches _followTransform to its gap-keeping branch.
		if(target.tag == "Soldiers")
			isSoldiers = true;
		else
			isSoldiers = false;

		followType = FOLLOWTRANSFORM;
		if(time != -1)
			MoveSpeed = distance / time;
		else
			MoveSpeed = ORIGINMOVESPEED;


		FollowComplete = false;

		SetLerpZoom(dstCameraSize,time);
		originDistance = _distanceOnScreen(target.position);
		originSize = camera.orthographicSize;

	}
	
	public void SetTarget(Vector3 target,float dstCameraSize = -1,float time = -1)
	{
		targetpos = target;
		followType = FOLLOWPOSITION;
		SysFunctionClass.VALVILIX(target.ToString());
		FollowComplete = false;
		SetLerpZoom(dstCameraSize,time);
		originDistance = _distanceOnScreen(target);
		if(time != -1)
		{
			MoveSpeed = originDistance / time;
		}
		else
		{
			MoveSpeed = ORIGINMOVESPEED;
		}
		originSize = camera.orthographicSize;
	}


	private void _lerpZoom()
	{
		if(zoomComplete)
			return;
		// Counts real time; the size reaches dstSize exactly once zoomTime passes zoomTimeLimit,
		// since Lerp clamps t to 1. Origin 48, target 24, limit 1: after 0.5 s the size is 36.
		zoomTime += Time.deltaTime/Time.timeScale;
		camera.orthographicSize = Mathf.Lerp(originSize,dstSize,zoomTime/zoomTimeLimit);
		if(camera.orthographicSize == dstSize)
		{
			zoomComplete = true;
		}
	}

	public void SetLerpZoom(float dstCameraSize,float time)
	{
		// Either -1 leaves any running zoom untouched.
		if(time == -1 || dstCameraSize == -1)
			return;
		zoomTime = 0;
		zoomTimeLimit = time ;
		dstCameraSize = Mathf.Clamp(dstCameraSize,MinSize,MaxSize);
		dstSize = dstCameraSize;
		originSize = camera.orthographicSize;
		zoomComplete = false;
	}
	
	/// <summary>
	/// 闪烁特效
	/// </summary>
	/// <param name="time">持续时间</param>
	/// <param name="color">颜色</param>
	public void Flicker(float time,Color color)
	{
		// The mask starts at 0.9 alpha, and _cataclysm fades it out as maskTime nears
		// maskTimeLimit.
		flicker = true;
		_setMaskAlpha(0.9f);
		_setMaskColor(color);
		maskTimeLimit = time;
		maskTime = 0;
		this.InvokeRepeating("_cataclysm",0.08f,0.0001f);
	}
	
	/// <summary>
	/// 闪烁特效
	/// </summary>
	/// <param name="time">持续时间</param>
	/// <param name="interval">闪烁间隔</param>
	/// <param name="color">颜色</param>
	public void Flicker(float time,float interval,Color color)
	{

		// The mask toggles between 0.9 and 0 every interval seconds until maskTime exceeds time,
		// then is hidden.
		maskTimeLimit = time;
		maskTime = 0;
		flicker = true;
		_setMaskColor(color);
		_setMaskAlpha(0.9f);
		this.InvokeRepeating("_flashing",0.1f,interval);


	}
	
	/// <summary>
	/// 设置全屏颜色
	/// </summary>
	/// <param name="color">颜色.</param>
	/// <param name="alpha">Alpha.</param>
	public void SetMaskColor(Color color,float alpha,float time = -1)
	{
		// With a time, the alpha drops to 0 after that many seconds while the color stays.
		if(time != -1)
		{
			this.Invoke("_resetMask",time);
		}
		_setMaskColor(color);
		_setMaskAlpha(alpha);
	}

	private void _resetMask()
	{
		_setMaskAlpha(0);
	}

	private void _flashing()
	{
		if(MaskMat.renderer.material.GetFloat("_MainAlpha") != 0)
		{
			_setMaskAlpha(0);
		}
		else
		{
			 _setMaskAlpha(0.9f);
		}
		if(maskTime > maskTimeLimit)
		{
			this.CancelInvoke("_flashing");
			_setMaskAlpha(0);
			flicker = false;
		}
	}

	private void _cataclysm()
	{
		// The color is set to black whatever color Flicker passed in.
		MaskMat.renderer.material.SetColor("_MainColor",new Color(0,0,0,1));
		if(flicker)
		{
			// Alpha fades from 0.9 to 0 as maskTime goes from 0 to maskTimeLimit; reaching 0 stops
			// the repeat.
			maskAlpha = Mathf.Lerp(0.9f,0,maskTime / maskTimeLimit);
			MaskMat.renderer.material.SetFloat("_MainAlpha",maskAlpha);
			if(maskAlpha == 0)
			{
				this.CancelInvoke("_cataclysm");
				flicker = false;
			}
		}
		else
			this.CancelInvoke("_cataclysm");
	}

	public Transform GetTarget()
	{
		return target;
	}

	public void StopFlow()
	{
		// Halts Following but keeps the target.
		this.FollowComplete = true;
	}

	public void UpdateFollowPoint()
	{
		// SerchFollowPoint and Adsorption do nothing while FollowPoint is null.
		f = Manager.Rank.XmlLoader.CheckPointList[Manager.Rank.curField - 1];
		FollowPoint = f.CameraFollowPoint;
	}




}
