/*
 * Holds the inspector-filled skin tables behind a static Instance. Sledge meshes and animal
 * prefabs are looked up by ID and then skin, broken-sledge prefabs by sledge ID and skin, part
 * positions by sledge ID, and sprites by sledge or animal. Each array sits inside a struct because
 * Unity doesn't serialize arrays of arrays directly.
 */
using UnityEngine;

public class PlayerSkin : MonoBehaviour
{
    public static PlayerSkin Instance { get; private set; }

    [System.Serializable]
    public struct spriteSledge { public Sprite[] spr; }

    [System.Serializable]
    public struct spriteAnimal { public Sprite[] spr; }

    [System.Serializable]
    public struct playerSprites { public spriteSledge[] sledge; public spriteAnimal[] animal; }

    [System.Serializable]
    public struct playerSledge { public Mesh[] skin; }

    [System.Serializable]
    public struct playerAnimal { public GameObject[] skin; }

    [System.Serializable]
    public struct playerSkinsBreak { public GameObject[] skin; }

    [System.Serializable]
    public struct playerSkins { public playerSledge[] sledges; public playerAnimal[] animals; }
    [System.Serializable]
    public struct Item { public Vector3[] pos; }
    public Item[] sledgePos;
    public playerSkins playerSkin;
    public playerSkinsBreak[] playerSkinBreak;



    public playerSprites playerSprite;

    private void Awake()
    {
        Instance = this;
    }
}
