/*
 * Matches text typed into an input field against a fixed code list and redeems each code once,
 * using a save-data flag per code, saving the game and showing the outcome in a coloured label.
 * CheckGiftCodes is the entry point: it turns the typed text into a 1-based match number for
 * UseGiftCode, which asks CheckCodeSaveStatus whether that code's flag is still clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftCodeManager : MonoBehaviour
{
    private string[] GiftCodes;
    public InputField CodeInputField;
    public Text MatchingText;
    public Color PositiveColor = Color.green;
    public Color NegativeColor = Color.red;

    /// <summary>
    /// Zero means no code matched; otherwise it is the array position plus one, so 1 selects the
    /// first code.
    /// </summary>
    private int MatchingGiftCodeIndex;

    private string MatchingSuccess = "Success!";
    private string MatchingFail = "Code not found...";
    private string MatchingExist = "Code already used...";

    // Start is called before the first frame update
    void Start()
    {
        GiftCodes = new string[] { "ax73ms92de72", // +150 Gold
                                   "js23ne82xy01"  // Decoration item
                                   };
    }

    public void CheckGiftCodes()
    {
        string code = CodeInputField.text;
        MatchingGiftCodeIndex = 0;

        for(int i = 0; i < GiftCodes.Length; i++)
        {
            if(GiftCodes[i] == code)
            {
                MatchingGiftCodeIndex = i + 1;
                break;
            }
        }

        // This runs even when nothing matched, which shows the failure message; the phrase check
        // below then overwrites that text.
        UseGiftCode(MatchingGiftCodeIndex);

        // cheat code!
        if(code == "rosebud" || code == "ROSEBUD")
        {
            // This adds 1000 on every entry, with no once-only flag.
            SaveFileManager.SetIntAtIndex(SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_MONEY) + 1000, SaveFileConstants.SAVECONSTS.PLAYER_MONEY);
            SaveFileManager.SaveGame();
            MatchingText.text = "cheat: +1000 Gold!";
        }
    }

    private void UseGiftCode(int i)
    {
        // The failure text is the default, so case 0 and any number without a case leave it shown.
        MatchingText.text = MatchingFail;
        MatchingText.color = NegativeColor;

        switch(i)
        {
            // +150 gold 
            case 1:
                if(CheckCodeSaveStatus(SaveFileConstants.SAVECONSTS.GIFTCODE_1))
                {
                    SaveFileManager.SetIntAtIndex(SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_MONEY) + 150, SaveFileConstants.SAVECONSTS.PLAYER_MONEY);
                    SaveFileManager.SaveGame();
                    // This appends to the success text that CheckCodeSaveStatus just set, giving
                    // "Success! (+150 Gold!)".
                    MatchingText.text += $" (+150 Gold!)"; 
                }
                break;
            // decoration item
            case 2:
                if (CheckCodeSaveStatus(SaveFileConstants.SAVECONSTS.GIFTCODE_2))
                { 
                    MatchingText.text += $" (decoration item!)";
                    SaveFileManager.SaveGame();
                }
                break;
            case 3:
                break;
        }
    }

    private bool CheckCodeSaveStatus(SaveFileConstants.SAVECONSTS entry)
    {
        bool found = false;

        // A stored 0 means the code is unused; the flag is set to 1 here but is only written out
        // by the caller's SaveGame.
        if (SaveFileManager.GetIntAtIndex(entry) == 0)
        {
            found = true;
            MatchingText.text = MatchingSuccess;
            MatchingText.color = PositiveColor;
            SaveFileManager.SetIntAtIndex(1, entry);
        }
        else
        {
            MatchingText.text = MatchingExist;
            MatchingText.color = NegativeColor;
        }

        return found;
    }
}
