/*
 * Builds the player's visible model from the tables in PlayerSkin. UpdateSledge swaps the sledge
 * mesh and repositions its attached parts, UpdateAnimal replaces the animal instance, and the
 * equip methods show the items listed in the saved itemID string. Hiding moves a model 15 units
 * down instead of deactivating it. The Set...PlayerPos methods place the sledge and the animal for
 * menu, lobby or game.
 */
using UnityEngine;

public class PlayerSkinUpdate : MonoBehaviour
{
    public static PlayerSkinUpdate Instance { get; private set; }

    [System.Serializable]
    public struct EquipObject { public GameObject[] obj; }
    public EquipObject[] equip_objects;
    public EquipObject[] equip_objectsBreak;


    [SerializeField] Transform[] transforms;
    private MeshFilter meshSledge;

    [SerializeField] private Transform sledgeTransform;
    [SerializeField] private Transform animalTransform;

    [SerializeField] GameObject animal;
    private Vector3 unhidePos;

    private int tempInt;

    private void Awake()
    {
        Instance = this;
        meshSledge = sledgeTransform.GetComponent<MeshFilter>();
    }

    //Equip item to player
    public void EquipItems()
    {
        string tempAnimalItems = Saving.getData(Saving.Player.player, "itemID");
        //Item ID that 'n'
        for (int i = 0; i < tempAnimalItems.Length; i++)
        {
            if (tempAnimalItems.Substring(i, 1) != "n" && tempAnimalItems.Substring(i, 1) != "l")
            {
                EquipItem(intParse.ParseFast(tempAnimalItems.Substring(i, 1)));
            }
        }
    }

    /// <summary>
    /// Same scan as EquipItems, but it instantiates new copies of equip_objectsBreak under parent,
    /// so the items appear on the broken sledge that PlayerFlow.PlayerBreak creates.
    /// </summary>
    public void InsertBreakEquipItems(Transform parent)
    {
        string tempAnimalItems = Saving.getData(Saving.Player.player, "itemID");
        //Item ID that 'n'
        for (int i = 0; i < tempAnimalItems.Length; i++)
        {
            if (tempAnimalItems.Substring(i, 1) != "n" && tempAnimalItems.Substring(i, 1) != "l")
            {
                tempInt = intParse.ParseFast(tempAnimalItems.Substring(i, 1));
                for (int j = 0; j < equip_objectsBreak[tempInt].obj.Length; j++)
                {
                    Instantiate(equip_objectsBreak[tempInt].obj[j], parent);
                }
            }
        }
    }

    public void EquipItem(int itemID)
    {
        for (int i = 0; i < equip_objects[itemID].obj.Length; i++)
        {
            equip_objects[itemID].obj[i].SetActive(true);
        }
    }

    public void UnequipItem(int itemID)
    {
        for (int i = 0; i < equip_objects[itemID].obj.Length; i++)
        {
            equip_objects[itemID].obj[i].SetActive(false);
        }
    }

    /// <summary>
    /// Part i gets sledgePos[sledgeID].pos[i], so each sledge's pos array needs an entry for every
    /// transform. The mesh is swapped before Combine is called on a MergeMeshes child, if one
    /// exists.
    /// </summary>
    public void UpdateSledge(int sledgeID, int sledgeSkin)
    {
        for (int i = 0; i < transforms.Length; i++)
        {
            transforms[i].localPosition = PlayerSkin.Instance.sledgePos[sledgeID].pos[i];
        }

        meshSledge.sharedMesh = PlayerSkin.Instance.playerSkin.sledges[sledgeID].skin[sledgeSkin];
        MergeMeshes meshes = GetComponentInChildren<MergeMeshes>();
        if (meshes != null) { meshes.Combine(); }
    }

    public void HideSledge()
    {
        sledgeTransform.localPosition = new Vector3(0f, -15.0f, 0f);
    }
    public void UnhideSledge()
    {
        sledgeTransform.localPosition = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Stores the current position first, so UnhideAnimal returns the animal to where it was at the
    /// latest HideAnimal call.
    /// </summary>
    public void HideAnimal()
    {
        unhidePos = animalTransform.localPosition;
        animalTransform.localPosition = new Vector3(0f, -15.0f, 0f);
    }
    public void UnhideAnimal()
    {
        animalTransform.localPosition = unhidePos;
    }



    //only menu
    public void SetMenuPlayerPos()
    {
        sledgeTransform.localPosition = new Vector3(0, 0, 0);
        sledgeTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

        animalTransform.localPosition = new Vector3(-8.521f, -0.321f, -7.396f);
        animalTransform.localRotation = Quaternion.Euler(new Vector3(5.014f, -178.649f, 4.176f));
    }

    public void SetLobbyPlayerPos()
    {
        sledgeTransform.localPosition = new Vector3(-0.004f, -0.048f, 0.033f);
        sledgeTransform.localRotation = Quaternion.Euler(new Vector3(2.0f, -3.5f, 0.0f));

        animalTransform.localPosition = new Vector3(-0.23f, -0.042f, 0.014f);
        animalTransform.localRotation = Quaternion.Euler(new Vector3(0f, 3f, 0f));
    }

    public void SetGamePlayerPos(int sledgeID)
    {
        sledgeTransform.localPosition = new Vector3(0, 0, 0);
        sledgeTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

        // The animal is placed at entry 13 of the same per-sledge position table that UpdateSledge
        // uses for its parts.
        animalTransform.localPosition = PlayerSkin.Instance.sledgePos[sledgeID].pos[13];
        animalTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
    }

    /// <summary>
    /// Destroys the current animal, which at first is the serialized one. It then instantiates the
    /// chosen skin prefab under animalTransform and keeps the new instance for the next call.
    /// </summary>
    public void UpdateAnimal(int animalID, int animalSkin)
    {
        if (animal != null) { Destroy(animal); }
        animal = Instantiate(PlayerSkin.Instance.playerSkin.animals[animalID].skin[animalSkin], animalTransform);
    }
}
