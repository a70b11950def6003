/*
 * Inspector-editable texture, material and width (default 14) used to build a vector line.
 */
using UnityEngine;

[System.Serializable]
public class VectorLineProps
{
	public Texture lineTexture;
	public Material lineMaterial;
	public float lineWidth = 14f;
}
