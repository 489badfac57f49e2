/*
 * Base class for objects the player can look at and use: subclasses supply Interact and the hover
 * text, while this class fades an outline shader in and out on hover. Start sets the outline color
 * and a zero outline width on its renderers. OnHoverEnter and OnHoverExit set the shared fadeIn
 * flag and start one fade coroutine per renderer. Each fade stops as soon as the flag no longer
 * matches its direction, and renderers whose material lacks _OutlineColor are skipped.
 */
using UnityEngine;
using System.Collections;

public abstract class Interactable : MonoBehaviour
{
    /// <summary>
    /// The fades take only the RGB from this color and set their own alpha, between 0 and 0.35.
    /// </summary>
    public Color outlineColor = new Color(1.0f, 195.0f / 255.0f, 0.0f, 0.0f);
    public float outlineSize = 0.0005f;
    /// <summary>
    /// The fade coroutines in this class declare a local of the same name and leave this field
    /// unchanged.
    /// </summary>
    protected Color transitionColor;
    /// <summary>
    /// When false, OnHoverEnter starts no fade, while OnHoverExit still fades out.
    /// </summary>
    protected bool glowEnabled = true;
    private bool fadeIn;
    public float raycastDistance = 3.75f;

    private Renderer currentRenderer;
    private Renderer[] childRenderers;

    public abstract void Interact(PlayerController pc);
    public abstract string GetHoverText();

    public virtual void Start()
    {
        currentRenderer = GetComponent<Renderer>();
        if (currentRenderer != null)
        {
            // An own renderer without the outline property is dropped, so OnHover and the direct
            // fade calls skip it.
            if (!currentRenderer.material.HasProperty("_OutlineColor"))
            {
                currentRenderer = null;
            }
            else
            {
                GetComponent<Renderer>().material.SetColor("_OutlineColor", outlineColor);
                GetComponent<Renderer>().material.SetFloat("_Outline", 0.0f);
            }
        }

        // GetComponentsInChildren also returns this object's own renderer, so the own renderer is
        // handled here as well.
        childRenderers = GetComponentsInChildren<Renderer>();

        for (int i = 0; i < childRenderers.Length; ++i)
        {
            childRenderers[i].material.SetColor("_OutlineColor", outlineColor);
            childRenderers[i].material.SetFloat("_Outline", 0.0f);
        }

    }

    public virtual void Interact(PlayerController pc, AudioClip ac)
    {
        // No default functionality
    }

    public virtual void OnHoverEnter()
    {
        if (glowEnabled)
        {
            fadeIn = true;

            if (currentRenderer != null)
            {
                StartCoroutine(FadeOutlineIn(currentRenderer));
            }

            // Fetched again on each hover, so renderers added as children since Start are
            // included.
            childRenderers = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < childRenderers.Length; ++i)
            {
                StartCoroutine(FadeOutlineIn(childRenderers[i]));
            }
        }
    }

    /// <summary>
    /// Restarts the fade-in when the outline is below full alpha after a fade-out ran while the
    /// object was still hovered; a fade-in still running is left to finish. This only happens when
    /// this object has its own outlined renderer.
    /// </summary>
    public virtual void OnHover()
    {
        if (currentRenderer != null)
        {
            if (GetComponent<Renderer>().material.GetColor("_OutlineColor").a < 0.35 && fadeIn == false)
            {
                OnHoverEnter();
            }
        }
    }


    public virtual void OnHoverExit()
    {
        fadeIn = false;

        if (currentRenderer != null)
        {
            StartCoroutine(FadeOutlineOut(currentRenderer));
        }

        childRenderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < childRenderers.Length; ++i)
        {
            StartCoroutine(FadeOutlineOut(childRenderers[i]));
        }
    }

    IEnumerator FadeOutlineIn(Renderer renderer)
    {
        if (!renderer.material.HasProperty("_OutlineColor"))
        {
            yield break;
        }

        renderer.material.SetFloat("_Outline", outlineSize);
        // Each fade keeps its own color, so parallel fades over several renderers each write the
        // same alpha sequence.
        Color transitionColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0.0f);
        // Runs until alpha reaches 0.35, or ends early once OnHoverExit clears fadeIn. Steps of
        // 0.02 take 18 frames: after 17 steps alpha is 0.34, and after 18 it is 0.36. The local
        // starts at 0 even if the material is partway, so a fade-in begun during a fade-out first
        // drops alpha to 0.02.
        while (renderer.material.GetColor("_OutlineColor").a < 0.35 && fadeIn == true)
        {
            transitionColor = new Color(transitionColor.r, transitionColor.g, transitionColor.b, transitionColor.a + 0.02f);
            renderer.material.SetColor("_OutlineColor", transitionColor);

            yield return null;
        }
    }

    IEnumerator FadeOutlineOut(Renderer renderer)
    {
        if (!renderer.material.HasProperty("_OutlineColor"))
        {
            yield break;
        }

        Color transitionColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0.35f);
        // Mirrors the fade-in, going from 0.35 down by 0.02 per frame: alpha is about 0.01 after
        // 17 frames and slightly negative on the 18th, which ends the loop.
        while (renderer.material.GetColor("_OutlineColor").a > 0.0 && fadeIn == false)
        {
            transitionColor = new Color(transitionColor.r, transitionColor.g, transitionColor.b, transitionColor.a - 0.02f);
            renderer.material.SetColor("_OutlineColor", transitionColor);

            yield return null;
        }

        // The width is zeroed only if no new hover began; otherwise the outline stays on for the
        // fade-in that took over.
        if (fadeIn == false)
        {
            renderer.material.SetFloat("_Outline", 0.0f);
        }
    }
}
