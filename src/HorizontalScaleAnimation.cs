/*
 * Each time the object is enabled, its x scale drops to nearly zero and then grows back toward 1.
 */
using UnityEngine;

public class HorizontalScaleAnimation : CalletorBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    public void OnEnable()
    {
        ResetScale();
    }
    private void ResetScale()
    {
        Vector3 sc = gameObject.transform.localScale;
        sc.x = 0.001f;
        gameObject.transform.localScale = sc;
    }
    // Update is called once per frame
    void Update()
    {
        Vector3 sc = gameObject.transform.localScale;

        // Halves the gap to 1 each frame, so 0.001 becomes about 0.5, then 0.75, then 0.875.
        sc.x = Mathf.Lerp(sc.x, 1.0f, 0.5f);

        gameObject.transform.localScale = sc;
    }
}
