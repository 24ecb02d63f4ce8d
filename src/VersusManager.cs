/*
 * Runs the two-sided versus mode: InitVersusMode swaps the map, music clip, NPC collider and
 * results panel, and CustomerController calls AddVersusScore on each accepted delivery in GameMode
 * 2. Each side keeps a delivery count and a summed mood score, which drive the count texts, mood
 * sliders and winner labels. The game is ended once either mood slider reaches its maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersusManager : MonoBehaviour
{
    [Header("Objects")]
    public GamePlayManager gameplaymanager;

    public GameObject NPC;

    public GameObject DefaultMap;
    public GameObject VersusMap;

    public AudioSource MusicSource;

    public AudioClip VersusMusic;

    [Header("Values")]

    public int CustomersCountLeft;
    public int CustomersCountRight;

    public float CustomersMoodLeft;
    public float CustomersMoodRight;

    [Header("UI")]

    public GameObject DefaultModeResultsList;
    public GameObject VersusModeResultsList;

    public Text[] LeftCustomersCountTexts;
    public Text[] RightCustomersCountTexts;

    public Text LeftResultsText;
    public Text RightResultsText;

    public Slider LeftCustomersMoodSlider;
    public Slider RightCustomersMoodSlider;

    public Slider LeftCustomersMoodResultsSlider;
    public Slider RightCustomersMoodResultsSlider;

    public void InitVersusMode()
    {
        NPC.GetComponent<BoxCollider>().size = new Vector3(3, 1, 0.5f);

        MusicSource.clip = VersusMusic;

        // The default map is destroyed rather than hidden, so this switch cannot be undone in the
        // scene.
        Destroy(DefaultMap);

        VersusMap.SetActive(true);

        DefaultModeResultsList.SetActive(false);
        VersusModeResultsList.SetActive(true);
    }

    public enum SIDE
    {
        Left,
        Right
    }

    /// <summary>
    /// value is the delivery's colour score, so the mood total is a weighted count of that side's
    /// deliveries.
    /// </summary>
    public void AddVersusScore(float value, SIDE side)
    {
        switch (side)
        {
            case SIDE.Left:

                CustomersCountLeft++;

                CustomersMoodLeft += value;

                break;

            case SIDE.Right:

                CustomersCountRight++;

                CustomersMoodRight += value;

                break;
        }

        UpdateVersusUi();
    }
    void UpdateVersusUi()
    {
        foreach (Text countText in LeftCustomersCountTexts)
        {
            // Counts are shown against a fixed 10.
            countText.text = CustomersCountLeft + "/10";
        }
        foreach (Text countText in RightCustomersCountTexts)
        {
            countText.text = CustomersCountRight + "/10";
        }

        LeftCustomersMoodSlider.value = CustomersMoodLeft;
        RightCustomersMoodSlider.value = CustomersMoodRight;

        LeftCustomersMoodResultsSlider.value = CustomersMoodLeft;
        RightCustomersMoodResultsSlider.value = CustomersMoodRight;

        // A tie falls to the else branch, so Right is shown as the winner.
        if (CustomersMoodLeft > CustomersMoodRight)
        {
            LeftResultsText.color = new Color(0, 0.5f, 0);
            LeftResultsText.text = "WINNER";
            RightResultsText.color = Color.red;
            RightResultsText.text = "LOSER";
        }
        else
        {
            LeftResultsText.color = Color.red;
            LeftResultsText.text = "LOSER";
            RightResultsText.color = new Color(0, 0.5f, 0);
            RightResultsText.text = "WINNER";
        }

        // Slider values are clamped to maxValue, so reaching the top on either side ends the
        // match; for example, with a max of 10, ten full-score deliveries on one side end it.
        if (LeftCustomersMoodSlider.value >= LeftCustomersMoodSlider.maxValue || RightCustomersMoodSlider.value >= RightCustomersMoodSlider.maxValue)
        {
            gameplaymanager.ForceEndGame();
        }
    }

}
