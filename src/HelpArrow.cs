/*
 * Rocks the arrow sideways while its sprite is enabled, shifting local x each frame by up to 0.5
 * units along a sine of real time.
 */
using UnityEngine;

public class HelpArrow : MonoBehaviour
{
    private UISprite mSprite;

    private void Start()
    {
        mSprite = GetComponent<UISprite>();
    }

    private void Update()
    {
        if ( mSprite.enabled )
        {
            Vector3 position = transform.localPosition;
            position.x += 0.5f * Mathf.Sin( 5.0f * Time.realtimeSinceStartup );
            transform.localPosition = position;
        }
    }
}
