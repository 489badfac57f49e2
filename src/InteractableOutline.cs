using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// Outline-only object that works on its own renderer and ignores child renderers and glowEnabled.
/// It needs a Renderer on the same object.
/// </summary>
public class InteractableOutline : Interactable
{
    // Use this for initialization
    void Start()
    {
        transitionColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0.35f);
    }

    // Called when the player looks at the object
    public override void OnHoverEnter()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutlineIn());
    }

    // Called when the player stops looking at the object
    public override void OnHoverExit()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutlineOut());
    }

    public override void Interact(PlayerController pc)
    {
        // No default functionality
    }

    public override string GetHoverText()
    {
        TextInfo info = new CultureInfo("en-US", false).TextInfo;
        return info.ToTitleCase(gameObject.name);
    }

    IEnumerator FadeOutlineIn()
    {
        // The outline width is fixed here and ignores the outlineSize field.
        GetComponent<Renderer>().material.SetFloat("_Outline", 0.0005f);
        transitionColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0.0f);
        // This loop has no hover flag; a new hover state stops the fade that is still running.
        while (GetComponent<Renderer>().material.GetColor("_OutlineColor").a < 0.35)
        {
            transitionColor = new Color(transitionColor.r, transitionColor.g, transitionColor.b, transitionColor.a + 0.02f);
            GetComponent<Renderer>().material.SetColor("_OutlineColor", transitionColor);

            yield return null;
        }
    }

    IEnumerator FadeOutlineOut()
    {
        transitionColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0.35f);
        while (GetComponent<Renderer>().material.GetColor("_OutlineColor").a > 0.0)
        {
            transitionColor = new Color(transitionColor.r, transitionColor.g, transitionColor.b, transitionColor.a - 0.02f);
            GetComponent<Renderer>().material.SetColor("_OutlineColor", transitionColor);

            yield return null;
        }

        GetComponent<Renderer>().material.SetFloat("_Outline", 0.0f);
    }
}
