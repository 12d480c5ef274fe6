/*
 * Shows or hides this object's own Image to match the boolean passed to changeToggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckboxToggle : MonoBehaviour
{
    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public void changeToggle(bool value)
    {
        image.enabled = value;
    }
}
