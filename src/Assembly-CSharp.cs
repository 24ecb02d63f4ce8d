/// <summary>
/// Drives a shop screen and its related menu widgets from integer save slots held by
/// SaveFileManager. ShopItemInfo reads the shop level and its own purchase count from the save,
/// derives a price that can scale with purchases, and shows lock, count, sold-out and maxed states.
/// On a successful purchase it writes money and count back, saves, and re-initialises the
/// neighbouring entries so their prices and locks stay current. It also overwrites entries in
/// TooltipManager.HardToolTips, which TooltipManager later translates, filling a '$' marker with a
/// value from the save. StageItemInfo unlocks stages by the same shop level; the remaining classes
/// cycle texts, slide panels, count numbers up and pulse objects.
/// </summary>
public class ShopItemInfo : UnityEngine.MonoBehaviour
{
	[UnityEngine.HeaderAttribute("Values")]
	public SaveFileConstants.SAVECONSTS ItemSaveIndex;

	public int Price;

	/// <summary>
	/// Zero turns price scaling off; otherwise UpdatePriceTexts sets Price to DefaultPrice * factor
	/// * (saved count + 1).
	/// </summary>
	public float IncreasePerBuyFactor;

	/// <summary>
	/// Purchases allowed; MaximumStackCount - ActualBoughtCount is the remaining count used for the
	/// count text, the sprite index and the tooltip entry.
	/// </summary>
	public int MaximumStackCount;

	/// <summary>
	/// Replaced from the save in LoadSaveValues, so an inspector value only matters before the
	/// first load.
	/// </summary>
	public int ActualBoughtCount;

	/// <summary>
	/// Recomputed by UpdateUnlockState from UnlockLevel and the shop level; BuyItem refuses while
	/// false.
	/// </summary>
	public bool Unlocked;

	/// <summary>
	/// Set by BuyAnimation so the sold-out flip plays only once per instance.
	/// </summary>
	public bool SoldOut;

	public int UnlockLevel;

	/// <summary>
	/// Cached PLAYER_SHOP_LEVEL, refreshed by LoadSaveValues and compared with UnlockLevel.
	/// </summary>
	private int CurrentLevel;

	[UnityEngine.HeaderAttribute("Graphics")]
	public UnityEngine.GameObject LockedPanel;

	public UnityEngine.GameObject SoldOutPanel;

	public UnityEngine.GameObject[] StackObjects;

	public UnityEngine.UI.Image[] Images;

	/// <summary>
	/// Init copies entry i to Images[i]; with useMultipleUnlockGraphics it is also indexed by the
	/// remaining count, so it needs MaximumStackCount + 1 entries.
	/// </summary>
	public UnityEngine.Sprite[] ImageSprites;

	public UnityEngine.Sprite ItemSoldOutButtonBackground;

	public UnityEngine.Color ItemSoldOutButtonColor;

	public bool useMultipleUnlockGraphics;

	/// <summary>
	/// Zero turns tooltip writing off; otherwise this slot of TooltipManager.HardToolTips is
	/// overwritten with MultipleToolTopEntries[remaining - 1].
	/// </summary>
	public int MultipleHardToolTipIndex;

	public string[] MultipleToolTopEntries;

	/// <summary>
	/// Parallel to Images; Init applies entry i to Images[i] on every call, resetting any MaxColor
	/// tint.
	/// </summary>
	public UnityEngine.Color[] ImageColors;

	public UnityEngine.UI.Button BuyButton;

	public UnityEngine.UI.Text[] PriceTexts;

	public UnityEngine.UI.Text[] CountTexts;

	public UnityEngine.UI.Text UnlockLevelText;

	public MenuManager menumanager;

	[UnityEngine.HeaderAttribute("Skills")]
	public bool isSkill;

	public bool isSkin;

	public UnityEngine.Color MaxColor;

	/// <summary>
	/// Activated after every successful purchase and never deactivated here.
	/// </summary>
	public UnityEngine.GameObject[] SetActiveAverBuy;

	[UnityEngine.HeaderAttribute("Advanced")]
	public bool needsOtherSaveIndex;

	public SaveFileConstants.SAVECONSTS needSaveIndex;

	public UnityEngine.GameObject needLockPanel;

	/// <summary>
	/// Captured from Price on the first Init; zero means not yet captured, so a base price of 0 is
	/// captured again on each call.
	/// </summary>
	private int DefaultPrice;

	private bool firstUpdate;

