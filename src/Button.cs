using System;
using UnityEngine;

public class Button : MonoBehaviour
{
    public event Action<Button> ButtonUp;

    protected virtual void OnButtonUp()
    {
        if (ButtonUp != null)
        {
            ButtonUp(this);
        }
    }

    /// <summary>
    /// Unity sends this when a click is released over the button.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        OnButtonUp();
    }
}

/// <summary>
/// A text shown through the exSpriteFont on the same GameObject.
/// </summary>
public class Label : MonoBehaviour
{
    public string Text
    {
        get { return GetComponent<exSpriteFont>().text; }
        set
        {
            exSpriteFont font = GetComponent<exSpriteFont>();
            font.text = value;
            font.Commit();
        }
    }
}
