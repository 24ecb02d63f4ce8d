/*
 * Reads the can's level from the save file and uses it to pick the empty and full sprites and the
 * maximum number of uses.
 */
using UnityEngine;

public class WateringCanController : MonoBehaviour
{
	public int Level; 
	public int UsesMax; 
	public int UsesLeft;
	public SpriteRenderer Renderer;
	public Sprite[] SpritesEmpty;
	public Sprite[] SpritesFull;
   
      private void Start()
    {
		Level = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_OBJECT_8); 
			Renderer.sprite = SpritesEmpty[Level]; 
			// Two uses per level, so level 3 gives 6.
			UsesMax = 2 * Level;
        GetComponent<ItemInfo>().ItemSprites[0] = SpritesEmpty[Level];
        GetComponent<ItemInfo>().ItemSprites[1] = SpritesFull[Level];
    }

}
