/*
 * Camera image effect that, on each rendered frame, copies the source image to the destination
 * through a material built once from SCShader. It passes the shader a running time value and the
 * Distortion setting. Without a shader it copies the image unchanged, and OnDisable destroys the
 * material.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

 [ExecuteInEditMode]
[AddComponentMenu ("Camera Filter Pack/Old Film/Old_Movie")]
public class CameraFilterPack_TV_Old_Movie : MonoBehaviour 
{
	#region Variables
	public Shader SCShader;
	float TimeX = 1.0f;
	[Range(1f, 10f)]
	public float Distortion = 1f;
	private Material SCMaterial;
	#endregion
	#region Properties
	Material material
	{
		get
		{
			if(SCMaterial == null)
			{
				SCMaterial = new Material(SCShader);
				SCMaterial.hideFlags = HideFlags.HideAndDontSave;	
			}
			return SCMaterial;
		}
	}
	#endregion

	void OnRenderImage (RenderTexture sourceTexture, RenderTexture destTexture)
	{
		if(SCShader != null)
		{
			TimeX+=Time.deltaTime;
			// The time value resets to 0 once it passes 100, so _TimeX stays between 0 and about
			// 100.
			if (TimeX>100)  TimeX=0;
			material.SetFloat("_TimeX", TimeX);
			material.SetFloat("_Distortion", Distortion);
			
			Graphics.Blit (sourceTexture, destTexture, material);
		}
		else
		{
			Graphics.Blit (sourceTexture, destTexture);
		}
	}

	void OnDisable ()
	{
		if(SCMaterial)
		{
			DestroyImmediate(SCMaterial);	
		}
	}
}
