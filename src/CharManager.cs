/*
 * Runs the character menu, where the player browses characters, buys and upgrades them with hard
 * currency, and tints them with RGB sliders. Each browse rebuilds the shown player from Database
 * data by spawning the model at the level spawn point, then refreshes the buy or upgrade buttons.
 * Ownership and level live in Database.Instance.playerInfoArr, where 0 means not owned and 5 is
 * the cap, and changes are written to PlayerPrefs as they happen. Colour edits change the material
 * live and are stored only when SaveColor runs.
 */
using UnityEngine;

[System.Serializable]
public class CharManager : MonoBehaviour
{
	public LevelManager levelManager;
	public GuiManager guiManager;
	
	public FinishLine finishLine;

	public GameObject[] charModelArr;
	public Material[] charMaterialArr;
		
	private int charLength;
	private int charIndex;
	private int charLevel;
	
	
	public GameObject shareButtonOn;
	public GameObject shareButtonOff;
	
	public int[] charPriceArr;
	public GameObject buyButton;
	public GameObject buyButton_TrueGroup;
	public UILabel buyButton_TrueGroup_PriceLabel;
	public GameObject buyButton_FalseGroup;
	public UILabel buyButton_FalseGroup_PriceLabel;
	public GameObject purchasedGroup;
	
	public float[] upgradePrice;
	public UISprite  curLevelIcon;
	public GameObject upgradeButton;
	public GameObject upgradeButton_TrueGroup;
	public UILabel upgradeButton_TrueGroup_PriceLabel;
	public GameObject upgradeButton_FalseGroup;
	public UILabel upgradeButton_FalseGroup_PriceLabel;
	public GameObject maxLevelObject;
	
	public UISprite bearIcon;
	public UILabel charIndexLabel;
	
	private int curFullRushTime;
	public UILabel charRushNumLabel;
	
	public UILocalize charDesLabelLocalize;
	
	public UISprite charColorSprite;
	
	public UISlider slider_R;
	public UISlider slider_G;
	public UISlider slider_B;
	
	public ParticleSystem purchaseEFX;


	private bool isNotifiationOn;
	
	
	private int tempCharLevel;
	
	public virtual void Awake()
	{
		// Slot 0 of the model array is never shown, so characters run from 1 to charLength; six
		// models give a charLength of 5.
		charLength = charModelArr.Length - 1;
		charIndex = Database.Instance.playerIndex;
		
		UpdateChar();
		CheckPurchaseButton();
		
		CheckNotificationIcon();
	}
	
	public virtual void PreviousChar( )
	{
		// Wraps around, e.g. going back from 1 lands on the last character.
		if (charIndex <= 1)
			charIndex = charLength;
		else 
			charIndex--;
		
		ChangeChar();
	}
	
	public virtual void NextChar( )
	{
		if (charIndex >= charLength)
			charIndex = 1;
		else 
			charIndex++;
		
		ChangeChar();
	}
	
	public virtual void ChangeChar()
	{
		UpdateChar();
		PlayerCtrl.Instance.Reset();
		CheckPurchaseButton();
		levelManager.TurnCharView();
	}
	
	public virtual void UpdateChar( )
	{
		// Level 0 means not yet bought, and higher values are the upgrade level.
		charLevel = Database.Instance.playerInfoArr[charIndex];
		
		if (PlayerCtrl.Instance)
			Destroy(PlayerCtrl.Instance.gameObject);
		
		Instantiate(charModelArr[charIndex],levelManager.spawnPointTrans.position,levelManager.spawnPointTrans.rotation);
		
		// Called after the spawn so the finish line picks up the new player.
		finishLine.GetPlayerTrans();
	
		charIndexLabel.text = charIndex+"/"+charLength;
		
		
		charDesLabelLocalize.key = "CharAbility_"+charIndex;
		charDesLabelLocalize.OnLocalize();
		
		bearIcon.spriteName = "CharMenu_Char_"+charIndex;
		bearIcon.MakePixelPerfect();
		
		slider_R.value = Database.Instance.curPlayerColor[charIndex].x;
		slider_G.value = Database.Instance.curPlayerColor[charIndex].y;
		slider_B.value = Database.Instance.curPlayerColor[charIndex].z;
		
		charMaterialArr[charIndex].color = new Color(Database.Instance.curPlayerColor[charIndex].x ,Database.Instance.curPlayerColor[charIndex].y,Database.Instance.curPlayerColor[charIndex].z);;
	
		
		// Color is a struct, so each channel is copied out, changed and written back; the preview
		// sprite shows the material colour at half strength, e.g. 0.8 becomes 0.4.
		Color spriteColor = charColorSprite.color;
		spriteColor.r = charMaterialArr[charIndex].color.r * 0.5f;
		charColorSprite.color = spriteColor;
		spriteColor = charColorSprite.color;
		spriteColor.g = charMaterialArr[charIndex].color.g * 0.5f;
		charColorSprite.color = spriteColor;
		spriteColor = charColorSprite.color;
		spriteColor.b = charMaterialArr[charIndex].color.b * 0.5f;
		charColorSprite.color = spriteColor;
		
		curFullRushTime = 10;
		// Rush time is 10 plus 5 for each level above 1, e.g. level 3 gives 20, while levels 0 and
		// 1 both give 10.
		for (var i = 1 ; i < charLevel ; i++)
			curFullRushTime += 5;
		charRushNumLabel.text = curFullRushTime+"";
		
		PlayerCtrl.Instance.GetFullRushTimer(curFullRushTime);
	
	}
	
