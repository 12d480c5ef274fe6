/*
 * Singleton that returns the sprite at index x from an inspector-set array. An out-of-range index
 * throws.
 */
using UnityEngine;

public class QualitySprite : MonoBehaviour
{
    [SerializeField] private Sprite[] sprites;

    public static QualitySprite Instance
    {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;
    }

    public Sprite spr(int x)
    {
        return sprites[x];
    }

}
