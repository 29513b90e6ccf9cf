using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One named input axis and its value this frame.
/// </summary>
public class jlInput
{
    public string inputName;
    public float inputValue;
}

/// <summary>
/// Refreshes every input from the engine's axis of the same name each frame.
/// </summary>
public class inputManager : MonoBehaviour
{
    public List<jlInput> inputs = new List<jlInput>();

    void Update()
    {
        foreach (jlInput i in inputs)
        {
            i.inputValue = Input.GetAxis(i.inputName);
        }
    }

    public jlInput jlGetInput(string inputName)
    {
        return inputs.Find(i => i.inputName == inputName);
    }
}
