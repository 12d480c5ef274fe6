/*
 * Returns the sprite of the first Image on this object or its children, read each time the
 * property is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipSprite : MonoBehaviour
{
    Image equipImage;

    private void Awake()
    {
        equipImage = GetComponentInChildren<Image>();
    }

    public Sprite sprite
    {
        get
        {
            return equipImage.sprite;
        }
    }
}
