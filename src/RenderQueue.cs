/*
 * Sets this renderer's material render queue once, at Start.
 */
using UnityEngine;

public class RenderQueue : MonoBehaviour {

	public Renderer renderer;

	public int renderQueue = 3000;



	void Start () {
		renderer.material.renderQueue=renderQueue;
	}

}
