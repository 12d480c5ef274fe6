/*
 * Sets the image to the sprite QualitySprite returns for the chosen quality value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckboxQuality : MonoBehaviour
{
    [SerializeField] private Image image;

    public void changeQuality(int value)
    {
        image.sprite = QualitySprite.Instance.spr(value);
    }
}
