/*
 * Becomes active only after a signal has been present for two seconds: the first AddMe starts a
 * timer that sets isActive, and removing the last source cancels a pending timer and clears
 * isActive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SignalTarget : BaseUsableObject
{
    public bool isActive;

    [Header("Runtime Variables")]
    public List<GameObject> lightBeams;

    Coroutine waitTimer = null;

    IEnumerator WaitToSetActive()
    {
        yield return new WaitForSeconds(2f);

        isActive = true;

        waitTimer = null;
    }

    //the function/ logic that activates the puzzle after the correct input
    public override void AddMe(GameObject GOToAdd)
    {
        // AddMe does not check for duplicates; a source added twice needs two RemoveMe calls
        // before the count reaches 0.
        lightBeams.Add(GOToAdd);
        if (lightBeams.Count > 0)
        {
            // Extra sources do not restart a running timer, so the two seconds count from the
            // first one.
            if (waitTimer == null)
                waitTimer = StartCoroutine(WaitToSetActive());
        }
    }

    public override bool DoesContainMe(GameObject gameObjectToCompare)
    {
        if (lightBeams.Contains(gameObjectToCompare))
        {
            return true;
        }
        return false;
    }

    public override void RemoveMe(GameObject GOToRemove)
    {
        lightBeams.Remove(GOToRemove);

        if (lightBeams.Count == 0)
        {
            if (waitTimer != null)
            {
                isActive = false;

                StopCoroutine(waitTimer);

                waitTimer = null;
            }
            else
            {
                isActive = false;
            }



        }
    }

    public override bool isObjectActive()
    {
        return isActive;
    }
}
