/*
 * Relays a signal: while at least one incoming beam is registered through AddMe, the splitter
 * stays active and registers itself with the IUsable on each of its ray-cast objects, passing the
 * signal on, and when the last beam is removed it unregisters from them. Update shows the detached
 * label canvas while active and hides it 0.21 seconds after it turns off. LerpMaterial blends
 * every child line toward materialToLerpTo over about two seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BeamSplitter : BaseUsableObject
{
    /// <summary>
    /// Outgoing objects; each one that has an IUsable gets this splitter added as a source while
    /// the splitter has any incoming beam.
    /// </summary>
    public List<GameObject> rayCastObjects;
    public bool isActive;
    public GameObject canvas;

    /// <summary>
    /// Sources currently feeding this splitter; their count decides isActive.
    /// </summary>
    [Header("Runtime Variables")]
    public List<GameObject> lightBeams;

    Coroutine waitTimer = null;

	// Use this for initialization
	void Start ()
    {
        lightBeams = new List<GameObject>();
        canvas = transform.Find("Canvas").gameObject;

        canvas.transform.localPosition = Vector3.zero;
        canvas.GetComponent<RectTransform>().eulerAngles = Vector3.zero;
        // The canvas is zeroed relative to the splitter and then detached with its world pose
        // kept, so it stays where it was placed but no longer follows the splitter's later
        // movement or rotation.
        canvas.transform.SetParent(null,true);
	}
	
	// Update is called once per frame
	public void Update ()
    {
		if (canvas != null)
        {
            if (!isActive && waitTimer == null)
            {
                waitTimer = StartCoroutine(WaitToTurnOffCanvas());
            }

            else if (isActive && waitTimer != null)
            {
                // Turning on again within 0.21 seconds cancels the pending hide, so a brief switch
                // off leaves the label visible.
                StopCoroutine(waitTimer);

                waitTimer = null;

                canvas.SetActive(true);
            }
        }
        
    }

    //COROUTINES

    IEnumerator WaitToTurnOffCanvas()
    {
        yield return new WaitForSeconds(.21f);

        canvas.SetActive(false);
        // The handle stays set until the splitter turns back on, so the timer does not restart
        // while it is off, and turning on shows the label again.
    }

    //INTERFACE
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

    public override void AddMe(GameObject GOToAdd)
    {
        lightBeams.Add(GOToAdd);

        if (lightBeams.Count > 0)
        {            

            isActive = true;

            IUsable usable;

            foreach (GameObject GO in rayCastObjects)
            {

                GO.SetActive(true);
                // Objects without an IUsable are still switched on but get no registration; the
                // DoesContainMe check keeps this splitter from being listed twice as a source.
                usable = (IUsable)GO.GetComponent(typeof(IUsable));

                if (usable != null)
                {
                    if (!usable.DoesContainMe(gameObject))
                    {
                        usable.AddMe(gameObject);
                    }
                }
            }
        }
    }

    public override void RemoveMe(GameObject GOToRemove)
    {
        lightBeams.Remove(GOToRemove);
        // With two sources, removing one leaves the splitter active; only removing the last,
        // leaving a count of 0, unregisters it from its outputs.
        if (lightBeams.Count == 0)
        {
            isActive = false;

            IUsable usable;

            foreach (GameObject GO in rayCastObjects)
            {

                GO.SetActive(true);
                usable = (IUsable)GO.GetComponent(typeof(IUsable));

                if (usable != null)
                {
                    if (usable.DoesContainMe(gameObject))
                    {
                        usable.RemoveMe(gameObject);
                    }
                }
            }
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

        // The blend starts from the line's own material; as that is the material being changed, each
        // frame blends on from the last.
        Material startMaterial = renderer.material;

        while (i < 2)
        {
            i += Time.deltaTime;
            // The blend factor is elapsed seconds over 2: after 0.5 seconds it is 0.25, and the
            // loop ends once about two seconds have passed.
            renderer.material.Lerp(startMaterial, materialToLerpTo, i / 2);
            yield return new WaitForEndOfFrame();            
        }
        renderer.material = materialToLerpTo;
    }
}
