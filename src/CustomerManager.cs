/*
 * Respawns customers: a coroutine polls once per second for customers that are inactive and in
 * Despawn, and schedules each one's re-enable after a random delay. A skill flag set by
 * CustomerController on delivery shortens only the next delay it schedules.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomerManager : MonoBehaviour
{

    /// <summary>
    /// Delay range in seconds, x minimum and y maximum, scaled by WaitTimeFactor.
    /// </summary>
    public Vector2 WaitTime = new Vector2(10,30);
    public float WaitTimeFactor = 1;

    public CustomerController[] Customers;

    public bool waitTimeReducedBySkill;

    void Start()
    {
        StartCoroutine(CheckCustomers());
    }

    void Update()
    {

    }

    IEnumerator CheckCustomers()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            foreach (CustomerController CC in Customers)
            {
                if (CC.gameObject.activeSelf == false && CC.ActualBehaviorState == CustomerController.BEHAVIORSTATES.Despawn)
                {
                    // Switching to Spawn at once stops the next poll from scheduling this customer
                    // twice during its delay.
                    CC.ActualBehaviorState = CustomerController.BEHAVIORSTATES.Spawn;
                    if (waitTimeReducedBySkill == true)
                    {
                        // Each skill level cuts the factor by 0.05; for example, factor 1 at level
                        // 2 gives 0.9, so a 20 s roll becomes 18 s.
                        StartCoroutine(WaitAndEnable(CC, Random.Range(WaitTime.x, WaitTime.y) * (WaitTimeFactor - 0.05f * SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_9))));
                    }
                    else
                    {
                        StartCoroutine(WaitAndEnable(CC, Random.Range(WaitTime.x, WaitTime.y) * WaitTimeFactor));
                    }

                    // Cleared after every scheduled respawn, so the skill affects only one delay.
                    waitTimeReducedBySkill = false;
                }
            }
        }
    }

    IEnumerator WaitAndEnable(CustomerController cus, float time)
    {
        yield return new WaitForSeconds(time);

        cus.Character.SetActive(true);
        cus.ActualBehaviorState = CustomerController.BEHAVIORSTATES.Spawn;
    }
}
