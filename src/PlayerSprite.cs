/*
 * Shows the saved animal's sprite on every PlayerImage found when Start runs. UpdatePlayerSpr
 * picks playerSprites[animalID], stores it in PlayerSpr and assigns it to each cached image.
 */
using UnityEngine;

public class PlayerSprite : MonoBehaviour
{
    public static PlayerSprite Instance { get; private set; }

    [SerializeField] Sprite[] playerSprites;
    private PlayerImage[] playerImages;
    private Sprite playerSpr;
    public Sprite PlayerSpr { get { return playerSpr; } set { playerSpr = value; } }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // FindObjectsOfType returns only active objects, so images that appear later aren't
        // updated.
        playerImages = FindObjectsOfType(typeof(PlayerImage)) as PlayerImage[];
        UpdatePlayerSpr();
    }

    public void UpdatePlayerSpr()
    {
        PlayerSpr = playerSprites[intParse.ParseFast(Saving.getData(Saving.Player.skin, "animalID"))];
        for (int i = 0; i < playerImages.Length; i++)
        {
            playerImages[i].Sprite = PlayerSpr;
        }
    }
}
