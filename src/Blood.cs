using UnityEngine;

/// <summary>
/// The HP bar over a unit (the ".../SpriteInformation/Blood" prefab that SpriteInformation spawns
/// and keeps above the unit). Front is the bar's fill and shows HP at once; Back is a second fill
/// behind it that drains after it, showing the last loss for DRAINTIME seconds. Both are scaled
/// along x from their prefab size. The bar is hidden while the unit is unhurt.
/// </summary>
public class Blood : MonoBehaviour
{
	public const float DRAINTIME = 0.5f;

	public SpriteInformation Info;

	public Transform Front;
	public Transform Back;

	private float proportion = 1f;
	private float shown = 1f;
	private float speed = 0f;
	private float frontScaleX = 1f;
	private float backScaleX = 1f;

	/// <summary>
	/// The HP left, from 0 to 1.
	/// </summary>
	public float BloodProportion
	{
		get { return proportion; }
	}

	void Awake()
	{
		if (Front == null)
		{
			Front = transform.Find("Front");
		}
		if (Back == null)
		{
			Back = transform.Find("Back");
		}
		if (Front != null)
		{
			frontScaleX = Front.localScale.x;
		}
		if (Back != null)
		{
			backScaleX = Back.localScale.x;
		}
	}

	void Start()
	{
		SetRendererEnable(Info != null && Info.Hp < Info.MaxHP);
	}

	void Update()
	{
		if (shown > proportion)
		{
			shown -= speed * Time.deltaTime;
			if (shown < proportion)
			{
				shown = proportion;
			}
		}
		else
		{
			shown = proportion;
		}
		_setFill(Back, backScaleX, shown);
	}

	public void UpdateBlood()
	{
		CalculationBlood();
		CalculationBloodSpeed();
		_setFill(Front, frontScaleX, proportion);
	}

	/// <summary>
	/// Reads the unit's HP into BloodProportion.
	/// </summary>
	public void CalculationBlood()
	{
		if (Info == null || Info.MaxHP <= 0)
		{
			proportion = 0f;
			return;
		}
		proportion = Mathf.Clamp(Info.Hp / Info.MaxHP, 0f, 1f);
	}

	/// <summary>
	/// Sets the back fill's speed so that it catches up with the front in DRAINTIME seconds.
	/// </summary>
	public void CalculationBloodSpeed()
	{
		speed = Mathf.Abs(shown - proportion) / DRAINTIME;
	}

	public void SetRendererEnable(bool enable)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = enable;
		}
	}

	private void _setFill(Transform fill, float fullScaleX, float value)
	{
		if (fill == null)
		{
			return;
		}
		Vector3 s = fill.localScale;
		fill.localScale = new Vector3(fullScaleX * value, s.y, s.z);
	}
}
