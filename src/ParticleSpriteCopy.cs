/*
 * Keeps a particle system's texture sheet in step with a SpriteRenderer: Awake caches the modules,
 * and LateUpdate puts the renderer's current sprite into sheet slot 0 every frame.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSpriteCopy : MonoBehaviour {

	public SpriteRenderer spriteRenderer;
	public ParticleSystem particle;
	private ParticleSystem.TextureSheetAnimationModule particleTex;
	private ParticleSystem.MainModule particleMain;

	 void Awake()
	{
		particleTex = particle.textureSheetAnimation;
		particleMain = particle.main;
	}

	void LateUpdate(){
		particleTex.SetSprite(0,spriteRenderer.sprite);
	}
}
