/*
 * Cycles the renderer's main texture through the sprite sheet, moving to the next frame every
 * m_speed updates.
 */
using UnityEngine;

/// <summary>
/// This will create a sprite animation for UI objects.
/// </summary>
public class UIScreenSprite : MonoBehaviour
{
    public Texture[] m_spriteSheet;
    
    public int m_speed;
    
    int counter;

    int index;
    
    void Update()
    {
        counter++;

        if(counter >= m_speed)
        {
            index++;
            counter = 0;

            if(index >= m_spriteSheet.Length)
            {
                index = 0;
                // The negative counter holds the first frame for four intervals before the cycle
                // repeats.
                counter = -m_speed * 3;
            }

            this.GetComponent<Renderer>().material.SetTexture("_MainTex", m_spriteSheet[index]);
        }
    }
}
