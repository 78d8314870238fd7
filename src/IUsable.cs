using UnityEngine;

/// <summary>
/// What a beam-driven device offers to the devices that light it; BaseUsableObject holds the base
/// versions.
/// </summary>
public interface IUsable
{
    void Activate();

    void Deactivate();

    bool DoesContainMe(GameObject gameObjectToCompare);

    void AddMe(GameObject GOToAdd);

    void RemoveMe(GameObject GOToRemove);

    bool isObjectActive();
}
