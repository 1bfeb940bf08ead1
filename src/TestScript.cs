/*
 * Fades b1's Image from transparent black to opaque white, one step of 10 every 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestScript : MonoBehaviour
{
    public GameObject b1;
    public GameObject b2;
    public GameObject b3;
    public GameObject b4;
    public GameObject b5;

    void Start()
    {
        StartCoroutine(Appear());
    }

    IEnumerator Appear()
    {
        // Level 250 gives alpha 0.98, so the loop ends after 26 steps, about 2.6 s.
        float level = 0f;
        // level counts on a 0..255 scale; color channels run from 0 to 1.
        while (b1.GetComponent<Image>().color.a < 1f)
        {
            yield return new WaitForSeconds(0.1f);
            level += 10f;
            b1.GetComponent<Image>().color = new Color(level / 255f, level / 255f, level / 255f, level / 255f);
        }
    }

    void Update()
    {
    }
}
