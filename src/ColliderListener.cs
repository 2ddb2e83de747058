/*
 * Forwards this object's 2D trigger enter, stay and exit messages to any assigned delegates, so
 * other code can react without its own MonoBehaviour. Awake caches the attached colliders, and
 * callers can read or set the circle collider's radius.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColliderListener : MonoBehaviour
{
    public Action<Collider2D> onTriggerEnter;
    public Action<Collider2D> onTriggerStay;
    public Action<Collider2D> onTriggerExit;

    public Action<Collider2D> onCollisionStay2D;


    [HideInInspector]
    public Collider2D _collider;

    public CircleCollider2D circleCollider2D;

    private void Awake()
    {
        // A circle collider set in the inspector is kept; otherwise the one on this object is
        // looked up.
        if(circleCollider2D == null)
        {
            circleCollider2D = GetComponent<CircleCollider2D>();
        }
        _collider = GetComponent<Collider2D>();

    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (onTriggerEnter != null)
        {
            onTriggerEnter(coll);
        }

    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (onTriggerStay != null)
        {
            onTriggerStay(collision);
        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (onTriggerExit != null)
        {
            onTriggerExit(collision);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

    }

    private void OnCollisionStay2D(Collision2D collision)
    {
    }

    public void SetCircleSize(float value)
    {
        if (circleCollider2D != null)
        {
            this.circleCollider2D.radius = value;
        }
        else
        {
            // Without a circle collider the radius is left unchanged and an error naming the
            // object is logged.
            Debug.LogError("錯誤:找不到這個" + gameObject.name + "的circleCollider2D");
        }
    }
    
    public float GetCircleSize()
    {
        // With no circle collider this throws, unlike SetCircleSize, which only logs.
        return this.circleCollider2D.radius;
    }


    public List<System.Object> list = new List<System.Object>();

}
