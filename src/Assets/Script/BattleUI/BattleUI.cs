/*
 * Drives the battle HUD: it shows wave, move, chest, bean and coin counts, toggles the menu
 * button, hands turn banners to BattleTurn, and animates two flick bars by their x scale. Awake
 * reads the flick setting and, on screens narrower than 2:3, moves the top and bottom bars
 * outward. SetUp must run before SetEmenyTurn or SetPlayerTurn, because it fetches the BattleTurn
 * instance they use. SetUp also zeroes all five labels, collapses the flick bars and, in practice
 * mode, forces the bars to show.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Globalization;

public class BattleUI : MonoBehaviour {

	public tk2dTextMesh waveLabel;
	public tk2dTextMesh moveLabel;
	public tk2dTextMesh chestLabel;
	public tk2dTextMesh beanLabel;
	public tk2dTextMesh coinLabel;
	public Transform coinIcon;
	public Transform beanIcon;
	public Transform chestIcon;
	
	public Button menuButton;
    public Transform topBar;
    public Transform bottomBar;
	
	public GameObject flickGroup;
	public Animation flickBarJump;
	public Animation flickBarPush;
	public GameObject jumpSprite;
	public GameObject pushSprite;
	public GameObject flickText;
	
	
	BattleTurn battleTurn;

	/// <summary>
	/// Gates resetFlickDisplay and setFlickDisplay; while false, both do nothing and the bars keep
	/// their scale.
	/// </summary>
	bool flickDisplay ;

    void Awake()
    {
		flickDisplay = GlobalData.GetInstance().gameSetting.flickDisplay == 1 ;
		flickGroup.gameObject.SetActive(false);
		flickGroup.gameObject.SetActive(flickDisplay);

    	float screenRate = (float)Screen.width / Screen.height;
		if(screenRate < 320F/480F)
		{
			// Example: at 640x1136, the 2:3 content height is 640/320*480 = 960, leaving
			// (1136-960)/2 = 88 pixels per side, which times 1214/1136 gives about 94 units of
			// shift for each bar.
			float crop = (Screen.height - (float)Screen.width / 320F * 480F) / 2F * 1214F / Screen.height;	
			topBar.localPosition = new Vector3(topBar.localPosition.x, topBar.localPosition.y + crop, topBar.localPosition.z);
			bottomBar.localPosition = new Vector3(bottomBar.localPosition.x, bottomBar.localPosition.y - crop, bottomBar.localPosition.z);
		}

    }

    public void SetUp(int totalWave)
	{
		this.battleTurn = BattleTurn.getInstance();
		SetMoveLabel(0);
		SetWaveLabel(0, totalWave);
		SetChestLabel(0);
		SetBeanLabel(0);
		SetCoinLabel(0);
		resetFlickDisplay();

		// Practice mode turns the bars on even when the saved setting is off.
		if(BattleUIController.getInstance().GetComponent<PracticeModeSceneController>() != null)
		{
			flickGroup.gameObject.SetActive(false);
			flickGroup.gameObject.SetActive(true);
			flickDisplay = true;
		}
	}
	
	public void SetEmenyTurn(bool active)
	{
		
		if(active)
		{
			battleTurn.showMonsterTurn();
		}else
		{
			battleTurn.hideMonsterTurn();
		}
	}
	
	public void SetPlayerTurn(bool active)
	{
		if(active)
		{
			battleTurn.showPlayerTurn();
		}else
		{
			battleTurn.hidePlayerTurn();
		}
	}
	
	/// <summary>
	/// Loops forever: fades text and its parent's Image in to alpha 0.7 over 0.25s, holds for 0.5s,
	/// fades out, and repeats. The caller must stop the coroutine, and the text's parent needs an
	/// Image.
	/// </summary>
	public IEnumerator TurnTextAnim(Image text)
	{
		float animTime = 0.25F;
		float waitTime = 0.5F;
		Image bg = text.transform.parent.GetComponent<Image>();
		float toA = 0.7F;
		while(true)
		{
			float timer = 0F;
			while(timer < animTime)
			{
				text.color = new Color(1F, 1F, 1F, timer/animTime * toA);
				bg.color = new Color(1F, 1F, 1F, timer/animTime * toA);
				yield return 0;
				timer += Time.deltaTime;
			}
			
			// The frame loop can end just short of animTime, so the full alpha is set exactly
			// here.
			text.color = new Color(1F, 1F, 1F, 1F * toA);
			bg.color = new Color(1F, 1F, 1F, 1F * toA);
			yield return new WaitForSeconds(waitTime);
			
			timer = 0F;
			while(timer < animTime)
			{
				text.color = new Color(1F, 1F, 1F, (1F - timer/animTime) * toA);
				bg.color = new Color(1F, 1F, 1F, (1F - timer/animTime) * toA);
				yield return 0;
				timer += Time.deltaTime;
			}
			
			text.color = new Color(1F, 1F, 1F, 0F);
			bg.color = new Color(1F, 1F, 1F, 0F);
		}
	}
	
	public void SetWaveLabel(int wave, int totalWave)
	{
		if(waveLabel != null)
		{
			waveLabel.text = wave + "/" + totalWave;
		}
	}
	
	public void SetMoveLabel(int move)
	{
		if(moveLabel != null)
		{
			moveLabel.text = move + "";
		}
	}
	
	public void SetChestLabel(int value)
	{
		if(chestLabel != null)
		{
			chestLabel.text = "" + value;
		}
	}
	
	public void SetBeanLabel(int value)
	{
		if (beanLabel != null)
		{
			beanLabel.text = "" + value;
		}
	}
	
	public void SetCoinLabel(int value)
	{
		if(coinLabel != null)
		{
			// Values under 1000, negatives included, print plainly; larger ones are grouped with
			// "#,#" in the invariant culture, so 12345 becomes "12,345".
			if(value < 1000)
			{
				coinLabel.text = value + "";
			}else
			{
				coinLabel.text = value.ToString("#,#", CultureInfo.InvariantCulture);
			}
		}
	}
	
	public void setMenuButtonEnable( bool enable  ){
		menuButton.interactable = enable;
	}

	/// <summary>
	/// Shrinks both bars to zero width over 0.3s.
	/// </summary>
	public void resetFlickDisplay()
	{
		if(flickDisplay)
		{
			float animTime = 0.3F;
			float fromScaleX = flickBarJump.transform.localScale.x;
			float toScaleX = 0F;
			flickAnim(fromScaleX, toScaleX, animTime);
		}
	}
	
	public void setFlickDisplay(float value)
	{
		if(flickDisplay)
		{
			float animTime = 0.3F;
			// Both bars start from the jump bar's current width, so they stay in step.
			float fromScaleX = flickBarJump.transform.localScale.x;
			float toScaleX = value;
			flickAnim(fromScaleX, toScaleX, animTime);
		}
	}
	
	/// <summary>
	/// Builds a new legacy clip on each call that tweens x from fromScaleX to toScaleX and holds y
	/// and z at 1. The same clip is then played on both bars.
	/// </summary>
	void flickAnim(float fromScaleX, float toScaleX, float animTime)
	{
		// Stopping first lets the new tween replace any tween still running.
		if(flickBarJump.isPlaying) flickBarJump.Stop();
		if(flickBarPush.isPlaying) flickBarPush.Stop();
		
		AnimationCurve curveScaleX = new AnimationCurve();
		curveScaleX.AddKey(0F, fromScaleX); curveScaleX.AddKey(animTime, toScaleX);
		AnimationCurve curveScaleYZ = new AnimationCurve();
		curveScaleYZ.AddKey(0F, 1F); curveScaleYZ.AddKey(animTime, 1F);
		
		AnimationClip flickClip = new AnimationClip();
		flickClip.legacy = true;
		flickClip.SetCurve("", typeof(Transform), "localScale.x", curveScaleX);
		flickClip.SetCurve("", typeof(Transform), "localScale.y", curveScaleYZ);
		flickClip.SetCurve("", typeof(Transform), "localScale.z", curveScaleYZ);
		
		flickBarJump.AddClip(flickClip, "anim");
		flickBarPush.AddClip(flickClip, "anim");

		flickBarJump.Play("anim");
		flickBarPush.Play("anim");
	}
}
