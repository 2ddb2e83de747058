/*
 * Base for reusable projectiles. Sleep marks one dead and deactivates it, and Reborn clears
 * isDead, reactivates it and sets its position and facing from a direction.
 */
using UnityEngine;

public class MissileBase : Enity
{
    public virtual void Reborn(Vector2 pos, Vector2 dir, Transform parentTransform = null)
    {
        isDead = false;
        gameObject.SetActive(true);
        transform.position = pos;
        transform.rotation = Quaternion.Euler(0f, 0f, AngleTool.dir2DtoAngleZFlip(dir));
    }

    public virtual void Sleep()
    {
        isDead = true;
        gameObject.SetActive(false);
    }

    public void SetTagName(string tagName)
    {
        this.tagName = tagName;
    }
}
