/*
 * Exposes the sprite of this object's Image, cached in Awake, for PlayerSprite to set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerImage : MonoBehaviour
{
    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public Sprite Sprite { get { return image.sprite; } set { image.sprite = value; } }



}