	/// <summary>
	/// Loads saved counts first so the sold-out check below sees the stored purchase count rather
	/// than the inspector value.
	/// </summary>
	private void Start()
	{
		this.LoadSaveValues();
		if (this.MaximumStackCount - this.ActualBoughtCount == 0 && !this.isSkill)
		{
			base.gameObject.GetComponent<UnityEngine.CanvasGroup>().alpha = 0.5f;
			for (int i = 0; i < this.PriceTexts.Length; i++)
			{
				this.PriceTexts[i].text = LocaManager.TranslateText("@SoldOut");
			}
			this.BuyButton.GetComponent<UnityEngine.UI.Image>().sprite = this.ItemSoldOutButtonBackground;
			this.BuyButton.GetComponent<UnityEngine.UI.Image>().color = this.ItemSoldOutButtonColor;
			if (this.isSkin)
			{
				// Destroy is deferred to the end of the frame, so Init below still runs on this
				// object.
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		this.Init();
		if (this.isSkin)
		{
			// Init and UpdateStackCount skip UpdatePriceTexts for skins, so this is where a skin's
			// scaled price is written.
			this.UpdatePriceTexts();
		}
	}

	/// <summary>
	/// Unity calls OnEnable before Start on the first activation, so this check then sees the
	/// counts from the inspector or the last load; Init reloads them afterwards.
	/// </summary>
	private void OnEnable()
	{
		if (this.MaximumStackCount - this.ActualBoughtCount == 0 && !this.isSkill)
		{
			base.gameObject.GetComponent<UnityEngine.CanvasGroup>().alpha = 0.5f;
			for (int i = 0; i < this.PriceTexts.Length; i++)
			{
				this.PriceTexts[i].text = LocaManager.TranslateText("@SoldOut");
			}
			this.BuyButton.GetComponent<UnityEngine.UI.Image>().sprite = this.ItemSoldOutButtonBackground;
			this.BuyButton.GetComponent<UnityEngine.UI.Image>().color = this.ItemSoldOutButtonColor;
			if (this.isSkin)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		this.Init();
	}

	private void Update()
	{
		if (!this.firstUpdate)
		{
			// Undoes any scale left by ClickAnimation for skills on the first frame.
			if (this.isSkill)
			{
				base.transform.localScale = UnityEngine.Vector3.one;
			}
			this.firstUpdate = true;
		}
		if (this.needsOtherSaveIndex)
		{
			// Example: item count 2 of 5 and required slot 2 gives 2 <= 2, so the panel shows; a
			// required value of 3 hides it. A maxed item always hides it.
			if (SaveFileManager.GetIntAtIndex(this.ItemSaveIndex) != this.MaximumStackCount && SaveFileManager.GetIntAtIndex(this.needSaveIndex) <= SaveFileManager.GetIntAtIndex(this.ItemSaveIndex))
			{
				this.BuyButton.enabled = true;
				this.needLockPanel.SetActive(true);
			}
			else
			{
				this.BuyButton.enabled = true;
				this.needLockPanel.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the whole entry from the save: base sprites and colours, price, counts, maxed look,
	/// sprite by remaining count, tooltip entry and finally the lock state.
	/// </summary>
	private void Init()
	{
		if (this.DefaultPrice == 0)
		{
			this.DefaultPrice = this.Price;
		}
		this.LoadSaveValues();
		for (int i = 0; i < this.Images.Length; i++)
		{
			this.Images[i].sprite = this.ImageSprites[i];
			this.Images[i].color = this.ImageColors[i];
		}
		for (int i = 0; i < this.PriceTexts.Length; i++)
		{
			// Writes the raw Price first; for non-skins UpdatePriceTexts replaces it with the
			// scaled price or the sold-out text.
			this.PriceTexts[i].text = string.Empty + this.Price;
		}
		if (!this.isSkin)
		{
			this.UpdatePriceTexts();
		}
		this.UpdateStackCount();
		if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_MONEY) >= this.Price)
		{
			this.BuyButton.interactable = true;
		}
		else
		{
			this.BuyButton.interactable = true;
		}
		if (this.isSkill)
		{
			// Maxed skills show "MAX", tint every image with MaxColor, reveal the first child of
			// Images[0] and turn the button yellow.
			if (this.ActualBoughtCount == this.MaximumStackCount)
			{
				this.BuyButton.interactable = true;
				for (int i = 0; i < this.PriceTexts.Length; i++)
				{
					this.PriceTexts[i].text = "MAX";
				}
				this.PriceTexts[0].color = UnityEngine.Color.white;
				for (int i = 0; i < this.Images.Length; i++)
				{
					this.Images[i].color = this.MaxColor;
				}
				if (this.Images[0] != null)
				{
					this.Images[0].transform.GetChild(0).gameObject.SetActive(true);
				}
				this.BuyButton.GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.yellow;
			}
			for (int i = 0; i < this.CountTexts.Length; i++)
			{
				this.CountTexts[i].text = "Lv." + this.ActualBoughtCount;
			}
		}
		else if (this.MaximumStackCount <= 1)
		{
			for (int j = 0; j < this.CountTexts.Length; j++)
			{
				this.CountTexts[j].text = string.Empty;
			}
		}
		else
		{
			for (int k = 0; k < this.CountTexts.Length; k++)
			{
				// Example: MaximumStackCount 3 with 1 bought shows "x2".
				this.CountTexts[k].text = "x" + (this.MaximumStackCount - this.ActualBoughtCount);
			}
		}
		int remaining = this.MaximumStackCount - this.ActualBoughtCount;
		if (this.useMultipleUnlockGraphics)
		{
			this.Images[0].sprite = this.ImageSprites[remaining];
		}
		// Example: remaining 2 writes MultipleToolTopEntries[1]; nothing is written once the item
		// is maxed.
		if (this.MultipleHardToolTipIndex != 0 && remaining > 0)
		{
			UnityEngine.Object.FindObjectOfType<TooltipManager>().HardToolTips[this.MultipleHardToolTipIndex] = this.MultipleToolTopEntries[remaining - 1];
		}
		// Runs last because it needs CurrentLevel loaded above.
		this.UpdateUnlockState();
	}

	private void LoadSaveValues()
	{
		this.CurrentLevel = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SHOP_LEVEL);
		this.ActualBoughtCount = SaveFileManager.GetIntAtIndex(this.ItemSaveIndex);
	}

	/// <summary>
	/// Writes the count to its slot and persists the whole save.
	/// </summary>
	private void SaveValues()
	{
		SaveFileManager.SetIntAtIndex(this.ActualBoughtCount, this.ItemSaveIndex);
		SaveFileManager.SaveGame();
	}

	public void BuyItem()
	{
		// Reloads from storage so the money check uses the stored balance.
		SaveFileManager.LoadGame();
		int money = SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_MONEY);
		// Price -1 is the value UpdatePriceTexts labels as not yet available; all five conditions
		// must hold before anything is spent.
		if (money >= this.Price && this.Price != -1 && this.ActualBoughtCount < this.MaximumStackCount && this.Unlocked && !this.needLockPanel.activeSelf)
		{
			// Example: money 500 and Price 200 stores 300.
			SaveFileManager.SetIntAtIndex(money - this.Price, SaveFileConstants.SAVECONSTS.PLAYER_MONEY);
			this.ActualBoughtCount++;
			SaveFileManager.SetIntAtIndex(this.ActualBoughtCount, this.ItemSaveIndex);
			this.SaveValues();
			// Refreshes the display; when this purchase took the last unit it also starts the flip
			// to the sold-out look.
			this.UpdateStackCount();
			this.UpdateMoneyText();
			base.StartCoroutine(this.ClickAnimation());
			if (this.isSkill || this.isSkin)
			{
				// Skill and skin entries sit one level deeper: each child of the grandparent is a
				// holder whose first and, if present, second child may carry a ShopItemInfo;
				// holders without one are skipped by the null check.
				foreach (UnityEngine.Transform holder in base.transform.parent.parent)
				{
					UnityEngine.Transform child = holder.GetChild(0);
					child.GetComponent<ShopItemInfo>()?.Init();
					if (holder.childCount > 1)
					{
						child = holder.GetChild(1);
						child.GetComponent<ShopItemInfo>()?.Init();
					}
				}
			}
			else
			{
				// Every child of the parent is expected to carry a ShopItemInfo; maxed ones are
				// skipped so their sold-out look is not reset.
				foreach (UnityEngine.Transform sibling in base.transform.parent)
				{
					if (sibling.GetComponent<ShopItemInfo>().ActualBoughtCount < sibling.GetComponent<ShopItemInfo>().MaximumStackCount)
					{
						sibling.GetComponent<ShopItemInfo>().Init();
					}
				}
			}
			for (int i = 0; i < this.SetActiveAverBuy.Length; i++)
			{
				this.SetActiveAverBuy[i].SetActive(true);
			}
			if (this.ActualBoughtCount == this.MaximumStackCount)
			{
				this.BuyButton.interactable = true;
			}
		}
	}

	private void UpdateUnlockState()
	{
		// Example: UnlockLevel 3 shows "Lv.2" and unlocks once the shop level reaches 3.
		this.UnlockLevelText.text = "Lv." + (this.UnlockLevel - 1);
		if (this.UnlockLevel <= this.CurrentLevel)
		{
			this.Unlocked = true;
		}
		else
		{
			this.Unlocked = false;
		}
		this.LockedPanel.SetActive(!this.Unlocked);
	}

	/// <summary>
	/// Counterpart of Init's count display that runs after a purchase, without resetting sprites
	/// and colours first.
	/// </summary>
	private void UpdateStackCount()
	{
		int remaining = this.MaximumStackCount - this.ActualBoughtCount;
		// Requires an active object because Unity cannot start a coroutine on an inactive one.
		if (remaining == 0 && !this.isSkill && base.gameObject.activeSelf)
		{
			base.StartCoroutine(this.BuyAnimation());
		}
		if (!this.isSkin)
		{
			this.UpdatePriceTexts();
		}
		if (this.isSkill)
		{
			if (this.ActualBoughtCount == this.MaximumStackCount)
			{
				this.BuyButton.interactable = true;
				for (int i = 0; i < this.PriceTexts.Length; i++)
				{
					this.PriceTexts[i].text = "MAX";
				}
				for (int i = 0; i < this.Images.Length; i++)
				{
					this.Images[i].color = this.MaxColor;
				}
				this.PriceTexts[0].color = UnityEngine.Color.white;
				if (this.Images[0] != null)
				{
					this.Images[0].transform.GetChild(0).gameObject.SetActive(true);
				}
				this.BuyButton.GetComponent<UnityEngine.UI.Image>().color = UnityEngine.Color.yellow;
			}
			for (int i = 0; i < this.CountTexts.Length; i++)
			{
				this.CountTexts[i].text = "Lv." + this.ActualBoughtCount;
			}
		}
		else
		{
			for (int j = 0; j < this.CountTexts.Length; j++)
			{
				this.CountTexts[j].text = "x" + remaining;
			}
			// Overrides the "x" text for single-purchase items, leaving it blank.
			if (remaining <= 1 && this.MaximumStackCount <= 1)
			{
				for (int k = 0; k < this.CountTexts.Length; k++)
				{
					this.CountTexts[k].text = string.Empty;
				}
			}
		}
		if (this.useMultipleUnlockGraphics)
		{
			this.Images[0].sprite = this.ImageSprites[remaining];
		}
		if (this.MultipleHardToolTipIndex != 0 && remaining > 0)
		{
			UnityEngine.Object.FindObjectOfType<TooltipManager>().HardToolTips[this.MultipleHardToolTipIndex] = this.MultipleToolTopEntries[remaining - 1];
		}
	}

	private void UpdateMoneyText()
	{
		this.menumanager.LoadLobbyValues();
	}

	/// <summary>
	/// Computes the current price and writes it, the sold-out text, or the not-yet-available text
	/// into every price label.
	/// </summary>
	private void UpdatePriceTexts()
	{
		if (this.MaximumStackCount - this.ActualBoughtCount != 0)
		{
			if (this.IncreasePerBuyFactor != 0f && this.MaximumStackCount != this.ActualBoughtCount)
			{
				// Uses the saved count rather than ActualBoughtCount, so it reflects what was last
				// stored.
				if (SaveFileManager.GetIntAtIndex(this.ItemSaveIndex) == 0)
				{
					this.Price = this.DefaultPrice;
				}
				else
				{
					// Example: DefaultPrice 100, factor 1.5 and saved count 2 give (int)(100 * 1.5
					// * 3) = 450; a count of 1 gives 300.
					this.Price = (int)(this.DefaultPrice * this.IncreasePerBuyFactor * (SaveFileManager.GetIntAtIndex(this.ItemSaveIndex) + 1));
				}
			}
			for (int i = 0; i < this.PriceTexts.Length; i++)
			{
				this.PriceTexts[i].text = string.Empty + this.Price;
			}
		}
		else
		{
			for (int i = 0; i < this.PriceTexts.Length; i++)
			{
				this.PriceTexts[i].text = LocaManager.TranslateText("@SoldOut");
			}
			this.BuyButton.GetComponent<UnityEngine.UI.Image>().sprite = this.ItemSoldOutButtonBackground;
			this.BuyButton.GetComponent<UnityEngine.UI.Image>().color = this.ItemSoldOutButtonColor;
		}
		// Checked after the branches above, so the -1 label replaces whatever they wrote.
		if (this.Price == -1)
		{
			for (int i = 0; i < this.PriceTexts.Length; i++)
			{
				this.PriceTexts[i].text = "COMMING SOON";
				this.PriceTexts[i].resizeTextMaxSize = 30;
			}
		}
	}

	/// <summary>
	/// Same sold-out look as Start and OnEnable; BuyAnimation calls it while the card is edge-on.
	/// </summary>
	private void UpdateSoldOut()
	{
		base.gameObject.GetComponent<UnityEngine.CanvasGroup>().alpha = 0.5f;
		for (int i = 0; i < this.PriceTexts.Length; i++)
		{
			this.PriceTexts[i].text = LocaManager.TranslateText("@SoldOut");
		}
		this.BuyButton.GetComponent<UnityEngine.UI.Image>().sprite = this.ItemSoldOutButtonBackground;
		this.BuyButton.GetComponent<UnityEngine.UI.Image>().color = this.ItemSoldOutButtonColor;
		if (this.isSkin)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Spins the card about Y in 7-degree steps to 90, swaps to the sold-out look, then continues
	/// from 270 until the angle wraps past 360.
	/// </summary>
	private System.Collections.IEnumerator BuyAnimation()
	{
		if (!this.SoldOut)
		{
			this.BuyButton.interactable = true;
			float speed = 7f;
			// Example: 13 steps reach 91, then the next line snaps it to exactly 90.
			while (base.transform.rotation.eulerAngles.y < 90f)
			{
				base.transform.rotation = UnityEngine.Quaternion.Euler(base.transform.rotation.eulerAngles + UnityEngine.Vector3.up * speed);
				yield return new UnityEngine.WaitForSeconds(0.01f);
			}
			base.transform.rotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.up * 90f);
			this.SoldOut = true;
			this.UpdateSoldOut();
			base.transform.rotation = UnityEngine.Quaternion.Euler(0f, 270f, 0f);
			// Unity reports eulerAngles in 0 to 360, so 270 + 13 * 7 = 361 reads as 1 and ends
			// this loop.
			while (base.transform.rotation.eulerAngles.y < 360f && base.transform.rotation.eulerAngles.y > 90f)
			{
				base.transform.rotation = UnityEngine.Quaternion.Euler(base.transform.rotation.eulerAngles + UnityEngine.Vector3.up * speed);
				yield return new UnityEngine.WaitForSeconds(0.01f);
			}
			base.transform.rotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
		}
		yield return null;
	}

	/// <summary>
	/// Plays a coin sound and grows the object to 1.2 in ten 0.02 steps, then shrinks it back over
	/// ten more.
	/// </summary>
	private System.Collections.IEnumerator ClickAnimation()
	{
		AudioManager.PlaySound(AudioManager.SOUNDTYPE.Coin2, false, "", 1f);
		for (int i = 0; i < 10; i++)
		{
			base.gameObject.transform.localScale += UnityEngine.Vector3.one * 0.02f;
			yield return new UnityEngine.WaitForSeconds(0.01f);
		}
		for (int i = 0; i < 10; i++)
		{
			base.gameObject.transform.localScale -= UnityEngine.Vector3.one * 0.02f;
			yield return new UnityEngine.WaitForSeconds(0.01f);
		}
		base.gameObject.transform.localScale = UnityEngine.Vector3.one;
		yield return null;
	}
}
/// <summary>
/// Shows a stage's time and unlocks its button once the saved shop level reaches StageLevel.
/// </summary>
public class StageItemInfo : UnityEngine.MonoBehaviour
{
	public int StageLevel;

	public UnityEngine.UI.Button StageButton;

	public UnityEngine.UI.Text[] TimeTexts;

	public UnityEngine.GameObject LockScreen;

	private void Start()
	{
		for (int i = 0; i < this.TimeTexts.Length; i++)
		{
			// StageLevel is 1-based, hence the -1 into GameSettings.StageTimes.
			this.TimeTexts[i].text = MathFormat.TimerMMSS(GameSettings.StageTimes[this.StageLevel - 1]);
		}
		this.CheckUnlock();
	}

	private void Update()
	{
	}

	private void CheckUnlock()
	{
		if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PLAYER_SHOP_LEVEL) >= this.StageLevel)
		{
			this.LockScreen.SetActive(false);
			this.StageButton.interactable = true;
		}
		else
		{
			this.LockScreen.SetActive(true);
			this.StageButton.interactable = false;
		}
	}
}
/// <summary>
/// Cycles a Text through Strings, AnimationWaitTime seconds per entry.
/// </summary>
public class TextAnimator : UnityEngine.MonoBehaviour
{
	public UnityEngine.UI.Text text;

