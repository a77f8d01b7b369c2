using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bounds of an image, for placing it beside others.
/// </summary>
public class BoundsObject : MonoBehaviour
{
    public Bounds Bounds;
}

/// <summary>
/// A vertical list of evenly spaced elements, scrolled by moving its content up and down. The
/// current element is the one nearest the list's centre.
/// </summary>
public class ScrollList : MonoBehaviour
{
    private const float spacing = 10f;

    /// <summary>
    /// The part of the remaining way covered each frame while scrolling is animated.
    /// </summary>
    private const float scrollSpeed = 0.25f;

    private Transform content;
    private readonly List<GameObject> elements = new List<GameObject>();
    private float targetY;
    private bool scrolling;

    public BoxCollider BoxCol
    {
        get { return GetComponent<BoxCollider>(); }
    }

    private void Awake()
    {
        content = new GameObject("Content").transform;
        content.parent = transform;
    }

    public void AddElement(GameObject element)
    {
        // Destroyed elements leave the list.
        elements.RemoveAll(e => !e);
        element.transform.parent = content;
        element.transform.localPosition = new Vector3(0f, -spacing * elements.Count, 0f);
        elements.Add(element);
    }

    public int CalculateCurrentElement()
    {
        int index = (int)System.Math.Round(content.localPosition.y / spacing);
        return (int)Mathf.Clamp(index, 0, elements.Count - 1);
    }

    /// <summary>
    /// Brings the element to the centre, at once or over the next Updates. An index outside the
    /// list changes nothing.
    /// </summary>
    public void SetCurrentElement(int index, bool animate)
    {
        if (index < 0 || index >= elements.Count)
        {
            return;
        }
        targetY = spacing * index;
        scrolling = animate;
        if (!animate)
        {
            content.localPosition = new Vector3(0f, targetY, 0f);
        }
    }

    private void Update()
    {
        if (scrolling)
        {
            Vector3 target = new Vector3(0f, targetY, 0f);
            content.localPosition = Vector3.Lerp(content.localPosition, target, scrollSpeed);
            if (Vector3.Distance(content.localPosition, target) < 0.01f)
            {
                content.localPosition = target;
                scrolling = false;
            }
        }
    }
}
