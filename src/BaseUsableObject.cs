/*
 * Gives the IUsable objects a shared base with default members: the interface calls throw
 * NotImplementedException, so each subclass must override any of them that can be called on it,
 * while LerpMaterial does nothing and Lerping finishes after one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseUsableObject : MonoBehaviour, IUsable
{

    /// <summary>
    /// Target material that the subclasses' Lerping coroutines blend their lines toward and then
    /// assign outright.
    /// </summary>
    public Material materialToLerpTo;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public virtual void Activate()
    {
        throw new System.NotImplementedException();
    }

    public virtual void Deactivate()
    {
        throw new System.NotImplementedException();
    }

    public virtual bool DoesContainMe(GameObject gameObjectToCompare)
    {
        throw new System.NotImplementedException();
    }

    public virtual void AddMe(GameObject GOToAdd)
    {
        throw new System.NotImplementedException();
    }

    public virtual void RemoveMe(GameObject GOToRemove)
    {
        throw new System.NotImplementedException();
    }

    public virtual bool isObjectActive()
    {
        throw new System.NotImplementedException();
    }

    public virtual void LerpMaterial()
    {
    }

    public virtual IEnumerator Lerping(LineRenderer renderer)
    {
        yield return null;
    }
}
