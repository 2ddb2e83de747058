/*
 * Component with a private start flag read each frame in Update and a public Trigger method.
 */
using UnityEngine;

public class BeatPerforme : MonoBehaviour
{
    private bool isStart;
    private void Start()
    {
        
    }
    private void Update()
    {
        if (this.isStart)
        {

        }
    }
    
    public void Trigger()
    {
        

    }
}
