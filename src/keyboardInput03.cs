/*
 * Handles number keys each frame for display toggles: rendering path, sun rotation and a pair of
 * global shader keywords.
 */
using System;
using UnityEngine;

[Serializable]
public class keyboardInput03 : MonoBehaviour
{
	public keyboardInput03()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void LateUpdate()
	{
		if (Input.GetKeyDown("1"))
		{
			Camera.main.renderingPath = RenderingPath.Forward;
		}
		if (Input.GetKeyDown("2"))
		{
			Camera.main.renderingPath = RenderingPath.DeferredLighting;
		}
		if (Input.GetKeyDown("3"))
		{
			GameObject sun = GameObject.Find("01 Sun");
			// Each press turns the sun 10 degrees about world up, pivoting on its own position.
			sun.transform.RotateAround(sun.transform.position, Vector3.up, 10f);
		}
		if (Input.GetKeyDown("4"))
		{
			// Keys 4 and 5 each enable one keyword and disable the other, so only one of the two
			// is on.
			Shader.DisableKeyword("LUX_LIGHTING_CT");
			Shader.EnableKeyword("LUX_LIGHTING_BP");
		}
		if (Input.GetKeyDown("5"))
		{
			Shader.EnableKeyword("LUX_LIGHTING_CT");
			Shader.DisableKeyword("LUX_LIGHTING_BP");
		}
	}

	public virtual void Main()
	{
	}
}
