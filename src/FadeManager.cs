/*
 * Fades fadeImage's alpha over fade_time seconds per target. FadeOut goes to transparent, and
 * Fade_In_Out goes to opaque and then back to transparent. The coroutine runs the targets in turn,
 * and each one starts from the image's current alpha.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{
    public Image fadeImage;
    public float fade_time = 1f;

    public void FadeOut()
    {
        StartCoroutine(fade(0f));
    }

    public void Fade_In_Out()
    {
        StartCoroutine(fade(1f, 0f));
    }

    IEnumerator fade(params float[] target_alphas)
    {
        foreach (float target_alpha in target_alphas)
        {
            float start_alpha = fadeImage.color.a;
            float elapsed = 0f;
            while (elapsed < fade_time)
            {
                elapsed += Time.deltaTime;
                Color c = fadeImage.color;
                // Clamp01 stops the last frame from overshooting. For example, with fade_time 1, a
                // start of 0, a target of 1 and elapsed 0.5, alpha is 0.5.
                c.a = start_alpha + (target_alpha - start_alpha) * Mathf.Clamp01(elapsed / fade_time);
                fadeImage.color = c;
                yield return null;
            }
        }
    }
}
