/*
 * On click, plays the one-shot fx clip at this object's position and stops the UI camera's audio
 * source. Half a second later it restarts that source with mainMenuMusicClip. The delay uses
 * Invoke with the method name as a string, so PlaySong must keep that exact name.
 */
using UnityEngine;


public class ChangeMainMusic : CalletorBehaviour
{
    public AudioClip mainMenuMusicClip;
    public AudioClip fx;

    //==========================================================================================
    // Unity Functions
    //==========================================================================================
    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnClick()
    {
        AudioSource.PlayClipAtPoint(fx, transform.position);
        MenuManager.Get.UICamera.audio.Stop();
        Invoke("PlaySong", 0.5f);
    }

    //==========================================================================================
    // Methods
    //==========================================================================================
    private void PlaySong()
    {
        MenuManager.Get.UICamera.audio.clip = mainMenuMusicClip;
        MenuManager.Get.UICamera.audio.Play();
    }
}
