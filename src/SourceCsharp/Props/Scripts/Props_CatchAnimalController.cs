/*
 * Links two catch-animal props with a pair of animated line renderers and damages a boss that the
 * line crosses. setup gives each line its own additive material, then half a second later
 * registers AnimalCatchCallBack on every CATCH_ANIMAL prop in the controller's list. Each callback
 * records the reporting prop once, and once two are recorded AnimalCatchAction draws both lines
 * between them and raycasts along the segment. A surviving version-2 boss part on that ray loses a
 * fraction of its max HP. The lines then scroll for about a second before hiding, resetting both
 * props and emptying the recorded list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Props_CatchAnimalController : Props
{

    /// <summary>
    /// Appended to once by GetCatchAnimalProps and not read again in this class.
    /// </summary>
    List<Props_CatchAnimal> catchAniamlProps;

    /// <summary>
    /// Props in the order they reported; index 0 is where the line and raycast start, index 1 where
    /// they end.
    /// </summary>
    List<Transform> attackedProps;

    public LineRenderer catchLine;
    public LineRenderer catchLine2;

    /// <summary>
    /// Texture scroll offsets, kept in [0, 1) by the modulo in AnimalCatchAction and carried over
    /// between actions.
    /// </summary>
    public float catchLineX;
    public float catchLine2X;

    /// <summary>
    /// Hits needed to empty the boss part's HP; each hit deals maxHP / countDamage.
    /// </summary>
    private int countDamage;

    public override void setup(PropsServerData propsData)
    {
        base.setup(propsData);
        countDamage = getIntParam(Props.KEY_countDamage,3);

        catchAniamlProps = new List<Props_CatchAnimal>();
        attackedProps = new List<Transform>();
        Material newmat = new Material(Shader.Find("Mobile/Particles/Additive"));
        newmat.mainTexture = Common.GetTexture("EffectsFX/Textures/hunting_animalCatch_light_01");
        catchLine.material = newmat;

        Material newmat2 = new Material(Shader.Find("Mobile/Particles/Additive"));
        newmat2.mainTexture = Common.GetTexture("EffectsFX/Textures/hunting_animalCatch_light_02");
        catchLine2.material = newmat2;
        catchLineX = 0;
        catchLine2X = 0;

        StartCoroutine(GetCatchAnimalProps());
    }

    public IEnumerator AnimalCatchAction()
    {
        float dis = 0;

        float time = 0;

        // The Vector3 difference converts to Vector2, so the direction ignores depth.
        Vector2 dir = (attackedProps[1].position - attackedProps[0].position).normalized;
        print("AnimalCatchAction");

        catchLine.gameObject.SetActive(true);
        catchLine.transform.SetParent(attackedProps[0]);
        catchLine.transform.position = Vector3.zero;
        // Puts the line object at the world origin, at the first prop's depth.
        catchLine.transform.position += new Vector3(0, 0, attackedProps[0].transform.position.z);

        catchLine2.gameObject.SetActive(true);
        catchLine2.transform.SetParent(attackedProps[0]);
        catchLine2.transform.position = Vector3.zero;
        catchLine2.transform.position += new Vector3(0, 0, attackedProps[0].transform.position.z);

        // Both ends are raised by the same amount, so the direction and length of the line are
        // unchanged.
        Vector3 posOffset = new Vector3(0,1.5f,0);
        
        Vector3 fromPos = attackedProps[0].position;
        fromPos += posOffset;
        Vector3 toPos = attackedProps[1].position;
        toPos += posOffset;
        catchLine.SetPosition(0, fromPos);
        catchLine.SetPosition(1, toPos);

        catchLine2.SetPosition(0, fromPos);
        catchLine2.SetPosition(1, toPos);

        // Measured in the XY plane and used both as ray length and texture tiling; props 8 units
        // apart give scale 1, 16 apart repeat the texture twice.
        dis = Vector2.Distance(fromPos, toPos);

        // The ray starts at the first prop's unraised position but keeps the line's direction and
        // length.
        CommonBoss boss = raycastObject(attackedProps[0].position, dir, dis);

        if (boss != null && boss.isVersion2 && boss.getHunterBossPart().surival)
        {
            
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/map_device_laser_hit");

            // Example: maxHP 900 with countDamage 3 deals 300 per hit, so three hits are needed.
            boss.getHunterBossPart().PropsDamage((ObscuredFloat)((float)boss.getHunterBossPart().maxHP / (float)countDamage), DamageText.DamageType.NORMAL, Nature.Element.NO, this);

            boss.PlayHurtAnimation();
            boss.RemoveStatus(CoinsStatus.status.AttackNoDamage);
            boss.AddStatus(boss, boss.brokenStatus, (int)boss.brokenRemain + 1, 0);
            
            boss.shapeID = 1;
            boss.setBossShape(1 );

            // The camera call returns how many seconds to wait before the lines start scrolling.
            yield return new WaitForSeconds(battleFieldCamera.propsAttack(this,boss.transform));
            
        }

        // Each frame adds fixedDeltaTime rather than the real frame time, so the loop lasts a
        // frame count (50 at 0.02), not exactly one second.
        while (time<1)
        {
            catchLineX += Time.fixedDeltaTime*2.5f;
            catchLineX %= 1;
            catchLine.material.SetTextureOffset("_MainTex", new Vector2(catchLineX, 0));
            catchLine.material.mainTextureScale = new Vector2(dis / 8, 1);


            // Different speeds make the two layers scroll past each other.
            catchLine2X += Time.fixedDeltaTime * 3.5f;
            catchLine2X %= 1;
            catchLine2.material.SetTextureOffset("_MainTex", new Vector2(catchLine2X, 0));
            catchLine2.material.mainTextureScale = new Vector2(dis / 8, 1);

            time += Time.fixedDeltaTime;
            yield return 0;
        }

        catchLine.gameObject.SetActive(false);
        catchLine2.gameObject.SetActive(false);
        // Clearing collised lets both props report again.
        attackedProps[0].GetComponent<Props_CatchAnimal>().collised = false;
        attackedProps[1].GetComponent<Props_CatchAnimal>().collised = false;

        attackedProps[0].GetComponent<Props_CatchAnimal>().anim.Play("hunting_ball_down_anim");
        attackedProps[1].GetComponent<Props_CatchAnimal>().anim.Play("hunting_ball_down_anim");

        // Emptying the list makes the next two callbacks form a new pair.
        attackedProps.Clear();

        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/map_device_laser_Deact");
    }


    /// <summary>
    /// Returns the first hit in RaycastAll's distance order that carries a CommonBoss, or null if
    /// none does.
    /// </summary>
    CommonBoss raycastObject(Vector2 from, Vector2 dir, float dis)
    {

        RaycastHit2D[] rays = Physics2D.RaycastAll(from, dir, dis);

        if (rays != null)
        {
            for (int i = 0; i < rays.Length; i++)
            {
                CommonBoss boss = rays[i].transform.GetComponent<CommonBoss>();

                if (boss != null)
                {
                    return boss;
                }
            }
        }

        return null;
    }

    IEnumerator GetCatchAnimalProps()
    {
        // The delay gives the other props time to be in the controller's list before it is
        // scanned.
        yield return new WaitForSeconds(0.5f);
        for(int i = 0;i<propsController.propsList.Count;i++)
        {
            if(propsController.propsList[i].propsType == Stage.PropsType.CATCH_ANIMAL)
            {
                catchAniamlProps.Add(propsController.propsList[i] as Props_CatchAnimal);
                (propsController.propsList[i] as Props_CatchAnimal).SetCallBack(AnimalCatchCallBack);
            }
        }
    }

    public void AnimalCatchCallBack(Transform props)
    {
        if(!attackedProps.Contains(props))
        {
            attackedProps.Add(props);
            props.GetComponent<Props_CatchAnimal>().anim.Play("hunting_ball_anim");
            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/map_device_laser_act");
        }
        // Checked even when the prop was already recorded, so a repeat report while two are stored
        // also starts an action.
        if(attackedProps.Count>=2)
        {
            StartCoroutine(AnimalCatchAction());
        }
    }
}
