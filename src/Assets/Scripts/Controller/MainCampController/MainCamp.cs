/*
 * Drives the main camp background. On Awake it locks scrolling during the tutorial, shows the fox
 * and its label only until the user's specialDate, and shows dolly when card 4, 5 or 6 is owned.
 * UpdatePosition creates a parallax effect by moving layers 2 to 4 according to layer1's x
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainCamp : MonoBehaviour {
    private MainUIController mainUIController;
	public RectTransform layer1;
	public RectTransform layer2;
	public RectTransform layer3;
	public RectTransform layer4;
	public RectTransform fox;
	public RectTransform foxLabel;
	public RectTransform camp;
	public RectTransform map;
	public RectTransform dolly;
	public RectTransform castle;
	public ScrollRect scrollRect;


	void Awake () {
        mainUIController = UIController.getInstance() as MainUIController;
        if (UIController.getInstance().isTutorial)
        {
            setScrollEnable(false);
        }

		UserSyncData jsonData = DB.GetInstance().getUser();
		System.DateTime dateTime = Parser.JsonParse<System.DateTime>(jsonData.specialDate); 
		if (TimerController.getInstance().getCurrentTime() < dateTime)
		{
			fox.gameObject.SetActive(true);
			foxLabel.gameObject.SetActive(true);
		}
		else
		{
			fox.gameObject.SetActive(false);
			foxLabel.gameObject.SetActive(false);
		}


        bool hasCrymer = DB.GetInstance().hasCard(4);
        bool hasHonlet = DB.GetInstance().hasCard(5);
        bool hasDazzy = DB.GetInstance().hasCard(6);
		if(hasCrymer || hasHonlet || hasDazzy)
		{
			dolly.gameObject.SetActive(true);
		}
		else
		{
			dolly.gameObject.SetActive(false);
		}
	}

	public void UpdatePosition()
	{
		// per is 0 when layer1 sits at x -400 and grows by 1 for every 1000 units it moves left.
		// At -1400 the other layers go to -1100, -900 and -780, so each deeper layer moves less.
		float per = (-400 - layer1.localPosition.x)/1000;
		float posLayer2 = -400 - 700*per;
		float posLayer3 = -400 - 500*per;
		float posLayer4 = -400 - 380*per;
		layer2.localPosition = new Vector3(posLayer2,layer2.localPosition.y,layer2.localPosition.z);
		layer3.localPosition = new Vector3(posLayer3,layer3.localPosition.y,layer3.localPosition.z);
		layer4.localPosition = new Vector3(posLayer4,layer4.localPosition.y,layer4.localPosition.z);
	}

    public void setScrollEnable(bool enable)
    {
        scrollRect.enabled = enable;
    }
}