	public virtual void CheckPurchaseButton( )
	{
		// An unowned character shows the buy button with share disabled, and the price group is
		// chosen by whether hard currency covers the price.
		if (charLevel == 0){
			shareButtonOn.SetActive(false);
			shareButtonOff.SetActive(true);
			
			purchasedGroup.SetActive(false);
			buyButton.SetActive(true);
			
			buyButton_TrueGroup_PriceLabel.text = charPriceArr[charIndex]+"";
			buyButton_FalseGroup_PriceLabel.text = charPriceArr[charIndex]+"";
			
			if (levelManager.CheckHardCurrency(charPriceArr[charIndex])){
				buyButton_TrueGroup.SetActive(true);
				buyButton_FalseGroup.SetActive(false);
			}else{
				buyButton_TrueGroup.SetActive(false);
				buyButton_FalseGroup.SetActive(true);
			}
		}else{
			
			shareButtonOn.SetActive(true);
			shareButtonOff.SetActive(false);
			
			buyButton.SetActive(false);
			
			purchasedGroup.SetActive(true);
			
			curLevelIcon.spriteName = "CharLevel_"+charLevel;
			
			// Level 5 is the cap, so only the max-level marker shows.
			if (charLevel >= 5){
				
				maxLevelObject.SetActive(true);
				upgradeButton.SetActive(false);
			}else{
				maxLevelObject.SetActive(false);
				upgradeButton.SetActive(true);
				
				// upgradePrice is indexed by the level being reached, e.g. level 2 shows
				// upgradePrice[3], so the array needs entries up to index 5.
				upgradeButton_TrueGroup_PriceLabel.text = upgradePrice[charLevel+1]+"";
				upgradeButton_FalseGroup_PriceLabel.text = upgradePrice[charLevel+1]+"";
				
				if (levelManager.CheckHardCurrency((int)upgradePrice[charLevel+1])){
					upgradeButton_TrueGroup.SetActive(true);
					upgradeButton_FalseGroup.SetActive(false);
				}else{					
					upgradeButton_TrueGroup.SetActive(false);
					upgradeButton_FalseGroup.SetActive(true);
				}
			}
		}
		
	}
	
	
	public virtual void CheckNotificationIcon()
	{
		isNotifiationOn = false;
		// Lights the main-menu new icon if any character can be bought or upgraded with the
		// current hard currency; characters at level 5 are skipped.
		for (var i = 1 ; i <= charLength ; i++){
			tempCharLevel = Database.Instance.playerInfoArr[i];
			if (tempCharLevel == 0){
				if (levelManager.CheckHardCurrency(charPriceArr[i]))
					isNotifiationOn = true;
			}else if (tempCharLevel < 5){
				if (levelManager.CheckHardCurrency((int)upgradePrice[tempCharLevel+1]))
					isNotifiationOn = true;
			}
		}
		guiManager.MainMenu.newIcon_CharButton.SetActive(isNotifiationOn);
	}
	
	public virtual void CheckNotification()
	{
		CheckPurchaseButton();
		CheckNotificationIcon();
	}
	
	public virtual void PurchaseChar()
	{
		// Does nothing when the price can't be paid.
		if (!levelManager.CheckHardCurrency(charPriceArr[charIndex]))
			return;
		
		
		charLevel = 1;
		
		Database.Instance.playerInfoArr[charIndex] = 1;
		// The same key pattern holds each character's level, so buying stores level 1 and upgrades
		// overwrite it.
		PlayerPrefs.SetInt("PlayerInfoArr"+charIndex, 1);
		
		// A new purchase also becomes the selected character.
		SaveData();
		
		levelManager.UpdateHardCurrency(-charPriceArr[charIndex],true);
		
		purchaseEFX.Emit(60);
		AudioManager.Instance.Play("Cheers");
	
	}
	