	public string[] Strings;

	public float AnimationWaitTime = 2f;

	private int currentTextIndex;

	private void OnEnable()
	{
		// Restarts from the first string on every enable so only one cycle runs.
		base.StopAllCoroutines();
		this.currentTextIndex = 0;
		if (this.text == null)
		{
			this.text = base.gameObject.GetComponent<UnityEngine.UI.Text>();
		}
		base.StartCoroutine(this.DoAnimation());
	}

	private void OnDisable()
	{
		base.StopAllCoroutines();
	}

	/// <summary>
	/// Strings needs at least one entry; the index wraps to 0 after the last.
	/// </summary>
	private System.Collections.IEnumerator DoAnimation()
	{
		while (true)
		{
			this.text.text = this.Strings[this.currentTextIndex];
			this.currentTextIndex++;
			if (this.currentTextIndex >= this.Strings.Length)
			{
				this.currentTextIndex = 0;
			}
			yield return new UnityEngine.WaitForSeconds(this.AnimationWaitTime);
		}
	}
}
/// <summary>
/// Shows and hides one tooltip object whose text is translated by LocaManager; some skill texts get
/// a saved value substituted.
/// </summary>
public class TooltipManager : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject ToolTipObject;

	public UnityEngine.UI.Text ToolTipText;

	public string[] HardToolTips;

	public string[] SkillVarToolTips;

	/// <summary>
	/// Marker in translated skill texts that ShowValueToolTip replaces with a number.
	/// </summary>
	private char SkillVar = '$';

	public void ShowToolTip(string text)
	{
		this.ToolTipObject.SetActive(true);
		this.ToolTipText.text = LocaManager.TranslateText(text);
	}

	public void ShowHardFixedToolTip(int index)
	{
		this.ToolTipObject.SetActive(true);
		this.ToolTipText.text = LocaManager.TranslateText(this.HardToolTips[index]);
	}

	public void ShowHardToolTip(int index)
	{
		this.ToolTipObject.SetActive(true);
		int skillIndex = -1;
		switch (this.HardToolTips[index])
		{
		case "@SkillToolTip0":
			skillIndex = -1;
			break;
		case "@SkillToolTip1":
			skillIndex = 0;
			break;
		case "@SkillToolTip2":
			skillIndex = 1;
			break;
		case "@SkillToolTip3":
			skillIndex = 2;
			break;
		case "@SkillToolTip4":
			skillIndex = 3;
			break;
		case "@SkillToolTip5":
			skillIndex = 4;
			break;
		case "@SkillToolTip6":
			skillIndex = 5;
			break;
		case "@SkillToolTip7":
			skillIndex = 6;
			break;
		case "@SkillToolTip8":
			skillIndex = 7;
			break;
		case "@SkillToolTip9":
			skillIndex = 8;
			break;
		case "@SkillToolTip10":
			skillIndex = 9;
			break;
		}
		if (skillIndex == -1)
		{
			this.ToolTipText.text = LocaManager.TranslateText("@SkillToolTip0");
		}
		else
		{
			this.ShowSkillVariableToolTip(skillIndex);
		}
	}

	public void ShowSkillVariableToolTip(int index)
	{
		this.ToolTipObject.SetActive(true);
		string text = string.Empty;
		// Each case scales a saved skill level before substitution, e.g. SHOP_SKILL_2 at level 3
		// inserts 30; cases 5, 7 and 9 show plain text, and any index outside 0 to 9 leaves the
		// text empty.
		switch (index)
		{
		case 0:
			text = this.ShowValueToolTip(this.SkillVarToolTips[index], this.SkillVar, SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_1));
			break;
		case 1:
			text = this.ShowValueToolTip(this.SkillVarToolTips[index], this.SkillVar, 10 * SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_2));
			break;
		case 2:
			text = this.ShowValueToolTip(this.SkillVarToolTips[index], this.SkillVar, 10 * SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_3));
			break;
		case 3:
			text = this.ShowValueToolTip(this.SkillVarToolTips[index], this.SkillVar, 10 * SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_4));
			break;
		case 4:
			text = this.ShowValueToolTip(this.SkillVarToolTips[index], this.SkillVar, 10 * SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_5));
			break;
		case 5:
			text = LocaManager.TranslateText("@SkillToolTip6");
			break;
		case 6:
			text = this.ShowValueToolTip(this.SkillVarToolTips[index], this.SkillVar, 5 * SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_7));
			break;
		case 7:
			text = LocaManager.TranslateText("@SkillToolTip8");
			break;
		case 8:
			text = this.ShowValueToolTip(this.SkillVarToolTips[index], this.SkillVar, 5 * SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.SHOP_SKILL_9));
			break;
		case 9:
			text = LocaManager.TranslateText("@SkillToolTip10");
			break;
		}
		this.ToolTipText.text = text;
	}

	public void HideToolTip()
	{
		this.ToolTipObject.SetActive(false);
	}

	/// <summary>
	/// Splits the translated text on the marker and joins the first two pieces around val, e.g. "A
	/// $ B" with 30 gives "A 30 B"; the text must contain the marker, and pieces after a second
	/// marker are dropped.
	/// </summary>
	public string ShowValueToolTip(string text, char variable, int val)
	{
		string[] parts = LocaManager.TranslateText(text).Split(variable);
		return parts[0] + val + parts[1];
	}
}
/// <summary>
/// Slides panels in and out by 1080 units and counts numbers up in Text fields, using coroutines on
/// this component.
/// </summary>
public class UIAnimationManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Progress per second, so each slide takes about a third of a second.
	/// </summary>
	private const float AnimationSpeed = 3f;

	private float _enableProgress;

	private float _disableProgress;

	/// <summary>
	/// Static, so one running slide-in blocks EnableUIObject calls on every instance until it ends;
	/// the two flags are independent, so a slide-in and a slide-out can overlap.
	/// </summary>
	public static bool EnableAnimationRunning;

	public static bool DisableAnimationRunning;

	private void Start()
	{
		// Static fields outlive scene loads, so they are cleared here in case a coroutine was
		// stopped before clearing them.
		UIAnimationManager.EnableAnimationRunning = false;
		UIAnimationManager.DisableAnimationRunning = false;
	}

	public void EnableUIObject(UnityEngine.GameObject go)
	{
		if (!UIAnimationManager.EnableAnimationRunning)
		{
			base.StartCoroutine(this.EnableMoveDown(go));
		}
	}

	public void DisableUIObject(UnityEngine.GameObject go)
	{
		if (!UIAnimationManager.DisableAnimationRunning)
		{
			base.StartCoroutine(this.DisableMoveDown(go));
		}
	}

	public void CountNumberTextUp(UnityEngine.UI.Text targetText, int startNumber, int endNumber, float countTime, float delay)
	{
		base.StartCoroutine(this.StartCountNumberTextUp(targetText, startNumber, endNumber, countTime, delay));
	}

	private System.Collections.IEnumerator EnableZeroXScale(UnityEngine.GameObject target)
	{
		target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale = new UnityEngine.Vector3(0f, 1f, 1f);
		target.gameObject.SetActive(true);
		yield return new UnityEngine.WaitForSeconds(0.1f);
		target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale = new UnityEngine.Vector3(0f, 1f, 1f);
		while (target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale.x < 1f)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
			// Vector3.Lerp clamps t to 1, so each frame simply adds 0.1 to X, reaching 1 in about
			// ten frames.
			target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale = UnityEngine.Vector3.Lerp(target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale, target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale + new UnityEngine.Vector3(0.1f, 0f, 0f), 3f);
		}
		target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale = UnityEngine.Vector3.one;
	}

	private System.Collections.IEnumerator DisableZeroXScale(UnityEngine.GameObject target)
	{
		target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale = UnityEngine.Vector3.one;
		while (target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale.x > 0f)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
			target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale = UnityEngine.Vector3.Lerp(target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale, target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale - new UnityEngine.Vector3(0.1f, 0f, 0f), 3f);
		}
		target.gameObject.GetComponent<UnityEngine.RectTransform>().localScale = new UnityEngine.Vector3(0f, 1f, 1f);
		target.gameObject.SetActive(false);
	}

	private System.Collections.IEnumerator EnableMoveUp(UnityEngine.GameObject target)
	{
		UIAnimationManager.EnableAnimationRunning = true;
		this._enableProgress = 0f;
		// Starts 1080 units below and moves to the anchored origin.
		UnityEngine.Vector2 origin = new UnityEngine.Vector2(0f, -1080f);
		UnityEngine.Vector2 destination = new UnityEngine.Vector2(0f, 0f);
		target.GetComponent<UnityEngine.RectTransform>().anchoredPosition = new UnityEngine.Vector2(0f, -1080f);
		target.gameObject.SetActive(true);
		UnityEngine.RectTransform targetTrans = target.GetComponent<UnityEngine.RectTransform>();
		while (this._enableProgress < 1f)
		{
			this._enableProgress += UIAnimationManager.AnimationSpeed * UnityEngine.Time.deltaTime;
			targetTrans.anchoredPosition = UnityEngine.Vector2.Lerp(origin, destination, this._enableProgress);
			yield return null;
		}
		target.GetComponent<UnityEngine.RectTransform>().anchoredPosition = destination;
		UIAnimationManager.EnableAnimationRunning = false;
	}

	private System.Collections.IEnumerator DisableMoveDown(UnityEngine.GameObject target)
	{
		UIAnimationManager.DisableAnimationRunning = true;
		this._disableProgress = 0f;
		UnityEngine.Vector2 origin = new UnityEngine.Vector2(0f, 0f);
		UnityEngine.Vector2 destination = new UnityEngine.Vector2(0f, -1080f);
		target.GetComponent<UnityEngine.RectTransform>().anchoredPosition = origin;
		UnityEngine.RectTransform targetTrans = target.GetComponent<UnityEngine.RectTransform>();
		while (this._disableProgress < 1f)
		{
			this._disableProgress += UIAnimationManager.AnimationSpeed * UnityEngine.Time.deltaTime;
			targetTrans.anchoredPosition = UnityEngine.Vector2.Lerp(origin, destination, this._disableProgress);
			yield return null;
		}
		target.GetComponent<UnityEngine.RectTransform>().anchoredPosition = destination;
		// Hidden only after it has fully left the screen.
		target.gameObject.SetActive(false);
		UIAnimationManager.DisableAnimationRunning = false;
	}

	private System.Collections.IEnumerator EnableMoveDown(UnityEngine.GameObject target)
	{
		UIAnimationManager.EnableAnimationRunning = true;
		this._enableProgress = 0f;
		// Starts 1080 units above and moves down to the anchored origin.
		UnityEngine.Vector2 origin = new UnityEngine.Vector2(0f, 1080f);
		UnityEngine.Vector2 destination = new UnityEngine.Vector2(0f, 0f);
		target.GetComponent<UnityEngine.RectTransform>().anchoredPosition = origin;
		target.gameObject.SetActive(true);
		UnityEngine.RectTransform targetTrans = target.GetComponent<UnityEngine.RectTransform>();
		while (this._enableProgress < 1f)
		{
			this._enableProgress += UIAnimationManager.AnimationSpeed * UnityEngine.Time.deltaTime;
			targetTrans.anchoredPosition = UnityEngine.Vector2.Lerp(origin, destination, this._enableProgress);
			yield return null;
		}
		target.GetComponent<UnityEngine.RectTransform>().anchoredPosition = destination;
		UIAnimationManager.EnableAnimationRunning = false;
	}

	private System.Collections.IEnumerator StartCountNumberTextUp(UnityEngine.UI.Text targetText, int startNumber, int endNumber, float countTime, float delay)
	{
		targetText.text = string.Empty + startNumber;
		yield return new UnityEngine.WaitForSeconds(delay);
		// Example: 0 to 50 over 2 seconds waits 0.04 seconds per step; when the numbers are equal
		// the loop below never runs.
		float stepTime = countTime / global::System.Math.Abs(endNumber - startNumber);
		int current = startNumber;
		while (current != endNumber)
		{
			current++;
			// Any held key jumps straight to the final number.
			if (UnityEngine.Input.anyKey)
			{
				current = endNumber;
			}
			targetText.text = string.Empty + current;
			yield return new UnityEngine.WaitForSeconds(stepTime);
		}
		yield return null;
	}
}
/// <summary>
/// Pulses scale and swings Z rotation every frame, driven by Time.time.
/// </summary>
public class UIObjectAnimator : UnityEngine.MonoBehaviour
{
	public bool DoScalePingPong;

	public float ScaleFactor;

	public float ScaleSpeed;

	private float StartScale;

	public bool DoRotatePingPong;

	public float RotateAngle;

	public float RotateSpeed;

	private void Start()
	{
		// Only the X scale is read; the pulse applies one value to all three axes.
		this.StartScale = base.transform.localScale.x;
	}

	private void Update()
	{
		if (this.DoScalePingPong)
		{
			// Example: StartScale 1 and ScaleFactor 0.2 oscillate between 1 and 1.2, one cycle
			// every 2 / ScaleSpeed seconds.
			float scale = this.StartScale + UnityEngine.Mathf.PingPong(UnityEngine.Time.time * this.ScaleSpeed, 1f) * this.ScaleFactor;
			base.transform.localScale = new UnityEngine.Vector3(scale, scale, scale);
		}
		if (this.DoRotatePingPong)
		{
			// Example: RotateAngle 30 swings Z between -15 and 15 degrees.
			float z = -this.RotateAngle * 0.5f + UnityEngine.Mathf.PingPong(UnityEngine.Time.time * this.RotateSpeed, this.RotateAngle);
			base.transform.rotation = UnityEngine.Quaternion.Euler(0f, 0f, z);
		}
	}
}
