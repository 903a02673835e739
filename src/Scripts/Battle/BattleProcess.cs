public class BattleProcess
{
    public enum BattleStates
    {
        STARTGAME,
        HEROESSETUP,
        HEROESSETUPEND,
        MONSTERSSETUP,
        PROPS_SETUP,
        NPCSETUP,
        MONSTERSSETUPEND,
        MONSTERSPAWN,
        SHOWOBJECTIVE,
        WAVESTART,
        ROUNDLOOP,
        WAVEEND,
        WINGAME,
        LOSTGAME,
    }

    public enum RoundStates
    {
        STARTTURN,
        STARTROUND,
        HEROSTART,
        HEROINACTION,
        HEROEND,
        HERONPC,
        HEROBOMBSTART,
        HEROBOMBEND,
        MONSTERSTART,
        MONSTERLOOP,
        MONSTEREND,
        MONSTERBOMBSTART,
        MONSTERBOMBEND,
        ENDROUNDBURNSTART,
        ENDROUND,
        ENDTURN,
        CHANGINGWAVE,
        HEROSKILLAIMING,
        HEROSKILLUSE,
        USESKILLFIN,
        RANDOMBOMB,
        HERO_PROPS,
        MONSTER_PROPS,
        NORMAL_PROPS,
        USE_ITEM,
        HEROFIN,
        NEWWAVE,
        ENDSTAGEHEROWAVE = ENDTURN, // after a continue revives the team: the turn ends and the next begins
        CHRACTERLOOP3 = MONSTERLOOP,
    }

    public enum HeroActionStates
    {
        NONE,
        STARTACTION,
        READYMOVE,
        ONMOVE,
        ONATTACK,
        ENDACTION,
    }
}
