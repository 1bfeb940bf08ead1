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
        float temp = 0f;
        // Color channels run from 0 to 1, so alpha never reaches 255. The loop keeps writing
        // values above 1, such as 10 and 20, every 0.1 s.
        while (b1.GetComponent<Image>().color.a < 255f)
        {
            yield return new WaitForSeconds(0.1f);
            temp += 10f;
            b1.GetComponent<Image>().color = new Color(temp, temp, temp, temp);
        }
    }

    void Update()
    {
    }
}
