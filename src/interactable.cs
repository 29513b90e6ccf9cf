using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The ways a user can interact with an object. A selector only acts on objects that list its way.
/// </summary>
public enum interaction
{
    pcClick
}

/// <summary>
/// An object that runs interactionEvent when a selector of one of myInteractions picks it.
/// </summary>
public class interactable : MonoBehaviour
{
    public List<interaction> myInteractions = new List<interaction>();
    public UnityEvent interactionEvent;
}
