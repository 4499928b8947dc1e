// Stand-in for NGUI's UITexture: holds the texture, material and shader the game sets.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
	public Shader shader;
}
