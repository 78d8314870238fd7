using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SignalDirector : BaseUsableObject
{
    //information required for the Signal Director to do its job
    public LineRenderer lineRend;
    public GameObject rayCastObject;
    public bool isActive;
    GameObject lastHitObject;

    public GameObject canvas;

    [Header("Runtime Variables")]
    public List<GameObject> lightBeams;

    Coroutine waitTimer = null;
    //these variables are public so that they can be adjusted in the Unity.
    // Use this for initialization
    void Start ()
    {
        lightBeams = new List<GameObject>();


        // The label may be set in the Inspector; otherwise a child named "Canvas" is used if there
        // is one, and the director works without a label.
        if (canvas == null)
        {
            if (transform.Find("Canvas") != null)
            {
                canvas = transform.Find("Canvas").gameObject;
            }
        }      

        if (canvas != null)
        {
            canvas.transform.localPosition = Vector3.zero;
            canvas.GetComponent<RectTransform>().eulerAngles = Vector3.zero;
            // The label is detached so it stays upright while the director turns.
            canvas.transform.SetParent(null, true);
        }       

       
    }
	
	// Update is called once per frame
	void Update () 
    {
		//if the raycast object and the line renderer are there, then enter the if statement
        if (rayCastObject != null && lineRend != null)
        {
            if (isActive)
            {
                // The ray reaches at most 100 units, matching the beam length drawn when nothing
                // is hit.
                RaycastHit hit;

                //Raycasts out in the forward direction of the raycast object defined
                if (Physics.Raycast(rayCastObject.transform.position, rayCastObject.transform.forward, out hit, 100f))
                {
                    //When it hits an object, the distance to the hit point is stored
                    float distance = Vector3.Distance(rayCastObject.transform.position, hit.point);

                    //The LineRenderer is changed so that it only reflects the distance between the laser and the first object it hits
                    lineRend.SetPosition(1, new Vector3(0, 0, distance));



                    // When the beam moves to a different object, the old target is released first
                    // so it stops counting this director as a source.
                    if (lastHitObject != null && lastHitObject != hit.collider.gameObject)
                    {
                        if (lastHitObject.CompareTag("Triggerable"))
                        {
                            IUsable usable = (IUsable)lastHitObject.GetComponent(typeof(IUsable));

                            if (usable != null)
                            {
                                usable.RemoveMe(gameObject);
                            }
                        }
                    }

                    lastHitObject = hit.collider.gameObject;

                    


                    //This is the logic that will be hardcoded into the game to allow Triggerables to work. If a Signal Director hits a triggerable, then
                    //the puzzle can be activated, or will continue to be active.
                    if (hit.collider.CompareTag("Triggerable"))
                    {
                        IUsable usable = (IUsable)hit.collider.GetComponent(typeof(IUsable));

                         

                        if (usable != null)
                        {
                            if (!usable.DoesContainMe(gameObject))
                            {
                            usable.AddMe(gameObject);  
                                                     
                            }

                        }
                    }



                }

                //If it doesn't hit anything, then the distance between the Signal Director of 100 is used as the distance between points, so that the laser will
                //maintain its length, even though the reflection would need to be adjusted at that length.
                else
                {
                    lineRend.SetPosition(1, new Vector3(0, 0, 100));

                    // When the beam hits nothing, the last target is released and forgotten so it
                    // is not released again next frame.
                    if (lastHitObject != null)
                    {
                        if (lastHitObject.CompareTag("Triggerable"))
                        {
                            IUsable usable = (IUsable)lastHitObject.GetComponent(typeof(IUsable));

                            if (usable != null)
                            {
                                usable.RemoveMe(gameObject);
                            }
                        }
                        lastHitObject = null;
                    }
                }
            }

            //If the Signal Director is turned off, then the laser will disappear
            else
            {
                // Collapsing the line to zero length hides the beam while the director is off.
                lineRend.SetPosition(1, Vector3.zero);
            }
        }

        // Same delayed label hiding as on the splitter: off for 0.21 s hides it, and turning back
        // on cancels that.
        if (canvas != null)
        {
            if (!isActive && waitTimer == null)
            {
                waitTimer = StartCoroutine(WaitToTurnOffCanvas());
            }

            else if (isActive && waitTimer != null)
            {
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

        // When the last source leaves, the director turns off and releases whatever it was
        // lighting, so targets do not stay on through a dead director.
        if (lightBeams.Count == 0)
        {
            isActive = false;

            if (lastHitObject != null)
            {
                if (lastHitObject.CompareTag("Triggerable"))
                {
                    IUsable usable = (IUsable)lastHitObject.GetComponent(typeof(IUsable));

                    if (usable != null)
                    {
                        usable.RemoveMe(gameObject);
                    }
                }
                lastHitObject = null;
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

        Material startMaterial = renderer.material;
        
        while (i < 2)
        {
            i += Time.deltaTime;
            renderer.material.Lerp(startMaterial, materialToLerpTo, i/2);
            yield return new WaitForEndOfFrame();            
        }
        renderer.material = materialToLerpTo;
    }
}
