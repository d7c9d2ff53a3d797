/*
 * Tracks the Football-tagged colliders inside this hoop trigger and plays a chain sound when a
 * ball or car part enters. A paired collider's list is checked so that a ball it already lists is
 * not listed here too. OnTriggerStay2D adds balls, and OnTriggerExit2D and the Update sweep remove
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasketballHoopCollider : MonoBehaviour
{
    public BasketballHoopCollider pair;
    public List<Collider2D> balls = new List<Collider2D>();

    public bool DebugMode;
    private Collider2D thisCollider;

    // Use this for initialization
    void Start()
    {
        if (DebugMode)
        {
            StartCoroutine(CheckDebug());
        }
        thisCollider = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Football" || other.gameObject.tag == "Helmet" || other.gameObject.tag == "Body" || other.gameObject.tag == "Tyre")
        {
			SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[]{"Chain_move_long1" , "Chain_move_long2" , "Chain_move_long2" ,"Chain_move_short1" ,"Chain_move_short2" , "Chain_move_short3"} , 0.5f , 1f );


        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Football")
        {
            if (pair != null)
            {
                if (pair.balls.Contains(other))
                {
                    return;
                }
            }

            // Running on every stay callback lets a ball be added here once the paired collider
            // has dropped it.
            if (balls.Contains(other))
            {
                return;
            }

            balls.Add(other);
        }
    }

    private void Update()
    {
        var i = 0;
        // Uses a manual index that advances only when nothing was removed, because RemoveAt shifts
        // the next element into slot i.
        while(i < balls.Count)
        {
            if(!balls[i].IsTouching(thisCollider))
            {
                balls.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Football")
        {
            balls.Remove(other);
        }
    }

    /// <summary>
    /// Shows the sprite only while at least one ball is listed, and re-checks this every frame.
    /// </summary>
    IEnumerator CheckDebug()
    {
        while(true)
        {
            if(balls.Count > 0)
            {
                GetComponent<SpriteRenderer>().enabled = true;
            }
            else
            {
                GetComponent<SpriteRenderer>().enabled = false;
            }

            yield return null;
        }
    }
}
