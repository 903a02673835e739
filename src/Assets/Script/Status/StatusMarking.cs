/// <summary>
/// Elemental mark that raises damage from attackers of curElement by buffValue and grows when
/// marked again with the same element. A round in which it is neither hit by that element nor
/// refreshed counts it down. updateMarking is the refresh entry point.
/// </summary>
public class StatusMarking : CoinsStatus {
    private float buffValue;
    public Nature.Element curElement;
    private bool isAttacked = false;
    private bool isUpdateMarking = true;

    public StatusMarking(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusMarking(Coins myMaster, Nature.Element element) {
        mStatus = CoinsStatus.status.Marking;
        mRemain = 1;
        mMaster = myMaster;
        curElement = element;
        level = 1;
        buffValue = 0.2f;
    }

    /// <summary>
    /// The same element, or a mark with no element, steps level up to 4, adding 0.2 each time: 0.2,
    /// 0.4, 0.6, 0.8. A different element resets to level 1 and 0.2.
    /// </summary>
    public void updateMarking(Coins myMaster, Nature.Element element) {
        if (curElement == element ||
            curElement == Nature.Element.NO) {
            //attack effect could be another element
            curElement = element;
            if (level < 4) {
                level++;
                buffValue += 0.2f;
            }
        } else {
            curElement = element;
            level = 1;
            buffValue = 0.2f;
        }
        isUpdateMarking = true;
    }

    public override void OnInstall() {
        base.OnInstall();
        
    }


    public override void OnUninstall() {
        base.OnUninstall();
    }

    public override float OnBeforeAttacked(Coins attacker, float attackPoint) {
        if (curElement == attacker.element) {
            isAttacked = true;
            // Example: buffValue 0.6 turns a 100 point hit into 160.
            attackPoint += attackPoint * buffValue;
        }
        return attackPoint;
    }

    public override void OnEndRound() {
        // isUpdateMarking starts true, so the round the mark is placed never counts. Both flags
        // reset afterwards, and saving them keeps this decision across a reload.
        if (!isAttacked && !isUpdateMarking) {
            UpdateStatus();
        }
        isAttacked = false;
        isUpdateMarking = false;
    }
    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = buffValue;
        data.element = curElement;
        data.b1 = isAttacked;
        data.b2 = isUpdateMarking;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        buffValue = data.f1;
        curElement = data.element;
        isAttacked = data.b1;
        isUpdateMarking = data.b2;
    }

}
