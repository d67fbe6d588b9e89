/*
 * Moves the camera rig posTrans toward one of four anchor transforms found under the character's
 * CamPos child, blends position and rotation, and can add shake. GetNewCharTrans must run before
 * Update or UpdateCamePos, because both read the anchors it finds. UpdateCamePos places the
 * anchors for landscape or portrait. The Turn methods choose curPosTrans and start or end a blend
 * that Update advances each frame. The menu stand-by offsets are the same in both orientations;
 * the idle stand-by, in-game and power-up offsets differ.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour 
{
	public LayoutManager layoutManager;
	
	public Transform posTrans;
	/// <summary>
	/// The anchor the rig currently follows.
	/// </summary>
	[HideInInspector]
	public Transform curPosTrans;
		
	/// <summary>
	/// Records which stand-by offset applies, so UpdateCamePos can restore it after the orientation
	/// changes.
	/// </summary>
	private StandByStatus standbyStatus = StandByStatus.Idle;

	private Transform camPos_StandBy;
	private Transform camPos_InGame;
	private Transform camPos_PUs;
	private Transform camPos_Finished;
	
	//stand by pos
	Vector3 standByPos_Idle;
	Vector3 standByPos_CharMenu = new Vector3(3f, 0.8f, -0.3f);
	Vector3 standByPos_CartMenu = new Vector3(4f, 0.6f, -0.4f);
	Vector3 standByPos_SubMenu = new Vector3(5.5f, 1.6f, -0.5f);
	
	//game pos
	Vector3 landscape_StandByPos_Idle = new Vector3(4.2f, 1.2f, -0.4f);
	Vector3 landscape_InGamePos = new Vector3(0, 3.2f, -3.8f);
	Vector3 landscape_PUsPos = new Vector3(0, 3.8f, -4);
	Vector3 landscape_FinishedPos = new Vector3(0, 1.3f, -2.5f);
	
	Vector3 portait_StandByPos_Idle = new Vector3(4, 1.5f, -0.4f);
	Vector3 portait_InGamePos = new Vector3(0, 3.5f, -3.2f);
	Vector3 portait_PUsPos = new Vector3(0, 4f, -3.5f);
	Vector3 portait_FinishedPos = new Vector3(0, 1.3f, -2.5f);
	
	
	//turning
	bool isTurning = false;
	/// <summary>
	/// Lerp factor for a blend. It is 10 before any blend starts, and each Turn method that blends
	/// resets it to 0.
	/// </summary>
	float turningT = 10;
	float turnTimeScale = 0.5f;
	bool isLerpPosZ = false;
	
	//shake
	bool isShake = false;
	int shakingType;
	float shakingTime = 10;
	
	Vector3 newPos;
	
	/// <summary>
	/// Scales the target x. At 0.8 during play, it pulls the camera 20% toward world x = 0; for
	/// example, an anchor at x = 2 gives x = 1.6.
	/// </summary>
	float posFix = 1;
	bool isGamePaused = false;
	
	public void GetNewCharTrans(Transform newTrans)
	{
		camPos_StandBy = newTrans.FindChild("CamPos/StandBy");
		camPos_InGame = newTrans.FindChild("CamPos/InGame");
		camPos_PUs = newTrans.FindChild("CamPos/PUsView");
		camPos_Finished = newTrans.FindChild("CamPos/Finished");
		
		curPosTrans = camPos_StandBy;
	}
	
	public void UpdateCamePos()
	{
		if (layoutManager.GetScreenOrientation())//landscape
		{
			camPos_InGame.localPosition = landscape_InGamePos;
			camPos_PUs.localPosition = landscape_PUsPos;
			camPos_Finished.localPosition = landscape_FinishedPos;
			
			standByPos_Idle = landscape_StandByPos_Idle;
			
			if (standbyStatus == StandByStatus.CharMenu)
				camPos_StandBy.localPosition = standByPos_CharMenu;
			else if (standbyStatus == StandByStatus.CartMenu)
				camPos_StandBy.localPosition = standByPos_CartMenu;
			else if (standbyStatus == StandByStatus.SubMenu)
				camPos_StandBy.localPosition = standByPos_SubMenu;
			else
				camPos_StandBy.localPosition = standByPos_Idle;
		}
		else
		{
			camPos_InGame.localPosition = portait_InGamePos;
			camPos_PUs.localPosition = portait_PUsPos;
			camPos_Finished.localPosition = portait_FinishedPos;
			
			standByPos_Idle = portait_StandByPos_Idle;
			
			if (standbyStatus == StandByStatus.CharMenu)
				camPos_StandBy.localPosition = standByPos_CharMenu;
			else if (standbyStatus == StandByStatus.CartMenu)
				camPos_StandBy.localPosition = standByPos_CartMenu;
			else if (standbyStatus == StandByStatus.SubMenu)
				camPos_StandBy.localPosition = standByPos_SubMenu;
			else
				camPos_StandBy.localPosition = standByPos_Idle;
		}
	}
	
	public void Update()
	{
		if (isTurning)
		{
			// The factor grows by turnTimeScale per second: 0.5 finishes in 2 s, and the 0.2 of
			// SpeedUpEFX in 5 s. Lerping from the rig's current position with a rising factor
			// eases in and lands exactly on the target at 1.
			turningT += Time.deltaTime * turnTimeScale;
			
			if (turningT >= 1)
			{
				turningT = 1;
				isTurning = false;
			}
			
			newPos = curPosTrans.position;
			newPos.x = newPos.x * posFix; 
			
			newPos = Vector3.Lerp(posTrans.position, newPos, turningT);
			posTrans.rotation = Quaternion.Lerp(posTrans.rotation, curPosTrans.rotation, turningT);
		}
		else
		{
			// Outside a blend, x and y chase the anchor by a fixed share each frame, 20% and 30%.
			// Rotation keeps whatever the last blend or TurnStaybyView set.
			newPos.x = curPosTrans.position.x * posFix;
			
			newPos.x = Mathf.Lerp(posTrans.position.x, newPos.x, 0.2f); 
			newPos.y = Mathf.Lerp(posTrans.position.y, curPosTrans.position.y, 0.3f); 
			
			// Z lerps only after the character or cart menu set isLerpPosZ; otherwise it snaps to
			// the anchor.
			if (isLerpPosZ)
				newPos.z = Mathf.Lerp(posTrans.position.z, curPosTrans.position.z, 0.2f);
			else
				newPos.z = curPosTrans.position.z;
		}
		
		if (isShake && !isGamePaused)
		{
			// Both the countdown and the offsets stop while pauseShake(true) is in effect. The
			// frame on which time drops to zero still shakes.
			shakingTime -= Time.deltaTime;
			
			if (shakingTime <= 0)
			{
				isShake = false;
			}
			
			// Type 0 jitters x and y by up to 0.3, type 1 jitters only x, and type 2 jitters y by
			// up to 0.5. Any other type adds nothing but still counts down.
			switch(shakingType)
			{
				case 0 : newPos.x += Random.Range(-0.3f, 0.3f);
						 newPos.y += Random.Range(-0.3f, 0.3f);
					break;
				
				case 1 : newPos.x += Random.Range(-0.3f, 0.3f);
					break;
				
				case 2 : newPos.y += Random.Range(-0.5f, 0.5f);
					break;
				
				default : break;
			}
		}
		
		posTrans.position = newPos;
	}
	
	
	
	
	
	
	public void TurnStaybyView()
	{
		standbyStatus = StandByStatus.Idle;
		
		// Ends any blend and snaps the rotation; position then eases in through the non-blend
		// branch.
		isTurning = false;
		curPosTrans = camPos_StandBy;
		posTrans.rotation = camPos_StandBy.rotation;
		
		posFix = 1;
		isShake = false;
		
		isGamePaused = false;
	}
	
	public void TurnPropertyView()
	{
		standbyStatus = StandByStatus.CartMenu;
		isLerpPosZ = true;
		camPos_StandBy.localPosition = standByPos_CartMenu;		
	}
	
	public void TurnCharView()
	{
		standbyStatus = StandByStatus.CharMenu;			
		isLerpPosZ = true;
		camPos_StandBy.localPosition = standByPos_CharMenu;		
	}
	
	public void TurnSubMenuView()
	{
		// Unlike the character and cart views, this leaves isLerpPosZ unchanged.
		standbyStatus = StandByStatus.SubMenu;
		camPos_StandBy.localPosition = standByPos_SubMenu;		
	}
	
	public void ResumeStandByView()
	{
		standbyStatus = StandByStatus.Idle;
		
		camPos_StandBy.localPosition = standByPos_Idle;		
	}
	
	public void SpeedUpEFX()
	{
		// Restarts a blend toward the current anchor at the slower 0.2 rate, without changing
		// curPosTrans.
		turningT = 0;
		turnTimeScale = 0.2f;
		isTurning = true;
		posFix = 0.8f;
	}
	
	public void TurnGameView()
	{	
		isLerpPosZ = false;
		curPosTrans = camPos_InGame;
		turningT = 0;
		turnTimeScale = 0.5f;
		isTurning = true;
		posFix = 0.8f;
	}
	
	public void TurnPUsView()
	{
		curPosTrans = camPos_PUs;
		turningT = 0;
		turnTimeScale = 0.5f;		
		isTurning = true;
		posFix = 0.8f;	
	}
	
	public void TurnLevelResultView()
	{
		curPosTrans = camPos_Finished;
		turningT = 0;
		turnTimeScale = 0.5f;		
		isTurning = true;
		posFix = 1;
	}
	
	public void TurnFeverPos()
	{
		// Snaps straight onto the anchor, ignoring posFix and any blend in progress.
		posTrans.position = curPosTrans.position;
	}
	
	
	public void Shake(int shakeType, float shakeTime)
	{
		isShake = true;
		shakingType = shakeType;
		shakingTime = shakeTime;
	}
	
	public void pauseShake(bool isPause)
	{
		isGamePaused = isPause;
	}
}
