/*
 * Plays showSound once on this object's AudioSource whenever a pointer press over it is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AudioSlider : MonoBehaviour, IPointerUpHandler
{
    public AudioClip showSound;

    public void OnPointerUp(PointerEventData eventData)
    {
        GetComponent<AudioSource>().PlayOneShot(showSound);
    }
}
