/*
 * Shows, hides or locks a shop object. Start applies the month limit and the event-items switch.
 * On the first Update the object unlocks or locks by comparing a saved counter with a threshold.
 * Locking removes the ObjectController and shows a locked graphic or prefab, or deactivates the
 * object.
 */
using UnityEngine;

public class UnlockableObject : MonoBehaviour
{

    [Header("Unlock")]
    public bool Unlockable = true;
    public SaveFileConstants.SAVECONSTS UnlockCondition; 
     public int UnlockConditionValue= 1; 
	 public int UnlockMonth; 	
    public Sprite LockedGraphic;
      public GameObject LockedPrefab;
      public ObjectController objectcontroller;
 	bool Init;
    public bool EnableItemsCheck;
     public GameObject[] DestroyWhenUnlock;
     public bool doDisable;
    private void Start()
    {
        objectcontroller = gameObject.GetComponent<ObjectController>();
        UnlockByMonth();
        if (EnableItemsCheck)
        {
			if(!GameSettings.EnableEventItems)
			{
				if(doDisable)
				gameObject.SetActive(false);
				else
                Destroy(gameObject);
			}
        }
    }
   
    private void Update()
    {
        // Running this here rather than in Start puts it after all Start calls; an object
        // deactivated in Start gets no Update and is never evaluated.
        if (!Init)
        {
            UnlockObject();
            Init = true;
        }
   
    }

    void UnlockObject()
    {
        if(Unlockable)
        {
        // With the default threshold of 1, a saved value of 0 locks the object and 1 or more
        // unlocks it.
        if (SaveFileManager.GetIntAtIndex(UnlockCondition)>= UnlockConditionValue)
        {

            gameObject.SetActive(true);
            if(gameObject.GetComponent<TutorialCaller>() != null )
                gameObject.GetComponent<TutorialCaller>().enabled = true;

            foreach (GameObject g in DestroyWhenUnlock)
            {
                if (g != null)
                {

                    Destroy(g);

                }
            }
        }
        else
        {
	            if (LockedPrefab != null)
	            {
	                GameObject locked = Instantiate(LockedPrefab, transform);
	                locked.transform.position = transform.position;
	                locked.transform.rotation = Quaternion.Euler(0, 0, 0);
	            }
            // Destroy takes effect at the end of the frame, so objectcontroller is still usable
            // below.
            Destroy(objectcontroller);

        
              if(GameSettings.EnableDestroyedShopGraphics)
              if (LockedGraphic != null)
              {
              if(gameObject.GetComponent<SpriteRenderer>().enabled )
              {
                    objectcontroller.ObjectSpriteRender.sprite = null;
                  gameObject.GetComponent<SpriteRenderer>().sprite = LockedGraphic;
              }
              else
              objectcontroller.ObjectSpriteRender.sprite = LockedGraphic;
              }
              else
              gameObject.SetActive(false);
              else
              gameObject.SetActive(false);
        
		}
		}
    }


    private void UnlockByMonth()
    {
        // 0 means no month limit; otherwise the value is compared with the local month, so 12
        // shows the object only in December.
        if (UnlockMonth != 0)
        {
            if (UnlockMonth == System.DateTime.Now.Month)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
       
    }
}
