/*
 * Drives a fixed signal path: incoming beams registered through AddMe switch it active, and Update
 * mirrors that state onto its child lines each frame. While active, Update registers this path as
 * a source with the IUsable on each object in gameObjectsToToggleActivation, and it removes the
 * path from them again when inactive. Because this runs every frame, the downstream objects follow
 * this path's state within a frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PredeterminedSignalPath : BaseUsableObject
{
    public List<LineRenderer> lineRends;
    public bool isActive;

    [Header("Runtime Variables")]
    public List<GameObject> lightBeams;

    public List<GameObject> gameObjectsToToggleActivation;

    // Use this for initialization
    void Start ()
    {
        lightBeams = new List<GameObject>();

        // The list is rebuilt from the child LineRenderers at start, so any entries assigned
        // before Start are replaced.
        lineRends = new List<LineRenderer>();

        LineRenderer[] lines = GetComponentsInChildren<LineRenderer>();

        foreach (LineRenderer rend in lines)
        {
            lineRends.Add(rend);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        foreach (LineRenderer rend in lineRends)
        {
            rend.enabled = isActive;
        }
            

        if (isActive)
        {
            foreach (GameObject GO in gameObjectsToToggleActivation)
            {
                IUsable usable = (IUsable)GO.GetComponent(typeof(IUsable));

                if (usable != null)
                {
                    // The DoesContainMe check stops this path from being added again every frame
                    // while it stays active.
                    if (!usable.DoesContainMe(gameObject))
                    {
                        usable.AddMe(gameObject);
                    }
                }
            }

        }

        else
        {
            foreach (GameObject GO in gameObjectsToToggleActivation)
            {
                IUsable usable = (IUsable)GO.GetComponent(typeof(IUsable));

                if (usable != null)
                {
                    // The same guard on removal leaves targets that never listed this path
                    // untouched.
                    if (usable.DoesContainMe(gameObject))
                    {
                        usable.RemoveMe(gameObject);
                    }
                }
            }
        }
    }

    public override void Activate()
    {
        isActive = true;
    }

    public override void Deactivate()
    {
        isActive = false;
    }

    public override bool DoesContainMe(GameObject gameObjectToCompare)
    {
        if (lightBeams.Contains(gameObjectToCompare))
        {
            return true;
        }
        return false;
    }

    //the function/ logic that activates the puzzle after the correct input
    public override void AddMe(GameObject GOToAdd)
    {
        lightBeams.Add(GOToAdd);
        if (lightBeams.Count > 0)
        {
            isActive = true;
        }
    }

    public override void RemoveMe(GameObject GOToRemove)
    {
        lightBeams.Remove(GOToRemove);
        // The path turns off only when its last source leaves; with two beams, removing one keeps
        // it active.
        if (lightBeams.Count == 0)
        {
            isActive = false;
        }
    }

    public override bool isObjectActive()
    {
        return isActive;
    }

    public override void LerpMaterial()
    {
        LineRenderer[] lineRenderers = GetComponentsInChildren<LineRenderer>();

        foreach (LineRenderer renderer in lineRenderers)
        {
            StartCoroutine(Lerping(renderer));
        }
    }

    public override IEnumerator Lerping(LineRenderer renderer)
    {
        float i = 0;

        Material startMaterial = renderer.material;
        
        while (i < 2)
        {
            i += Time.deltaTime;
            // Over about two seconds the blend factor rises as elapsed time over 2, for example
            // 0.5 after one second; afterwards the target material is assigned outright.
            renderer.material.Lerp(startMaterial, materialToLerpTo, i/2);
            yield return new WaitForEndOfFrame();            
        }
        renderer.material = materialToLerpTo;
    }
}
