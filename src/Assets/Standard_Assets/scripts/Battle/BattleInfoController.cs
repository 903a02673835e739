/*
 * Shows hero info cards on a ring around the Y axis, turned into view by rotating a shared layer.
 * setup builds the cards and records each card's dataList position. show maps a team id to its
 * card and refreshes it, then either snaps to it and plays the show animation or, if already
 * showing, rotates there in rotateAnim. Only the front card and the next one stay active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleInfoController : MonoBehaviour
{
    private const float ANIM_TIME = 0.2f;
    /// <summary>
    /// Degrees between cards; the layer turns to minus n times this to face card n, e.g. -144 for
    /// card 2.
    /// </summary>
    private const float ANGLE = 72f;

    public List<BattleHeroInfo> battleHeroInfoList;
    public Animation animation;
    public Transform rotateLayer;

    /// <summary>
    /// Card n's position in setup's dataList; entries that are null or have no positive card id are
    /// skipped.
    /// </summary>
    private List<int> infoIndexList;
    private int showingTeamId;
    private bool isShow;

    public void setup(List<BattleHeroServerData> dataList)
    {
        showingTeamId = -1;
        infoIndexList = new List<int>();
        int index = 0;
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i] != null && dataList[i].cardID > 0)
            {
                // Clone the first card when heroes outnumber cards, so only the rotation set below
                // differs.
                if (battleHeroInfoList.Count <= index)
                {
                    BattleHeroInfo battleHeroInfo = Instantiate(battleHeroInfoList[0]);
                    battleHeroInfo.transform.SetParent(battleHeroInfoList[0].transform.parent);
                    battleHeroInfo.transform.localScale = battleHeroInfoList[0].transform.localScale;
                    battleHeroInfo.transform.localPosition = battleHeroInfoList[0].transform.localPosition;
                    battleHeroInfoList.Add(battleHeroInfo);
                }

                battleHeroInfoList[index].transform.localRotation =
                    Quaternion.Euler(new Vector3(0, ANGLE * index, 0));
                battleHeroInfoList[index].setup(dataList[i]);
                battleHeroInfoList[index].gameObject.SetActive(false);
                infoIndexList.Add(i);
                index++;
            }
        }
    }

    private int getInfoIndexByTeamId(int teamId)
    {
        return infoIndexList.IndexOf(teamId);
    }

    public void show(Heros hero, bool isShowing = false)
    {
        // A repeat request for the hero already shown does nothing, not even a content refresh.
        if (hero.teamID == showingTeamId)
        {
            return;
        }

        showingTeamId = hero.teamID;
        var index = getInfoIndexByTeamId(hero.teamID);
        float angle = index * -ANGLE;
        battleHeroInfoList[index].updateContent(hero);
        if (isShowing)
        {
            // Stop by name first so only one rotation runs when switching quickly.
            StopCoroutine("rotateAnim");
            StartCoroutine("rotateAnim", angle);
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/character_flip_card_page_turn");
        }
        else
        {
            rotateLayer.localRotation = Quaternion.Euler(new Vector3(0, angle, 0));
            animation.Play("battleInfoShow");
            setInfoActive(getIndexFormAngle(angle));
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/character_press_flip_card");
        }

        isShow = true;
    }

    public void hide()
    {
        if (isShow)
        {
            setInfoActive(showingTeamId);
            showingTeamId = -1;
            animation.Play("battleInfoHide");
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/character_let_go_flip_card");
        }

        isShow = false;
    }

    private IEnumerator rotateAnim(float toAngle)
    {
        // Euler y comes back in 0 to 360 but targets are 0 or below, so e.g. 288 becomes -72 and
        // the turn to -144 spans -72 degrees, not +216.
        float fromAngle = rotateLayer.localEulerAngles.y;
        if (fromAngle > 0)
        {
            fromAngle -= 360;
        }

        float _angle = toAngle - fromAngle;
        float time = 0;
        int index = -1;
        while (time < ANIM_TIME)
        {
            float angle = fromAngle + time / ANIM_TIME * _angle;
            rotateLayer.localRotation = Quaternion.Euler(new Vector3(0, angle, 0));
            int _index = getIndexFormAngle(angle);
            if (_index != index)
            {
                index = _index;
                setInfoActive(index);
            }

            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
        }

        // The loop can stop short of the target, so the exact end angle and active cards are set
        // here.
        rotateLayer.localRotation = Quaternion.Euler(new Vector3(0, toAngle, 0));
        setInfoActive(getIndexFormAngle(toAngle));
    }

    private int getIndexFormAngle(float angle)
    {
        // Truncates toward zero: -100 degrees gives 1.38, so card 1.
        return (int) (-angle / ANGLE);
    }

    private void setInfoActive(int index)
    {
        for (int i = 0; i < battleHeroInfoList.Count; i++)
        {
            // The next card stays active too so it is visible while turning past.
            if (i == index || i == index + 1)
            {
                battleHeroInfoList[i].gameObject.SetActive(true);
            }
            else
            {
                battleHeroInfoList[i].gameObject.SetActive(false);
            }
        }
    }

    public void onClickBack()
    {
        BattleUIController.getInstance().hideInfo();
    }
}
