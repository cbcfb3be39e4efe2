using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The floating number of the "NumberSet" prefab: damage over a hit unit, or the crowns a coin is
/// worth. The prefab holds one glyph child per character it can show, named after it ("0".."9",
/// "+"); SetUp lays clones of them out in a row, tints and sizes them by style, and the number
/// rises and is gone after LIFETIME seconds.
/// Styles (UnitAbstract.BeAttacked): 1 the attacker's element beats the target's (big, orange),
/// 2 the target's element beats the attacker's (small, grey), 3 plain (OriginColor).
/// </summary>
public class Number : MonoBehaviour
{
	public const float LIFETIME = 1f;
	public const float RISESPEED = 8f;

	/// <summary>
	/// A coin's number (shown in gold whatever the style).
	/// </summary>
	public bool coin = false;

	/// <summary>
	/// Colour of the plain style; UnitAbstract makes it red for damage to soldiers.
	/// </summary>
	public Color OriginColor = Color.white;

	/// <summary>
	/// Distance between two glyphs at scale 1.
	/// </summary>
	public float GlyphWidth = 1.2f;

	private Dictionary<string, Transform> glyphs;
	private bool rise;

	void Awake()
	{
		_collectGlyphs();
	}

	/// <summary>
	/// The templates are the prefab's own children; they stay hidden and are only cloned.
	/// </summary>
	private void _collectGlyphs()
	{
		if (glyphs != null)
		{
			return;
		}
		glyphs = new Dictionary<string, Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform g = transform.GetChild(i);
			if (!glyphs.ContainsKey(g.name))
			{
				glyphs.Add(g.name, g);
			}
			g.gameObject.SetActive(false);
		}
	}

	public void SetUp(string text, int style)
	{
		SetUp(text, style, true);
	}

	/// <summary>
	/// rise false leaves the moving to the caller (Props gives a coin's number its own velocity).
	/// </summary>
	public void SetUp(string text, int style, bool rise)
	{
		_collectGlyphs();
		this.rise = rise;
		float scale = 1f;
		Color color = OriginColor;
		switch (style)
		{
		case 1:
			scale = 1.5f;
			color = new Color(1f, 0.55f, 0f, 1f);
			break;
		case 2:
			scale = 0.8f;
			color = Color.gray;
			break;
		}
		if (coin)
		{
			color = new Color(1f, 0.85f, 0.1f, 1f);
		}
		// Centred on the object: the first glyph sits half the row's width to the left.
		float x = -(text.Length - 1) * GlyphWidth * scale / 2f;
		foreach (char c in text)
		{
			Transform template;
			if (glyphs.TryGetValue(c.ToString(), out template))
			{
				GameObject glyph = Instantiate(template.gameObject) as GameObject;
				glyph.transform.parent = transform;
				glyph.transform.localRotation = template.localRotation;
				glyph.transform.localScale = template.localScale * scale;
				glyph.transform.localPosition = new Vector3(x, 0f, 0f);
				glyph.SetActive(true);
				foreach (Renderer r in glyph.GetComponentsInChildren<Renderer>())
				{
					r.material.SetColor("_Color", color);
				}
			}
			x += GlyphWidth * scale;
		}
		Destroy(gameObject, LIFETIME);
	}

	void Update()
	{
		if (rise)
		{
			transform.Translate(Vector3.up * RISESPEED * Time.deltaTime, Space.World);
		}
	}
}