	public virtual void UpgradeChar()
	{
		if (charLevel >= 5)
			return;
		// Checks the price of the next level; after the increment below the same entry is charged,
		// e.g. from level 2 both the check and the charge use upgradePrice[3].
		if (!levelManager.CheckHardCurrency((int)upgradePrice[charLevel+1]))
			return;
		
		charLevel ++;
		Database.Instance.playerInfoArr[charIndex] = Database.Instance.playerInfoArr[charIndex]+1;
		PlayerPrefs.SetInt("PlayerInfoArr"+charIndex, charLevel);
		
		levelManager.UpdateHardCurrency((int)-upgradePrice[charLevel],true);
		
		purchaseEFX.Emit(60);
		AudioManager.Instance.Play("Cheers");
		
		// Adds 5 to match the per-level step used when the character was built.
		curFullRushTime += 5;
		charRushNumLabel.text = curFullRushTime+"";
		
		PlayerCtrl.Instance.GetFullRushTimer(curFullRushTime);

	}
	
	public virtual void CheckCharInfo()
	{
		// Leaving the menu on an unowned character falls back to the saved selection and rebuilds
		// it, while an owned one becomes the saved selection.
		if (charLevel == 0){
			
			charIndex = Database.Instance.playerIndex;
			
			UpdateChar();
			PlayerCtrl.Instance.Reset();
			CheckPurchaseButton();
		}else
			SaveData();
	}
	
	
	
	public virtual void SaveData()
	{
		Database.Instance.playerIndex = charIndex;
		PlayerPrefs.SetInt("PlayerIndex", charIndex);
	}
	
	//---------------------color section
	
	public virtual void OnSliderChange_R()
	{
		// Each slider edits the shared material directly and updates the preview sprite at half
		// strength; nothing is stored until SaveColor runs.
		Color spriteColor = charColorSprite.color;
		spriteColor.r = slider_R.value * 0.5f;
		charColorSprite.color = spriteColor;
		Color matColor = charMaterialArr[charIndex].color;
		matColor.r = slider_R.value;
		charMaterialArr[charIndex].color = matColor;
	}
	
	public virtual void OnSliderChange_G()
	{
		Color spriteColor = charColorSprite.color;
		spriteColor.g = slider_G.value * 0.5f;
		charColorSprite.color = spriteColor;
		Color matColor = charMaterialArr[charIndex].color;
		matColor.g = slider_G.value;
		charMaterialArr[charIndex].color = matColor;
	}
	
	public virtual void OnSliderChange_B()
	{
		Color spriteColor = charColorSprite.color;
		spriteColor.b = slider_B.value * 0.5f;
		charColorSprite.color = spriteColor;
		Color matColor = charMaterialArr[charIndex].color;
		matColor.b = slider_B.value;
		charMaterialArr[charIndex].color = matColor;
	}
	
	public virtual void ResetToDefaultColor()
	{
		// Restores the default colour, stores it in Database and PlayerPrefs, and moves the
		// sliders to match.
		Database.Instance.curPlayerColor[charIndex].x = Database.Instance.dftPlayerColor[charIndex].x;
		Database.Instance.curPlayerColor[charIndex].y = Database.Instance.dftPlayerColor[charIndex].y;
		Database.Instance.curPlayerColor[charIndex].z = Database.Instance.dftPlayerColor[charIndex].z;
		
		PlayerPrefs.SetFloat("CurPlayerColor_"+charIndex+"_X" ,Database.Instance.curPlayerColor[charIndex].x );
		PlayerPrefs.SetFloat("CurPlayerColor_"+charIndex+"_Y" ,Database.Instance.curPlayerColor[charIndex].y );
		PlayerPrefs.SetFloat("CurPlayerColor_"+charIndex+"_Z" ,Database.Instance.curPlayerColor[charIndex].z );
		
		slider_R.value = Database.Instance.curPlayerColor[charIndex].x;
		slider_G.value = Database.Instance.curPlayerColor[charIndex].y;
		slider_B.value = Database.Instance.curPlayerColor[charIndex].z;
		
	}
	
	public virtual void SaveColor()
	{
		// Copies the material's current RGB into Database and into PlayerPrefs under per-character
		// keys.
		Database.Instance.curPlayerColor[charIndex].x = charMaterialArr[charIndex].color.r;
		PlayerPrefs.SetFloat("CurPlayerColor_"+charIndex+"_X" ,charMaterialArr[charIndex].color.r );
		Database.Instance.curPlayerColor[charIndex].y = charMaterialArr[charIndex].color.g;
		PlayerPrefs.SetFloat("CurPlayerColor_"+charIndex+"_Y" ,charMaterialArr[charIndex].color.g );
		Database.Instance.curPlayerColor[charIndex].z = charMaterialArr[charIndex].color.b;
		PlayerPrefs.SetFloat("CurPlayerColor_"+charIndex+"_Z" ,charMaterialArr[charIndex].color.b );
	}
	
	public virtual void Share()
	{
		// Sharing is allowed only for owned characters.
		if (charLevel == 0)
			return;
		
		levelManager.Share_Char();
	}
	
	public virtual void Main( ){}
}
