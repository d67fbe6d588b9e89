/*
 * Picks a random challenge, tracks progress toward its target, and mirrors that progress in the
 * HUD and the result menu. A new challenge is drawn only after the previous one has succeeded, and
 * Awake seeds success as true so the first call always draws one. UpdateChallenge adds progress
 * and, on reaching the target, plays sounds, shows a notification and starts slow motion through
 * LevelManager.
 */
using UnityEngine;

[System.Serializable]
public class ChallengeManager : MonoBehaviour
{
	
	private LevelManager levelManager;
	private GuiManager guiManager;

	public bool isSuccess;
	
	public int curChaType;
	
	private float collected;
	private float total;

	public virtual void Awake()
	{
		levelManager = gameObject.GetComponent(typeof( LevelManager)) as LevelManager;
		guiManager = gameObject.GetComponent(typeof( GuiManager)) as GuiManager;

		isSuccess = true;
	}
	
	public virtual void CheckAndGetNewChallenge()
	{
		if (isSuccess)
		{
			isSuccess = false;

			collected = 0;
			// Integer Random.Range excludes the upper bound, so the type is 0 to 8: types 0 to 6
			// need one item, type 7 needs three and type 8 needs 500.
			curChaType = Random.Range(0,7+2);
			switch (curChaType)
			{
			case 0:
				total = 1;
				break;
			case 1:
				total = 1;
				break;
			case 2:
				total = 1;
				break;
			case 3:
				total = 1;
				break;
			case 4:
				total = 1;
				break;
			case 5:
				total = 1;
				break;
			case 6:
				total = 1;
				break;
			case 7: //3 wins in a row
				total = 3;
				break;
			case 8: //travel 500 meters
				total  = 500;
				break;
			default:
				print("Something is wrong");
				break;
			}
			
			// Types 7 and 8 map to icons 0 and 1 of the challenge set, and lower types use the
			// matching power-up icon.
			if (curChaType >= 7)
			{
				guiManager.Challenge.hud_Icon.spriteName = "ChallengeIcon_"+(curChaType - 7);
				guiManager.ResultMenu.menu_ChallengeIcon.spriteName = "ChallengeIcon_"+(curChaType - 7);
			}
			else 
			{
				guiManager.Challenge.hud_Icon.spriteName = "PUsIcon_"+(curChaType);
				guiManager.ResultMenu.menu_ChallengeIcon.spriteName = "PUsIcon_"+(curChaType);
			}
			
			guiManager.Challenge.hud_Icon.MakePixelPerfect();
			guiManager.ResultMenu.menu_ChallengeIcon.MakePixelPerfect();
			guiManager.Challenge.hud_DesLabel.text = "0 / "+total;
			
			guiManager.Challenge.hud_FilledSprite.fillAmount = 0;
			
			guiManager.Challenge.hud_SuccessIcon.SetActive(false);
		}
	}

	
	public virtual void UpdateResultCollectedLabel()
	{
		guiManager.ResultMenu.menu_ChallengeDesLabel.text = collected+"/"+total;
	}
	
	public virtual void UpdateChallenge( int num)
	{
		collected += num;
		
		if (collected >= total)
		{
			isSuccess = true;
			guiManager.Challenge.trigger_ChallengeSuccess.SendMessage("OnClick");
			
			// Clamping keeps the label and fill from going past the target, e.g. 502 of 500 shows
			// as 500/500.
			collected = total;
			
			AudioManager.Instance.Play("ThumbsUp");
			AudioManager.Instance.Play("Cheers");


			//show notification
			guiManager.HUD.notificationDesLabelKey.key = "Notification_ChallengeSuccessed";
			// Turning the object off and then on makes it run its enable behaviour again, even if
			// it was already showing.
			guiManager.HUD.notificationObj.SetActive(false);
			guiManager.HUD.notificationObj.SetActive(true);
			
			
			levelManager.StartSlowMotion();
		}
		
		guiManager.Challenge.hud_DesLabel.text = collected+"/"+total;
		
		// Fill runs from 0 to 1, e.g. 2 of 3 wins gives about 0.67.
		guiManager.Challenge.hud_FilledSprite.fillAmount = (float)collected / total;
		
	}
	
	public virtual void Main( ){}
}
